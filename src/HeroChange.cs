/*
 * Drives a shop screen with two tabs, heroes and gems, each a horizontal carousel of models whose
 * entries come from Config.heroProperty or Config.gemProperty by the same index. OnEnable lays
 * both carousels out around the player's current choices, and every button handler (tab switch,
 * arrow move, select, trial, purchase callbacks) updates GlobalVariable state or a local show
 * index and then calls RefreshUI to redraw the labels, quality colours, lock or select controls
 * and arrows. isHeroShow decides which tab each handler acts on. heroShowIndex and gemShowIndex
 * name the item on display, which can differ from the item the player has selected.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroChange : MonoBehaviour
{
    [Header("能力界面UI")]
    public Text name;
    public Text title;
    public Text quality;
    public Text unlockCondition;
    public Text unlockPrice;
    public Image qualityImageBg;
    public GameObject selectModule;
    public GameObject lockModule;
    public GameObject lockCondition;
    public GameObject heroShow;
    public GameObject gemsShow;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject trialed;
    public GameObject trialLock;
    public Sprite select;
    public Sprite selected;
    public Sprite heroSelected;
    public Sprite heroUnSelected;
    public Sprite gemSelected;
    public Sprite gemUnSelected;
    public Button heroBtn;
    public Button gemBtn;
    public Button trialBtn;
    /// <summary>
    /// Models in carousel order; element i is scaled, centred and moved as the item for Config
    /// entry i, so each list needs an element for every config entry.
    /// </summary>
    public RectTransform[] heroModelList;
    public RectTransform[] gemsModelList;
    public ParticleSystem[] lights;
    /// <summary>
    /// Colours looked up by GetColor, from Common at index 0 to Immortal at index 4, so the array
    /// needs at least five entries.
    /// </summary>
    [SerializeField]
    private Color[] qualityColors;
    /// <summary>
    /// Items currently centred in each carousel; they become the player's choice only through
    /// Select or PaymentCallBack.
    /// </summary>
    private int heroShowIndex = 0;
    private int gemShowIndex = 0;
    /// <summary>
    /// Slot spacing used by Move and by both layout methods for heroes and gems alike; the layout
    /// methods also write 450 directly, so changing one without the other misaligns the slots.
    /// </summary>
    private int gemMoveX = 450;
    /// <summary>
    /// True while the hero tab is active; every handler branches on it.
    /// </summary>
    private bool isHeroShow = true;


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
        // Opening the screen clears the flag and lets GameManage update whatever status display it
        // drives.
        if (GlobalVariable.isHeroActive)
        {
            GlobalVariable.isHeroActive = false;
            GameManage.Instance.CheckHeroStatus();
        }
        // Starts each carousel on the saved selection, so reopening the shop always shows what is
        // equipped rather than what was last browsed.
        heroShowIndex = GlobalVariable.player.playerHeroIndex;
        gemShowIndex = GlobalVariable.player.playerJewelIndex;
        // Both carousels must be positioned before Init, because RefreshUI only updates labels and
        // buttons and never moves models.
        GemsMoveTo(gemShowIndex);
        HeroMoveTo(heroShowIndex);
        Init();
    }

    void Init()
    {
        SoundManage.Instance.PlayShopBGM();
        RefreshUI();
    }

    void RefreshUI()
    {
        // Both branches follow the same steps for their own config list and show index, so any
        // change to one branch usually belongs in the other.
        if (isHeroShow)
        {
            title.text = "HERO SELECT";
            name.text = Config.heroProperty[heroShowIndex].heroName;
            quality.text = Config.heroProperty[heroShowIndex].heroLevel.ToString();
            qualityImageBg.color = GetColor(Config.heroProperty[heroShowIndex].heroLevel);
            quality.color = GetColor(Config.heroProperty[heroShowIndex].heroLevel);
            unlockCondition.text = "Reached " + Config.heroProperty[heroShowIndex].unlockMeter + " m";
            unlockPrice.text = "$ " + Config.heroProperty[heroShowIndex].unlockPrice;
            // Each light is tinted to the shown hero's quality colour. A light whose start alpha
            // is below 1 keeps that alpha so its dimmed look survives; a fully opaque light takes
            // the quality colour as it is.
            foreach (var item in lights)
            {
                Color tempColor = GetColor(Config.heroProperty[heroShowIndex].heroLevel);
                //彩蛋遮光效果
                if(item.startColor.a < 1)
                {
                    item.startColor = new Color(tempColor.r, tempColor.g, tempColor.b, item.startColor.a);
                }
                else
                {
                    item.startColor = tempColor;
                }
               
            }
            // An owned item shows the select control: enabled with SELECT when it is not the
            // equipped one, disabled with SELECTED when it is. An item that is not owned shows the
            // lock panel instead.
            if (GameManage.Instance.GetHeroList().Contains(heroShowIndex))
            {
                selectModule.SetActive(true);
                if (GlobalVariable.player.playerHeroIndex != heroShowIndex)
                {
                    selectModule.GetComponent<Button>().interactable = true;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECT";
                    selectModule.GetComponent<Image>().sprite = select;
                }
                else
                {
                    selectModule.GetComponent<Button>().interactable = false;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECTED";
                    selectModule.GetComponent<Image>().sprite = selected;
                }
                lockModule.SetActive(false);
                lockCondition.SetActive(false);
            }
            else
            {
                selectModule.SetActive(false);
                lockModule.SetActive(true);
                // The meter condition is shown only for items not sold for money.
                lockCondition.SetActive(!Config.heroProperty[heroShowIndex].isMoneyPrice);
                // A trial index of 0 is treated as no active trial. With a trial running, the
                // trial button is disabled for every item: the item on trial shows trialed, and
                // every other locked item shows trialLock.
                if (GlobalVariable.trial.heroTrialIndex > 0)
                {
                    if (GlobalVariable.trial.heroTrialIndex != heroShowIndex)
                    {
                        trialed.SetActive(false);
                        trialLock.SetActive(true);
                        trialBtn.interactable = false;
                    }
                    else
                    {
                        trialed.SetActive(true);
                        trialLock.SetActive(false);
                        trialBtn.interactable = false;
                    }
                }
                else
                {
                    trialed.SetActive(false);
                    trialLock.SetActive(false);
                    trialBtn.interactable = true;
                }
            }
            // Index 0 hides the left arrow and the last index hides the right one, which keeps
            // Move inside the list. For example, with 5 heroes, index 4 shows only the left arrow.
            if (heroShowIndex < 1)
            {
                leftBtn.SetActive(false);
                rightBtn.SetActive(true);
            }
            else if (heroShowIndex >= 1 && heroShowIndex < Config.heroProperty.Count - 1)
            {
                leftBtn.SetActive(true);
                rightBtn.SetActive(true);
            }
            else
            {
                leftBtn.SetActive(true);
                rightBtn.SetActive(false);
            }
            // With fewer than two entries both arrows are hidden, overriding the case above; with
            // one entry index 0 would otherwise show a right arrow leading nowhere.
            if (Config.heroProperty.Count < 2)
            {
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
            }
        }
        else
        {
            title.text = "GEM SELECT";
            name.text = Config.gemProperty[gemShowIndex].gemName;
            quality.text = Config.gemProperty[gemShowIndex].gemLevel.ToString();
            qualityImageBg.color = GetColor(Config.gemProperty[gemShowIndex].gemLevel);
            quality.color = GetColor(Config.gemProperty[gemShowIndex].gemLevel);
            unlockCondition.text = "Reached " + Config.gemProperty[gemShowIndex].unlockMeter + " m";
            unlockPrice.text = "$ " + Config.gemProperty[gemShowIndex].unlockPrice;
            if (GameManage.Instance.GetGemList().Contains(gemShowIndex))
            {
                selectModule.SetActive(true);
                if (GlobalVariable.player.playerJewelIndex != gemShowIndex)
                {
                    selectModule.GetComponent<Button>().interactable = true;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECT";
                    selectModule.GetComponent<Image>().sprite = select;
                }
                else
                {
                    selectModule.GetComponent<Button>().interactable = false;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECTED";
                    selectModule.GetComponent<Image>().sprite = selected;
                }
                lockModule.SetActive(false);
                lockCondition.SetActive(false);
            }
            else
            {
                selectModule.SetActive(false);
                lockModule.SetActive(true);
                lockCondition.SetActive(!Config.gemProperty[gemShowIndex].isMoneyPrice);
                if (GlobalVariable.trial.gemTrialIndex > 0)
                {
                    if (GlobalVariable.trial.gemTrialIndex != gemShowIndex)
                    {
                        trialed.SetActive(false);
                        trialLock.SetActive(true);
                        trialBtn.interactable = false;
                    }
                    else
                    {
                        trialed.SetActive(true);
                        trialLock.SetActive(false);
                        trialBtn.interactable = false;
                    }
                }
                else
                {
                    trialed.SetActive(false);
                    trialLock.SetActive(false);
                    trialBtn.interactable = true;
                }
            }
            if (gemShowIndex < 1)
            {
                leftBtn.SetActive(false);
                rightBtn.SetActive(true);
            }
            else if (gemShowIndex >= 1 && gemShowIndex < Config.gemProperty.Count - 1)
            {
                leftBtn.SetActive(true);
                rightBtn.SetActive(true);
            }
            else
            {
                leftBtn.SetActive(true);
                rightBtn.SetActive(false);
            }
            if (Config.gemProperty.Count < 2)
            {
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
            }
        }
    }


    public void ChangeFunction(bool isHero)
    {
        isHeroShow = isHero;
        // Panels and tab sprites are swapped only when the requested panel is not already active,
        // but RefreshUI runs in every case, so the labels always match isHeroShow.
        if (isHero)
        {
            if (!heroShow.activeInHierarchy)
            {
                heroShow.SetActive(true);
                heroBtn.image.sprite = heroSelected;
                gemsShow.SetActive(false);
                gemBtn.image.sprite = gemUnSelected;
            }
        }
        else
        {
            if (!gemsShow.activeInHierarchy)
            {
                heroShow.SetActive(false);
                heroBtn.image.sprite = heroUnSelected;
                gemsShow.SetActive(true);
                gemBtn.image.sprite = gemSelected;
            }
        }
        RefreshUI();
    }

    public void Select()
    {
        if (isHeroShow)
        {
            // Only the active tab's saved choice changes; SetPlayerInfo persists it, and RefreshUI
            // then turns the button into SELECTED.
            GlobalVariable.player.playerHeroIndex = heroShowIndex;
        }
        else
        {
            GlobalVariable.player.playerJewelIndex = gemShowIndex;
        }
        GameDataManger.SetPlayerInfo();
        RefreshUI();
    }

    public void Move(bool isNext)
    {
        // Arrow handler: shifts every model one slot and moves the show index by one. It does not
        // check bounds itself and depends on RefreshUI hiding the arrow at each end.
        if (isHeroShow)
        {
            // Arrows stay disabled while the slide runs so a second press cannot start a new move
            // from a half-moved position.
            leftBtn.GetComponent<Button>().interactable = false;
            rightBtn.GetComponent<Button>().interactable = false;
            for (int i = 0; i < heroModelList.Length; i++)
            {
                // Every model slides mgemMoveX to the left for next or to the right for previous
                // over 0.3 s. Each tween re-enables both arrows when it finishes, and all of them
                // share the same duration.
                heroModelList[i].DOLocalMoveX(isNext ? heroModelList[i].anchoredPosition.x - gemMoveX : heroModelList[i].anchoredPosition.x + gemMoveX, 0.3f).OnComplete(
                    delegate ()
                    {
                        leftBtn.GetComponent<Button>().interactable = true;
                        rightBtn.GetComponent<Button>().interactable = true;
                    });
            }
            // The outgoing hero shrinks to 120 and the incoming one grows to 700, the same scales
            // HeroMoveTo uses, so sliding and instant layout agree.
            heroModelList[heroShowIndex].DOScale(new Vector3(120, 120, 120), 0.3f);
            if (isNext)
            {
                heroModelList[heroShowIndex + 1].DOScale(new Vector3(700, 700, 700), 0.3f);
                heroShowIndex++;
            }
            else
            {
                heroModelList[heroShowIndex - 1].DOScale(new Vector3(700, 700, 700), 0.3f);
                heroShowIndex--;
            }
            // Called with the new index after it changes, so the lights turn toward the hero now
            // in the centre.
            GameManage.Instance.GetHeroLightRotation(heroShowIndex);
        }
        else
        {
            leftBtn.GetComponent<Button>().interactable = false;
            rightBtn.GetComponent<Button>().interactable = false;
            for (int i = 0; i < gemsModelList.Length; i++)
            {
                gemsModelList[i].DOLocalMoveX(isNext ? gemsModelList[i].anchoredPosition.x - gemMoveX : gemsModelList[i].anchoredPosition.x + gemMoveX, 0.3f).OnComplete(
                    delegate ()
                    {
                        leftBtn.GetComponent<Button>().interactable = true;
                        rightBtn.GetComponent<Button>().interactable = true;
                    });
            }
            // Gems use 40 for side slots and 120 for the centred one, matching GemsMoveTo.
            gemsModelList[gemShowIndex].DOScale(new Vector3(40, 40, 40), 0.3f);
            if (isNext)
            {
                gemsModelList[gemShowIndex + 1].DOScale(new Vector3(120, 120, 120), 0.3f);
                gemShowIndex++;
            }
            else
            {
                gemsModelList[gemShowIndex - 1].DOScale(new Vector3(120, 120, 120), 0.3f);
                gemShowIndex--;
            }
        }
        // Runs at once, not when the tweens end, so labels switch to the new item as the slide
        // begins.
        RefreshUI();

    }

    /// <summary>
    /// Instant layout: first places gem i at x = i*450, then shifts all gems by -450*index with
    /// zero-duration tweens so the chosen gem sits at 0. For index 3, gem 3 ends at 1350-1350 = 0
    /// and gem 0 at -1350.
    /// </summary>
    public void GemsMoveTo(int index)
    {
        // The reset pass makes the result independent of any earlier Move, so repeated calls never
        // accumulate offsets.
        for (int i = 0; i < gemsModelList.Length; i++)
        {
            gemsModelList[i].anchoredPosition = new Vector2(i * 450, gemsModelList[i].anchoredPosition.y);
        }
        for (int i = 0; i < gemsModelList.Length; i++)
        {
            gemsModelList[i].DOLocalMoveX(gemsModelList[i].anchoredPosition.x - gemMoveX * index, 0f);
            if (index == i)
            {
                gemsModelList[i].DOScale(new Vector3(120, 120, 120), 0f);
            }
            else
            {
                gemsModelList[i].DOScale(new Vector3(40, 40, 40), 0f);
            }
        }
    }

    /// <summary>
    /// Same layout as GemsMoveTo, except hero 0 starts at x = 20 instead of 0. For index 2, hero 2
    /// lands at 900-900 = 0 and hero 0 at 20-900 = -880. Centred hero scale is 700, others 120.
    /// </summary>
    public void HeroMoveTo(int index)
    {
        for (int i = 0; i < heroModelList.Length; i++)
        {
            if(i == 0)
            {
                heroModelList[i].anchoredPosition = new Vector2(20, heroModelList[i].anchoredPosition.y);
            }
            else
            {
                heroModelList[i].anchoredPosition = new Vector2(i * 450, heroModelList[i].anchoredPosition.y);
            }
           
        }
        for (int i = 0; i < heroModelList.Length; i++)
        {
            heroModelList[i].DOLocalMoveX(heroModelList[i].anchoredPosition.x - gemMoveX * index, 0f);
            if (index == i)
            {
                heroModelList[i].DOScale(new Vector3(700, 700, 700), 0f);
                // The light rotation is set only for the centred hero.
                GameManage.Instance.GetHeroLightRotation(index);
            }
            else
            {
                heroModelList[i].DOScale(new Vector3(120, 120, 120), 0f);
            }
        }
    }

    public void Back()
    {
        SoundManage.Instance.PlayMenuBGM();
    }

    /// <summary>
    /// Shows a message through GameManage when no rewarded video is ready, then requests the video
    /// with the tag used for trials either way. Granting the trial is left to TrialCallBack.
    /// </summary>
    public void Trail()
    {
        if (!ADInterface.GetVideoAdStatus())
        {
            GameManage.Instance.ShowGameTips();
        }
        ADInterface.ShowVideoAD("Tiral");
    }

    /// <summary>
    /// Starts a store purchase for the shown item's productId and logs a click event with its name.
    /// Ownership is granted later in PaymentCallBack.
    /// </summary>
    public void UnlockSkin()
    {
        if (isHeroShow)
        {
            NativeInterface.BuyProduction(Config.heroProperty[heroShowIndex].productId, "Shop");
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("ProductName", Config.heroProperty[heroShowIndex].heroName);
            NativeInterface.TrackEvent(TrackEventID.InAppPurchase_Click, map);
        }
        else
        {
            NativeInterface.BuyProduction(Config.gemProperty[gemShowIndex].productId, "Shop");
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("ProductName", Config.gemProperty[gemShowIndex].gemName);
            NativeInterface.TrackEvent(TrackEventID.InAppPurchase_Click, map);
        }
    }

    /// <summary>
    /// Marks the shown item of the active tab as the running trial; RefreshUI then shows it as
    /// trialed and locks the trial button for other items.
    /// </summary>
    public void TrialCallBack()
    {
        if (isHeroShow)
            GlobalVariable.trial.heroTrialIndex = heroShowIndex;
        else
            GlobalVariable.trial.gemTrialIndex = gemShowIndex;
        RefreshUI();
    }

    /// <summary>
    /// Purchase success handler. It relies on isHeroShow and the show index being unchanged since
    /// UnlockSkin. The bought item is equipped, and its index is appended to the owned string with
    /// a trailing "#": owning 0 and 2 gives "0#2#", and buying 3 makes it "0#2#3#".
    /// </summary>
    public void PaymentCallBack()
    {
        if (isHeroShow)
        {
            GlobalVariable.player.playerHeroIndex = heroShowIndex;
            GlobalVariable.player.playerHeroArray += GlobalVariable.player.playerHeroIndex + "#";
            NativeInterface.TrackEventForAdjustIAB(Config.heroProperty[GlobalVariable.player.playerHeroIndex].unlockPrice);
            NativeInterface.TrackPayment(Config.heroProperty[GlobalVariable.player.playerHeroIndex].unlockPrice, Config.heroProperty[GlobalVariable.player.playerHeroIndex].heroName);
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("ProductName", Config.heroProperty[GlobalVariable.player.playerHeroIndex].heroName);
            NativeInterface.TrackEvent(TrackEventID.InAppPurchase_completed, map);
            // Saves before GameManage reloads hero and gem data, so the reload and the RefreshUI
            // ownership check both see the new item.
            GameDataManger.SetPlayerInfo();
            GameManage.Instance.RoloadHeroAndGems();
            RefreshUI();
        }
        else
        {
            GlobalVariable.player.playerJewelIndex = gemShowIndex;
            GlobalVariable.player.playerJewelArray += GlobalVariable.player.playerJewelIndex + "#";
            NativeInterface.TrackEventForAdjustIAB(Config.gemProperty[GlobalVariable.player.playerJewelIndex].unlockPrice);
            NativeInterface.TrackPayment(Config.gemProperty[GlobalVariable.player.playerJewelIndex].unlockPrice, Config.gemProperty[GlobalVariable.player.playerJewelIndex].gemName);
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("ProductName", Config.gemProperty[GlobalVariable.player.playerJewelIndex].gemName);
            NativeInterface.TrackEvent(TrackEventID.InAppPurchase_completed, map);
            GameDataManger.SetPlayerInfo();
            GameManage.Instance.RoloadHeroAndGems();
            RefreshUI();
        }
    }

    /// <summary>
    /// Maps the five Quality values to qualityColors slots 0 to 4. Any other value keeps the white
    /// default.
    /// </summary>
    private Color GetColor(Quality quality)
    {
        Color color = Color.white;
        switch (quality)
        {
            case Quality.Common:
                color = qualityColors[0];
                break;
            case Quality.UnCommon:
                color = qualityColors[1];
                break;
            case Quality.Rare:
                color = qualityColors[2];
                break;
            case Quality.Legendary:
                color = qualityColors[3];
                break;
            case Quality.Immortal:
                color = qualityColors[4];
                break;
        }
        return color;
    }
}
