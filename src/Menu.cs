/*
 * Main menu controller. Start shows one random background effect, computes the per-minute offline
 * reward, refreshes the coin, meter and badge displays, and checks how long the app has been away.
 * It also ends any hero or gem trial and shows the equipped hero model. The last offline time is
 * stored on pause and exit and read back on resume to grant offline coins. Other handlers manage
 * the exit panel, pending unlock messages, newbie help steps and store or rank buttons.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    [Header("界面UI")]
    public Text coins;
    public Text bestMeter;
    public Text offlineMinMoney;
    public GameObject achievementActive;
    public GameObject achievementDefault;
    public GameObject heroActive;
    public GameObject heroDefault;
    public GameObject noads;
    public GameObject rank;
    public GameObject unlockContent;
    public GameObject offLineBouns;
    public GameObject exit;
    public GameObject[] bgEffects;
    public GameObject[] showHeroList;
    public RectTransform sceneChange;
    public GameObject howToPlay;
    /// <summary>
    /// Per-minute figure shown on the menu. OFFLineBouns.RewardCoins applies the same formula when
    /// it grants coins.
    /// </summary>
    private double offlineReward = 0;
    private bool isExit = false;

    // Use this for initialization
    void Start()
    {
        Init();
        bgEffects[Random.Range(0, bgEffects.Length)].SetActive(true);
        CheckOffLine();
        RefreshHero();
    }

    // Update is called once per frame
    void Update()
    {
        //判断用户点击返回键
        if (((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.F12))
        {
            // Back on Android or F12 toggles the exit panel; ShowExit writes isExit back, so the
            // flag stays in step when the panel is closed by CancelExit.
            isExit = !isExit;
            ShowExit(isExit);
        }
    }

    void Init()
    {
        // Level is gameMeter / LEVEL_SINGLE_DISTANCE + 1. Level 1 earns 5 per minute; from level 2
        // on it is 50 + 50*level, so level 3 shows 200.
        offlineReward = GlobalVariable.player.gameMeter / GlobalVariable.LEVEL_SINGLE_DISTANCE + 1  < 2 ? 5 : 50 + 50 * ((GlobalVariable.player.gameMeter / GlobalVariable.LEVEL_SINGLE_DISTANCE + 1));
        coins.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
        bestMeter.text = GlobalVariable.player.gameMeter + " m";
        offlineMinMoney.text = MathTools.FormatNumber(offlineReward) + " / Min";
        // The no-ads button and the rank button occupy the same slot: exactly one is visible,
        // depending on adStatus.
        noads.SetActive(GlobalVariable.adStatus);
        rank.SetActive(!GlobalVariable.adStatus);
        CheckUnlock();
        CheckAchievementStatus();
        CheckHeroStatus();
        RenderSettings.fog = false;
        //如果当前英雄体验结束，把试用重置
        if(GlobalVariable.trial.heroTrialIndex > 0)
        {
            GlobalVariable.trial.heroTrialIndex = 0;
            RefreshHero();
        }
        if (GlobalVariable.trial.gemTrialIndex > 0)
        {
            GlobalVariable.trial.gemTrialIndex = 0;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        //进入暂停需要保存游戏数据
        if (pauseStatus)
        {
            // Pausing records the time; resuming compares against it in CheckOffLine.
            GameDataManger.SetOffLineTime();
        }
        else
        {
            CheckOffLine();
        }
    }

    public void Refresh()
    {
        Init();
    }

    //检查是否离线，然后显示离线金币数量
    void CheckOffLine()
    {
        System.DateTime currentTime = GameDataManger.GetOffLineTime();
        //获取时间差
        System.DateTime now = System.DateTime.Now;
        System.TimeSpan span = now - currentTime;
        // Absences under five minutes give nothing. Convert.ToInt32 rounds the minutes to the
        // nearest whole number, so 7.6 minutes pays 8 minutes. RewardCoins must run before the
        // panel is activated because its OnEnable formats the amount.
        if (span.TotalMinutes >= 5)
        {
            int time = System.Convert.ToInt32(span.TotalMinutes);
            offLineBouns.GetComponent<OFFLineBouns>().RewardCoins(time);
            offLineBouns.SetActive(true);
        }
        // Resetting the stored time every time means one absence is never paid twice.
        GameDataManger.SetOffLineTime();
    }
    
    /// <summary>
    /// 检查新手第几步
    /// </summary>
    /// <param name="index">1--第一步，2---第二步，3---第三部</param>
    public void CheckHelpToNewbie(string index)
    {
        if (!GlobalVariable.howToPlayIndex.Contains(index))
        {
            // Every step except "1" freezes the game while the help is shown. Steps already listed
            // in howToPlayIndex are skipped.
            if(index != "1")
                 Time.timeScale = 0;
            howToPlay.SetActive(true);
            howToPlay.GetComponent<HowToPlay>().ShowStep(index);
        }
    }


    public void CheckAchievementStatus()
    {
        achievementDefault.SetActive(!GlobalVariable.isAchievementActive);
        achievementActive.SetActive(GlobalVariable.isAchievementActive);
    }

    public void CheckHeroStatus()
    {
        heroDefault.SetActive(!GlobalVariable.isHeroActive);
        heroActive.SetActive(GlobalVariable.isHeroActive);
    }

    public void CheckUnlock()
    {
        List<UnlockSkin> list = GameManage.Instance.GetUnlockMessage();
        if (list.Count > 0)
        {
            unlockContent.SetActive(true);
            unlockContent.GetComponent<Unlock>().Init(list[0]);
        }
    }

    /// <summary>
    /// Removes the first entry of the list GetUnlockMessage returns, then shows whatever is now
    /// first; on an empty list RemoveAt throws.
    /// </summary>
    public void RefreshUnlock()
    {
        GameManage.Instance.GetUnlockMessage().RemoveAt(0);
        CheckUnlock();
    }

    public void RefreshHero()
    {
        // Exactly one model is shown: the trial hero when a trial index above 0 is set, otherwise
        // the equipped hero, and the lights are turned toward it.
        for (int i = 0; i < showHeroList.Length; i++)
        {
            if (GlobalVariable.trial.heroTrialIndex > 0)
            {
                if (GlobalVariable.trial.heroTrialIndex == i)
                {
                    showHeroList[i].SetActive(true);
                    GameManage.Instance.GetHeroLightRotation(i);
                }
                else
                    showHeroList[i].SetActive(false);
            }
            else
            {
                if (GlobalVariable.player.playerHeroIndex == i)
                {
                    showHeroList[i].SetActive(true);
                    GameManage.Instance.GetHeroLightRotation(i);
                }                
                else
                    showHeroList[i].SetActive(false);
            }
        }
        CheckHeroStatus();
    }

    public void SceneIn()
    {
        sceneChange.gameObject.SetActive(true);
        // SetUpdate(true) lets this transition run even when timeScale is 0, for example during a
        // help step. Afterwards the cover is hidden and reset to 1500 by 1500 for the next use.
        sceneChange.DOSizeDelta(Vector2.zero, 0.3f).SetDelay(0).SetEase(Ease.OutSine).SetUpdate(true).OnComplete(delegate ()
        {
            sceneChange.gameObject.SetActive(false);
            sceneChange.sizeDelta = new Vector2(1500, 1500);
        });
    }

    public void NoAds()
    {
        NativeInterface.BuyProduction("com.example.game.noads", "NoAds");
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("ProductName", "Remove Ads");
        NativeInterface.TrackEvent(TrackEventID.InAppPurchase_Click, map);
    }

    public void Rank()
    {
        NativeInterface.ShowRank();
    }

    public void ShowExit(bool isExit)
    {
        this.isExit = isExit;
        if (isExit)
        {
            exit.SetActive(true);
            // Opening scales the panel's width up to 1. Closing scales it to 0 and deactivates the
            // root only after that tween ends, so the panel animates out before vanishing.
            exit.transform.Find("ExitPanel").DOScaleX(1, 0.2f).SetEase(Ease.InElastic);
        }
        else
        {
            exit.transform.Find("ExitPanel").DOScaleX(0, 0.2f).SetEase(Ease.OutElastic).OnComplete(
                delegate()
                {
                    exit.SetActive(false);
                });
        }
    }

    public void CancelExit()
    {
        ShowExit(false);
    }

    //退出按钮
    public void ExitGame()
    {
        GameDataManger.SetOffLineTime();
        //第一次退出游戏记录bestMeter
        if (!GameDataManger.GetFirstExitStatus())
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("DeadMeter", GlobalVariable.player.gameMeter.ToString());
            NativeInterface.TrackEvent(TrackEventID.First_Exit_Meter, map);
            Dictionary<string, string> map2 = new Dictionary<string, string>();
            map2.Add("ExitTime", GameManage.Instance.GetGameTime());
            NativeInterface.TrackEvent(TrackEventID.First_Exit_Time, map2);
            GameDataManger.FirstExit();
        }
        Application.Quit();
    }
}
