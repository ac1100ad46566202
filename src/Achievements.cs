/*
 * Builds the achievement list from Config.achievementProperty, one AchievementItem per reward
 * tier, and keeps each item in one of three containers (claimable, in progress, completed)
 * according to the state stored in GameDataManger. Achievements.Init creates and configures the
 * items. Each AchievementItem.RefreshUI then reads the stored existence and status flags and the
 * counters in GlobalVariable.achievement to choose its visuals and its parent. Claiming pays the
 * coins and marks the tier as claimed. The item then hands itself to Achievements.ClaimReward,
 * which plays the coin particles on it and moves it to the completed container a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour {

    public GameObject claim;
    public GameObject inProgress;
    public GameObject completed;
    public GameObject coins;
    public Text achievementDesc;
    public Text coinsRewardCount;
    public Image achievementProgress;

    /// <summary>
    /// Containers the item reparents itself into; Init sets them once and every RefreshUI uses
    /// them.
    /// </summary>
    private Transform claimParnet;
    private Transform inProgressParnet;
    private Transform completedParnet;
    private string achievement_id;
    private string achievement_desc;
    private int completedCondition;
    private int completedReward;
    private AchievementType achievementType;

    void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// Instantiate fires OnEnable before Init has run, so the id guard skips that first call; later
    /// re-enables refresh against current progress.
    /// </summary>
    private void OnEnable()
    {
        if (achievement_id != null && achievement_id.Length > 0)
        {
            RefreshUI(achievement_id);
        }
    }

    public void Init(string id,string desc,int condition,int reward,AchievementType type,Transform ready,Transform inProgress,Transform completed)
    {
        achievement_id = id;
        achievement_desc = desc;
        completedCondition = condition;
        completedReward = reward;
        achievementType = type;
        claimParnet = ready;
        inProgressParnet = inProgress;
        completedParnet = completed;

        // Each "#" in the description becomes the tier's target in green, e.g. "Kill #" with 100
        // gives "Kill <color=#00FF00>100</color>".
        achievementDesc.text = achievement_desc.Replace("#", "<color=#00FF00>"+ completedCondition+"</color>");
        coinsRewardCount.text = completedReward.ToString();
        RefreshUI(achievement_id);
    }
    public void RefreshUI(string id)
    {
        // A stored record with status true means reached but unclaimed, a record with false means
        // already claimed, and no record means still in progress.
        if (GameDataManger.GetAchievementExist(id))
        {
            if (GameDataManger.GetAchievementStatus(id))
            {
                inProgress.SetActive(false);
                completed.SetActive(false);
                claim.SetActive(true);
                transform.SetParent(claimParnet);
            }
            else
            {
                inProgress.SetActive(false);
                coins.SetActive(false);
                completed.SetActive(true);
                claim.SetActive(false);
                transform.SetParent(completedParnet);
            }
        }
        else
        {
            inProgress.SetActive(true);
            completed.SetActive(false);
            claim.SetActive(false);
            transform.SetParent(inProgressParnet);
            // Stays 0 for a type not listed in the switch, which gives an empty bar.
            int currentCondition = 0;
            switch (achievementType)
            {
                case AchievementType.ACHIEVEMENT_KILL:
                    currentCondition = GlobalVariable.achievement.achievement_kill;
                    break;
                case AchievementType.ACHIEVEMENT_BOSS:
                    currentCondition = GlobalVariable.achievement.achievement_boss;
                    break;
                case AchievementType.ACHIEVEMENT_BOX:
                    currentCondition = GlobalVariable.achievement.achievement_box;
                    break;
                case AchievementType.ACHIEVEMENT_RUNE:
                    currentCondition = GlobalVariable.achievement.achievement_rune;
                    break;
                case AchievementType.ACHIEVEMENT_METER:
                    currentCondition = GlobalVariable.achievement.achievement_meter;
                    break;
                case AchievementType.ACHIEVEMENT_SPRITE:
                    currentCondition = GlobalVariable.achievement.achievement_sprite;
                    break;
                case AchievementType.ACHIEVEMENT_UPGRADE:
                    currentCondition = GlobalVariable.achievement.achievement_upGrade;
                    break;
            }
            // Progress ratio, e.g. 30 kills toward 100 gives 0.3; Unity clamps fillAmount to 0..1,
            // so surplus progress shows a full bar.
            achievementProgress.fillAmount = (float)currentCondition / completedCondition;
        }
    }

    public void ClaimReward()
    {
        GlobalVariable.player.playerCoins += completedReward;
        // Setting the status to false sends later RefreshUI calls into the completed branch, so
        // the reward cannot be claimed twice.
        GameDataManger.SetAchievementStatus(achievement_id, false);
        GameDataManger.SetPlayerInfo();
        // Walks four parents up to reach Achievements, so the item must sit at exactly that depth
        // below it; the coroutine runs on this item.
        StartCoroutine(transform.parent.parent.parent.parent.GetComponent<Achievements>().ClaimReward(transform));
        GameManage.Instance.RefreshMenu();
        SoundManage.Instance.AchievementGet();
        completed.SetActive(true);
        coins.SetActive(false);
        claim.SetActive(false);
    }
}
public class Achievements : MonoBehaviour {

    public GameObject achievementItem;
    public Transform claim;
    public Transform inProgress;
    public Transform completed;
    public ParticleSystem getCoinsAnimation;

    void Start () {
        Init();
    }
	
	void Update () {
		
	}
    private void OnEnable()
    {
        // Opening the list clears the new-achievement flag, persists that, and asks GameManage to
        // update its indicator.
        if (GlobalVariable.isAchievementActive)
        {
            GlobalVariable.isAchievementActive = false;
            GameDataManger.SetAchievementActive();
            GameManage.Instance.CheckAchievementUI();
        }
    }
    /// <summary>
    /// 初始化成就表
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < Config.achievementProperty.Count; i++)
        {
            // completedCondition and completedReward are read with the same index j, so each
            // reward array must be at least as long as the condition array.
            int length = Config.achievementProperty[i].completedCondition.Length;
            for (int j = 0; j < length; j++)
            {
                GameObject item = Instantiate(achievementItem);
                // The id is the enum name plus the tier index, e.g. ACHIEVEMENT_KILL with j = 1
                // gives "ACHIEVEMENT_KILL1"; it is the key for the GameDataManger lookups.
                item.GetComponent<AchievementItem>().Init(
                    Config.achievementProperty[i].achievementType+""+ j,
                    Config.achievementProperty[i].baseDesc, 
                    Config.achievementProperty[i].completedCondition[j], 
                    Config.achievementProperty[i].completedReward[j],
                    Config.achievementProperty[i].achievementType,
                    claim,
                    inProgress,
                    completed);
                // The RefreshUI call inside Init parents the item, and SetParent keeps world scale
                // by default, so the local scale is reset afterwards.
                item.transform.localScale = Vector3.one;
            }
        }
    }


    public IEnumerator ClaimReward(Transform childTransfrom)
    {
        // One shared particle system is moved onto whichever item was claimed, anchored to its
        // right-middle edge and offset 100 units left.
        getCoinsAnimation.transform.SetParent(childTransfrom);
        getCoinsAnimation.GetComponent<RectTransform>().anchorMin = new Vector2(1,0.5f);
        getCoinsAnimation.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.5f);
        getCoinsAnimation.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-100, 0, -720);
        getCoinsAnimation.Play();
        // WaitForSeconds uses scaled time; the item moves to the completed container only after
        // this delay.
        yield return new WaitForSeconds(1);
        childTransfrom.SetParent(completed);
    }
}
