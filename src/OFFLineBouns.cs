/*
 * Offline reward popup. Menu calls RewardCoins with the minutes away and then activates it, and
 * OnEnable shows the amount and its triple. Claiming adds the coins, saves and slides the panel
 * away. A rewarded video can triple the amount first through OffLineRewardCallBack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OFFLineBouns : MonoBehaviour
{
    public Transform panel;
    public Text rewardCoins;
    public Text claimCoins;
    public Text tripleCoins;
    public GameObject getEffect;
    public GameObject getReward;
    public GameObject adReward;
    private double rewardMoney;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        getEffect.SetActive(false);
        adReward.GetComponent<Button>().interactable = true;
        adReward.transform.Find("Block").gameObject.SetActive(false);
        // Reopening resets the ad button and effect and slides the panel into view.
        panel.DOLocalMoveY(-70f, 0.2f).SetEase(Ease.InOutBounce);
        rewardCoins.text = MathTools.FormatNumber(rewardMoney);
        claimCoins.text = rewardCoins.text;
        // The triple label is capped at double.MaxValue.
        if (rewardMoney * 3 < double.MaxValue)
            tripleCoins.text = MathTools.FormatNumber(rewardMoney * 3);
        else
            tripleCoins.text = MathTools.FormatNumber(double.MaxValue);
    }

    public void RewardCoins(int time)
    {
        // Same per-minute formula as Menu.Init, multiplied by minutes away: level 3 for 10 minutes
        // is 200*10 = 2000. A product that overflows to Infinity also passes the check and is
        // stored as double.MaxValue.
        rewardMoney = GlobalVariable.player.gameMeter / GlobalVariable.LEVEL_SINGLE_DISTANCE + 1 < 2 ? 5 : 50 + 50 * ((GlobalVariable.player.gameMeter / GlobalVariable.LEVEL_SINGLE_DISTANCE + 1));
        if (rewardMoney * time >= double.MaxValue)
        {
            rewardMoney = double.MaxValue;
        }
        else
        {
            rewardMoney *= time;
        }
    }

    public void RewardMoney()
    {
        GlobalVariable.player.playerCoins += rewardMoney;
        SoundManage.Instance.ResultGet();
        GameDataManger.SetPlayerInfo();
        // Claim stays disabled during the 1.5 s effect and the exit slide, so coins are added only
        // once; the tween re-enables it before hiding the popup.
        getReward.GetComponent<Button>().interactable = false;
        getEffect.SetActive(true);
        panel.DOLocalMoveY(900f, 0.2f).SetDelay(1.5f).SetEase(Ease.InOutBounce).OnComplete(delegate ()
        {
            getReward.GetComponent<Button>().interactable = true;
            this.gameObject.SetActive(false);
            GameManage.Instance.RefreshMenu();
        });
    }

    public void GetTripleReward()
    {
        if (!ADInterface.GetVideoAdStatus())
        {
            GameManage.Instance.ShowGameTips();
        }
        ADInterface.ShowVideoAD("OffLineTriple");
    }

    public void OffLineRewardCallBack()
    {
        // The ad button and its Block overlay are locked so the amount can only be tripled once
        // per popup.
        adReward.GetComponent<Button>().interactable = false;
        adReward.transform.Find("Block").gameObject.SetActive(true);
        if (rewardMoney * 3 < double.MaxValue)
            rewardMoney *= 3;
        else
            rewardMoney = double.MaxValue;
        claimCoins.DOText(MathTools.FormatNumber(rewardMoney), 0.5f);
    }
}
