/*
 * Runs the end-of-round reward screen and a slot-style jackpot. Show works out the round coins
 * from level and distance, then grows a jackpot progress bar by the round's distance. It offers a
 * triple-coins ad, or a jackpot ad once the bar is full. RewardCallBack handles the result: true
 * triples the reward, while false spins five text rows through the multipliers and, after a random
 * 4 to 6 seconds, multiplies the reward by the row resting at y 0. RewardMoney credits the coins,
 * saves, and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A jackpot row that wraps from the top (y 200) back to -300 and restarts the scroll on the
/// Settlement four parents up, so that hierarchy depth is required.
/// </summary>
public class JackPotItem : MonoBehaviour
{
    public Text text;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (text.rectTransform.anchoredPosition.y >= 200f)
        {
            text.rectTransform.anchoredPosition = new Vector2(0f, -300f);
            this.transform.parent.parent.parent.parent.GetComponent<Settlement>().JackPotCon();
        }
    }
}

public class Settlement : MonoBehaviour
{
    public Transform panel;

    public Text roundCoins;
    public Text btnGetCoins;
    public Text tripleCoins;

    public Text[] jackpotTextList;

    public GameObject getEffect;
    public GameObject getReward;
    public GameObject adReward;
    public GameObject bigAdReward;
    public GameObject jackPotBtn;
    public GameObject jackPotPanel;
    public GameObject gameUI;
    public GameObject menuUI;

    public Image jackpotProgress;
    public Image jackpotBox;
    public Image jackpot;



    /// <summary>
    /// Multipliers shown on the jackpot rows as "x" plus the entry; each entry must parse as an int
    /// once the "x" is removed.
    /// </summary>
    string[] doubles = {"4", "8", "10", "15", "18", "20", "25", "30", "40", "50", "80", "100"};

    double rewardMoney;

    /// <summary>
    /// Counts the row tweens finished in the current step; all five rows have moved one slot when
    /// it reaches 5.
    /// </summary>
    int jackpotIndex = 0;

    /// <summary>
    /// Position in doubles for the next label; it wraps to 0, so labels continue across steps
    /// instead of restarting.
    /// </summary>
    int jackpotRewardIndex = 0;

    int jackpotDouble = 1;

    /// <summary>
    /// Counts non-record rounds for the lifetime of this component and is never reset.
    /// </summary>
    int gameOverTimes = 0;

    /// <summary>
    /// Becomes true when the progress bar fills and stays true until HideJackPot, so later rounds
    /// go straight to the jackpot offer.
    /// </summary>
    bool isBigAdReward = false;



    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        Show();
    }

    //显示奖励金币和广告奖励金币
    public void Show()
    {
        getEffect.SetActive(false);

        panel.DOLocalMoveY(-70f, 0.2f).SetEase(Ease.InOutBounce).OnComplete(() => {
           //展示插屏广告
            if (!GlobalVariable.isNewRecord)
            {
                // Non-record rounds show an interstitial only every third time; a new record
                // always shows one.
                gameOverTimes ++;
                if (gameOverTimes % 3 == 0) {
                    ADInterface.ShowInterstitial();
                }
            }
            else
            {
                ADInterface.ShowInterstitial();
            }
        });


        // Level 1 pays 10 per whole meter, level 2 pays result_gold_reward per meter, and higher
        // levels pay 1.9 times that; for example, level 1 at 120.7 m truncates to 120 and pays
        // 1200.
        rewardMoney =   GlobalVariable.currentGameLevel > 1 ? (GlobalVariable.currentGameLevel == 2 ? GlobalVariable.result_gold_reward : GlobalVariable.result_gold_reward * 1.9f) * (int) GameManage.Instance.GetMeter() : 10 * (int)GameManage.Instance.GetMeter(); 
        roundCoins.text = MathTools.FormatNumber(rewardMoney);
        btnGetCoins.text = roundCoins.text;

        // A product too large for a double becomes infinity, which fails this check, so the
        // displayed triple is capped at double.MaxValue.
        if ((rewardMoney * 3) < double.MaxValue)
        {
            tripleCoins.text = MathTools.FormatNumber( rewardMoney * 3);
        }
        else {
            tripleCoins.text = MathTools.FormatNumber(double.MaxValue);
        }

        if (isBigAdReward)
        {
            adReward.SetActive(false);
            bigAdReward.SetActive(true);
        }
        else {
            if (jackpotProgress.fillAmount < 1f)
            {
                // Each round adds its meters divided by 400; for example, 100 m adds 0.25 to the
                // bar over two seconds.
                jackpotProgress.DOFillAmount(jackpotProgress.fillAmount + ( GameManage.Instance.GetRoundMeter() / GlobalVariable.JACKPOT_METER), 2f).OnComplete(() =>
                {
                    if (jackpotProgress.fillAmount >= 1f)
                    {
                        isBigAdReward = true;
                        jackpotBox.GetComponent<DOTweenAnimation>().DOPlayForward();
                        adReward.SetActive(false);
                        bigAdReward.SetActive(true);
                        jackPotBtn.SetActive(true);
                        jackPotPanel.SetActive(true);
                    }
                    else
                    {
                        adReward.SetActive(true);
                        adReward.GetComponent<Button>().interactable = true;
                        adReward.transform.Find("Block").gameObject.SetActive(false);
                    }
                });
            }
        }
    }

    //领取奖励
    public void RewardMoney()
    {
        // Credits the current rewardMoney, which may already have been tripled or multiplied by
        // the jackpot.
        GlobalVariable.player.playerCoins += rewardMoney;
        SoundManage.Instance.ResultGet();
        GameDataManger.SetPlayerInfo();
        getEffect.SetActive(true);
        getReward.GetComponent<Button>().interactable = false;
        // The 1.5 s delay lets the collect effect play; the button stays disabled until the panel
        // has left, so the coins can't be collected twice.
        panel.DOLocalMoveY(900f, 0.2f).SetEase(Ease.InOutBounce).SetDelay(1.5f).OnComplete(() =>
        {
            getReward.GetComponent<Button>().interactable = true;
            this.gameObject.SetActive(false);
            gameUI.SetActive(false);
            menuUI.SetActive(true);
            SoundManage.Instance.PlayMenuBGM();
            GameManage.Instance.GameInit();
            GameManage.Instance.SceneChangeEffect();
            RenderSettings.fog = false;
        });
    }

    //看视频获得三倍奖励
    public void GetTripleReward() {

        // When no video is ready a tip is shown, but the ad request is still made.
        if (!ADInterface.GetVideoAdStatus()) {
            GameManage.Instance.ShowGameTips();
        }
        ADInterface.ShowVideoAD("TripleCoins");
    }

    /// <summary>
    /// True triples the reward once and locks the triple button; false starts the jackpot spin.
    /// </summary>
    public void RewardCallBack(bool isTriple) {
        if (isTriple)
        {
            adReward.GetComponent<Button>().interactable = false;
            adReward.transform.Find("Block").gameObject.SetActive(true);

            if ((rewardMoney * 3) < double.MaxValue)
            {
                rewardMoney = rewardMoney * 3;
            }
            else {
                rewardMoney = double.MaxValue;
            }

            btnGetCoins.DOText(MathTools.FormatNumber(rewardMoney), 0.5f);
        }
        else {

            jackPotBtn.SetActive(false);

            SoundManage.Instance.JackPot();

            // Random.Range with ints excludes the upper bound, so the spin lasts 4, 5 or 6
            // seconds; this scale tween is the spin timer.
            jackpot.rectTransform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), UnityEngine.Random.Range(4, 7)).OnComplete(() => {

                jackpot.rectTransform.DORotate(Vector3.zero, 0.1f).OnComplete(() =>
                {
                    jackpot.rectTransform.DOKill(false);
                    jackpot.rectTransform.DOScale(Vector3.one, 0.3f);
                });

                // Stops all rows and snaps them to y 100, 0, -100, -200 and -300; only row 1 lands
                // at 0, and its current label becomes the multiplier, for example "x25" turns 1200
                // coins into 30000.
                for (int i = 0; i < 5; i++)
                {
                    jackpotTextList[i].rectTransform.DOKill(false);
                    jackpotTextList[i].rectTransform.anchoredPosition = new Vector2(0f, 100 - 100 * i);

                    if (jackpotTextList[i].rectTransform.anchoredPosition.y == 0f)
                    {
                        jackpotDouble = int.Parse(jackpotTextList[i].text.Replace("x", string.Empty));

                        if ((rewardMoney * jackpotDouble) < double.MaxValue)
                        {
                            rewardMoney = rewardMoney * jackpotDouble;
                        }
                        else
                        {
                            rewardMoney = double.MaxValue;
                        }
                        btnGetCoins.DOText(MathTools.FormatNumber(rewardMoney), 0.5f);
                        // Delayed so the player sees the result before the panel hides.
                        this.Invoke("HideJackPot", 1.5f);
                    }
                }

            });
            // Endless shake during the spin; it is stopped by the DOKill in the scale tween's
            // completion.
            jackpot.rectTransform.DOShakeRotation(0.1f, new Vector3(0f, 0f, -5f), 10, 90f, true).SetLoops(-1, LoopType.Yoyo);

            JackPotRound();
        }

    }

    public void JackPotStart() {
        if (!ADInterface.GetVideoAdStatus())
        {
            GameManage.Instance.ShowGameTips();
        }
        ADInterface.ShowVideoAD("JackPot");
    } 

    void HideJackPot() {
 
        // Resets the jackpot state so the bar refills from zero and the triple offer returns in
        // later rounds.
        jackPotPanel.SetActive(false);
        bigAdReward.SetActive(false);
        btnGetCoins.DOText(MathTools.FormatNumber(rewardMoney), 0.5f);
        isBigAdReward = false;
        jackpotProgress.fillAmount = 0f;
    }

    /// <summary>
    /// Each call relabels all five rows with the next five multipliers and moves every row up 100
    /// in 0.05 s. When all five tweens finish, rows at or above 200 wrap to -300 and the next step
    /// starts. The rows keep scrolling until RewardCallBack kills their tweens.
    /// </summary>
    void JackPotRound() {

        for (int i = 0; i < 5; i++)
        {
            jackpotTextList[i].text = "x" + doubles[jackpotRewardIndex];

            jackpotTextList[i].rectTransform.DOAnchorPosY( jackpotTextList[i].rectTransform.anchoredPosition.y + 100f, 0.05f).SetEase(Ease.Linear).OnComplete(() => {

                jackpotIndex++;

                if (jackpotIndex >= 5)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        if (jackpotTextList[k].rectTransform.anchoredPosition.y >= 200)
                        {
                            jackpotTextList[k].rectTransform.anchoredPosition = new Vector2(0f, -300f);
                        }

                    }
                    jackpotIndex = 0;
                    JackPotRound();
                }
            });

            jackpotRewardIndex ++;
            if (jackpotRewardIndex >= doubles.Length) {
                jackpotRewardIndex = 0;
            }
        }
    }

    public void JackPotCon() {
        // Restart from JackPotItem's wrap, so the counter is cleared first to keep the five-tween
        // count aligned.
        jackpotIndex = 0;
        JackPotRound();
    }

    public void ShowLeaderboard () {
        NativeInterface.ShowRank();
    }

}
