/*
 * Upgrade panel for four player stats, indexed 0 damage, 1 range, 2 duration and 3 crit, each with
 * its own level in GlobalVariable.player and a stored base price. SwitchUpGrade selects a stat and
 * its button art. RefreshInfo fills the title, description, price and button state for the
 * selected index. CheckUpCreateStatus updates the affordability tips for all four stats before
 * refreshing. UpGradeSkill spends coins, raises the level, stores the paid price as the new base,
 * saves everything and notifies GameManage; Hide and Show slide the panel vertically.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpGrade : MonoBehaviour {

    public Image[] upGradeBtnImages;
    public Sprite[] upGradeBtnSprites;
    public GameObject[] tips;
    public Text upGradeTitle;
    public Text upGradeDesc;
    public Text coins;
    public GameObject coinAnimation;
    public GameObject upGradeLock;
    public Button upGradeBtn;
    public Material upGradeBtnLight;

    private bool isHide = false;
    /// <summary>
    /// -1 means nothing is selected yet, so the first SwitchUpGrade(0) from Start is not skipped by
    /// the same-index check.
    /// </summary>
    private int upGradeIndex = -1;

    void Start () {
        SwitchUpGrade(0);
        Refresh();
    }
    
	void Update () {
	}
    public void Refresh()
    {
        CheckUpCreateStatus();
    }

    public void Hide()
    {
        // isHide guards both directions, so repeated calls do not restart the slide tween.
        if (!isHide)
        {
            gameObject.transform.GetComponent<RectTransform>().DOAnchorPosY(-45, 0.3f).SetEase(Ease.InCirc);

            isHide = true;
        }
    }

    public void Show()
    {
        if (isHide)
        {
            gameObject.transform.GetComponent<RectTransform>().DOAnchorPosY(46f, 0.3f).SetEase(Ease.OutCirc);
   
            isHide = false;
        }
    }

    public bool GetHideStatus()
    {
        return isHide;
    }

    public void SwitchUpGrade(int index)
    {
        // Show runs even when the index is unchanged, so tapping the current stat reopens a hidden
        // panel.
        Show();
        if (upGradeIndex == index)
        {
            return;
        }
        else
        {
            upGradeIndex = index;
        }
        for (int i = 0; i < upGradeBtnImages.Length; i++)
        {
            if (i == index)
            {
                // Sprites come in pairs per button: i * 2 is the normal art and i * 2 + 1 the
                // selected art, so upGradeBtnSprites needs twice as many entries as
                // upGradeBtnImages.
                upGradeBtnImages[i].sprite = upGradeBtnSprites[i * 2 + 1];
                upGradeBtnImages[i].material = upGradeBtnLight;
                RefreshInfo(i);
                continue;
            }
            else
            {
                upGradeBtnImages[i].sprite = upGradeBtnSprites[i * 2];
                upGradeBtnImages[i].material = null;
            }
        }
    }
    public void UpGradeSkill()
    {
        // The price is read before the level rises, because GetUpGradePrice depends on the current
        // level.
        double price = GetUpGradePrice(upGradeIndex);
        if (GlobalVariable.player.playerCoins >= price)
        {
            coinAnimation.GetComponent<ParticleSystem>().Play();
            GlobalVariable.player.playerCoins -= price;
            UpGradeLevel(upGradeIndex);
            // The price just paid becomes the stored base, so costs compound: a base of 100 costs
            // 100 at level 1, then 150 at level 2, then 225 at level 3; crit uses 2.5 instead of
            // 1.5.
            SaveUpGradePrice(upGradeIndex,price);
            GameDataManger.SetPlayerInfo();
            CheckUpCreateStatus();
            RefreshInfo(upGradeIndex);
            // InGameUpGrade is sent only during a run; the meter and coin display refresh either
            // way.
            if (!GlobalVariable.isGameOver)
            {
                GameManage.Instance.InGameUpGrade();
            }
            GameManage.Instance.RefreshMeterCoins();
            // The level is compared as a string; GetPlayerLevel returns "MAX" once the stat
            // reaches its cap.
            if (GetPlayerLevel(upGradeIndex) == "MAX")
            {
                upGradeBtn.interactable = false;
                tips[upGradeIndex].SetActive(false);
            }
            GlobalVariable.achievement.achievement_upGrade++;
            GameManage.Instance.CheckAchievement(6);
            GameDataManger.SetAchievement();

        }
        else
        {
            return;
        }
    }

    public void CheckUpCreateStatus()
    {
        // Fixed at four stats, so tips needs at least four entries.
        for (int i = 0;i<4;i++)
        {
            if (GlobalVariable.player.playerCoins >= GetUpGradePrice(i))
            {
                // An affordable stat at MAX keeps its tip unchanged here; UpGradeSkill turns that
                // tip off when the cap is reached.
                if (GetPlayerLevel(i) != "MAX")
                {
                    tips[i].SetActive(true);
                }
            }
            else {
                tips[i].SetActive(false);
            }
        }
        RefreshInfo(upGradeIndex);
    }
    private void RefreshInfo(int i)
    {
        upGradeTitle.text = GlobalVariable.UPGRADE_TITLE[i] + " <color=#00FF00>["+GetPlayerLevel(i)+"]</color>";
        upGradeDesc.text = GlobalVariable.UPGRADE_DESC[i] + "<color=#CCBC00>" + GetPlayerStatusNumerical(i) + "</color>";
        coins.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
        // Finds the price label by the child names "Icon" then "Text", so renaming those objects
        // breaks this line.
        upGradeBtn.transform.Find("Icon").Find("Text").GetComponent<Text>().text = MathTools.FormatNumber(GetUpGradePrice(i));
        if (GetPlayerLevel(i) == "MAX")
        {
            upGradeBtn.interactable = false;
            upGradeLock.SetActive(true);
        }
        else if (GlobalVariable.player.playerCoins >= GetUpGradePrice(i))
        {
            upGradeBtn.interactable = true;
            upGradeLock.SetActive(false);
        }
        else
        {
            upGradeBtn.interactable = false;
            upGradeLock.SetActive(true);
        }
    }

    private string GetPlayerLevel(int index)
    {
        // An index outside 0..3 yields "1".
        string result = "1";
        switch (index)
        {
            case 0:
                result = GlobalVariable.player.playerDamageLevel >= GlobalVariable.HERO_SKILL_DAMAGE_MAX_LEVEL ? "MAX" : GlobalVariable.player.playerDamageLevel.ToString();
                break;
            case 1:
                result = GlobalVariable.player.playerDisatanceLevel >= GlobalVariable.HERO_SKILL_RANGE_MAX_LEVEL ? "MAX" : GlobalVariable.player.playerDisatanceLevel.ToString();
                break;
            case 2:
                result = GlobalVariable.player.playerTimeLevel >= GlobalVariable.HERO_SKILL_DURATION_MAX_LEVEL ? "MAX" : GlobalVariable.player.playerTimeLevel.ToString();
                break;
            case 3:
                result = GlobalVariable.player.playerCritLevel >= GlobalVariable.HERO_SKILL_CRIT_MAX_LEVEL ? "MAX" : GlobalVariable.player.playerCritLevel.ToString();
                break;
        }
        return result;
    }
    private void UpGradeLevel(int index)
    {
        switch (index)
        {
            case 0:
                 GlobalVariable.player.playerDamageLevel += 1;
                break;
            case 1:
                 GlobalVariable.player.playerDisatanceLevel += 1;
                break;
            case 2:
                 GlobalVariable.player.playerTimeLevel += 1;
                break;
            case 3:
                 GlobalVariable.player.playerCritLevel += 1;
                break;
        }
    }
    private void SaveUpGradePrice(int index, double price)
    {
        switch (index)
        {
            case 0:
                GlobalVariable.damge_upGrade_price = price;
                GameDataManger.SetDoubleInfinity(GameKey.DAMGE_PRICE, price);
                break;
            case 1:
                GlobalVariable.range_upGrade_price = price;
                GameDataManger.SetDoubleInfinity(GameKey.RANGE_RPICE, price);
                break;
            case 2:
                GlobalVariable.durning_upGrade_price = price;
                GameDataManger.SetDoubleInfinity(GameKey.DURNING_PRICE, price);
                break;
            case 3:
                GlobalVariable.crit_upGrade_price = price;
                GameDataManger.SetDoubleInfinity(GameKey.CRIT_PRICE, price);
                break;
        }
        // Every purchase of any stat raises the free-coins reward by 15%, e.g. 1000 becomes 1150,
        // and saves it; FreeCoins reads this value when it opens.
        GlobalVariable.free_gold_reward = GlobalVariable.free_gold_reward * 1.15f;
        GameDataManger.SetDoubleInfinity(GameKey.FREE_GOLD_REWARD, GlobalVariable.free_gold_reward);
    }

    private string GetPlayerStatusNumerical(int index)
    {
        string result = string.Empty;
        switch (index)
        {
            case 0:
                // The shown value is the level times a per-stat constant with a percent sign; crit
                // shows its level directly, e.g. level 3 gives "3%".
                result = GlobalVariable.player.playerDamageLevel * GlobalVariable.HERO_SKILL_DEFAULT_DAMAGE_DESC + "%";
                break;
            case 1:
                result = GlobalVariable.player.playerDisatanceLevel * GlobalVariable.HERO_SKILL_DEFAULT_RANGE_DESC + "%";
                break;
            case 2:
                result = GlobalVariable.player.playerTimeLevel * GlobalVariable.HERO_SKILL_DEFAULT_DURATION__DESC + "%";
                break;
            case 3:
                result = GlobalVariable.player.playerCritLevel + "%";
                break;
        }
        return result;
    }
    private double GetUpGradePrice(int index)
    {
        // Stays 0 for an index outside 0..3.
        double result = 0;
        switch (index)
        {
            case 0:
                 result = GlobalVariable.player.playerDamageLevel < 2 ? GlobalVariable.damge_upGrade_price : GlobalVariable.damge_upGrade_price *1.5f;
                break;
            case 1:
                result = GlobalVariable.player.playerDisatanceLevel < 2 ? GlobalVariable.range_upGrade_price : GlobalVariable.range_upGrade_price * 1.5f;
                break;
            case 2:
                result = GlobalVariable.player.playerTimeLevel < 2 ? GlobalVariable.durning_upGrade_price : GlobalVariable.durning_upGrade_price * 1.5f;
                break;
            case 3:
                result = GlobalVariable.player.playerCritLevel < 2 ? GlobalVariable.crit_upGrade_price : GlobalVariable.crit_upGrade_price * 2.5f;
                break;
        }
        return result;
    }
}
