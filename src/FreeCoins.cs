/*
 * Shows the free-coins offer panel and asks for a rewarded video. When the reward callback
 * arrives, it credits the coins worked out when the panel opened and closes itself two seconds
 * later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FreeCoins : MonoBehaviour {

    public Transform panel;
    public ParticleSystem coinsParticle;
    public Text rewardContent;
    public Button getReward;

    private string defaultText;
    private double rewardCoins;
    void Awake()
    {
        // Keeps the template text with its "%" placeholder, so each OnEnable can replace the
        // placeholder afresh.
        defaultText = rewardContent.text;
    }
        // Use this for initialization
        void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnEnable()
    {
        getReward.interactable = true;
        SoundManage.Instance.FreeCoins();
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic);
        int level = GlobalVariable.player.playerDamageLevel + GlobalVariable.player.playerDisatanceLevel + GlobalVariable.player.playerTimeLevel + GlobalVariable.player.playerCritLevel - 4;
        rewardCoins = level == 0 ? GlobalVariable.free_gold_reward : GlobalVariable.free_gold_reward;
        rewardContent.text = defaultText.Replace("%", MathTools.FormatNumber(rewardCoins));
    }
    public void Close()
    {
        panel.DOScale(new Vector3(0, 1, 1), 0.2f).SetEase(Ease.OutQuart).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    public void GetFreeCoins()
    {
        // The tip is shown alongside the ad request, not instead of it.
        if (!ADInterface.GetVideoAdStatus())
        {
            GameManage.Instance.ShowGameTips();
        }
        ADInterface.ShowVideoAD("FreeCoins");
    }

    public void CoinsRewardCallBack()
     {
        coinsParticle.Play();
        // Stays disabled until the next OnEnable, which blocks a second credit from the same
        // opening.
        getReward.interactable = false;
        GlobalVariable.player.playerCoins += rewardCoins;
        GameDataManger.SetPlayerInfo();
        GameManage.Instance.RefreshMenu();
        // Invoke looks Close up by name, so renaming the method silently stops the auto-close.
        Invoke("Close", 2);
    }
}
