/*
 * Drives the in-run distance HUD. Init sets the start and end labels for the current level from
 * the level number, and it places the best-distance marker. Update then calls RefreshDistance
 * every frame, which moves the current-position marker and the fill bar within the level span and
 * announces a new record once. RefreshUI refreshes the coin label, ResetPostion refreshes only the
 * level labels, and SwitchPauseStatus toggles the pause button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Meter : MonoBehaviour
{
    public Text meterText;
    public Text endText;
    public Text coinText;
    public Text currentMeterText;//首shou行当dang前qian进jin度du条
    public Text bestMeterText;//最zui远yuan距ju离li说shuo明ming
    public Image levelProgress;//公gong里li数shu的de进jin度du条
    public RectTransform currentPostion;
    public RectTransform bestPostion;
    public Button pauseBtn;

    private float meterPostion;
    /// <summary>
    /// Set once the player passes the stored best distance, so the record tip shows only once until
    /// Init clears it.
    /// </summary>
    private bool isBeyond;
    // Use this for initialization
    void Start ()
    {
    }
    // Update is called once per frame

    void Update ()
    {
        RefreshDistance();
    }
    public void Init()
    {
        isBeyond = false;
        // With a level distance of 100 and level 3, the labels read "200 m" and "300 m".
        meterText.text = GlobalVariable.LEVEL_SINGLE_DISTANCE * (GlobalVariable.currentGameLevel -1) + " m";
        endText.text = GlobalVariable.LEVEL_SINGLE_DISTANCE * GlobalVariable.currentGameLevel + " m";
        bestPostion.gameObject.SetActive(true);
        // The x position is 5 plus the distance within the level times 1.65. For example, a best
        // of 250 with a span of 100 gives 5 + 50 * 1.65 = 87.5.
        bestPostion.anchoredPosition = new Vector2(5 + GlobalVariable.player.gameMeter % GlobalVariable.LEVEL_SINGLE_DISTANCE * 1.65f, 5);
        bestMeterText.text = GlobalVariable.player.gameMeter + " m";
        coinText.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
    }
    private void RefreshDistance()
    {
        currentMeterText.text = (int)GameManage.Instance.GetMeter() + " m";
        // Only the remainder within the span counts, so 250 with a span of 100 fills 0.5. The bar
        // drops back to 0 at each level boundary.
        levelProgress.fillAmount = (GameManage.Instance.GetMeter() % GlobalVariable.LEVEL_SINGLE_DISTANCE) / GlobalVariable.LEVEL_SINGLE_DISTANCE;
        currentPostion.anchoredPosition = new Vector2(5 + (GameManage.Instance.GetMeter() % GlobalVariable.LEVEL_SINGLE_DISTANCE) * 1.65f, 5);
        // A best of 0 means no record exists, so nothing is announced on a first run.
        if (GameManage.Instance.GetMeter() >= GlobalVariable.player.gameMeter && GlobalVariable.player.gameMeter > 0 && !isBeyond)
        {
            GameManage.Instance.ShowGameStatusTips("New Record",Color.white);
            bestPostion.gameObject.SetActive(false);
            isBeyond = true;
        }
    }
    //更新uiziliao
    public void RefreshUI()
    {
        coinText.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
    }
    //重置数值
    public void ResetPostion()
    {
        meterText.text =  GlobalVariable.LEVEL_SINGLE_DISTANCE *(GlobalVariable.currentGameLevel - 1) + " m";
        endText.text = GlobalVariable.LEVEL_SINGLE_DISTANCE * GlobalVariable.currentGameLevel + " m";
    }

    public void SwitchPauseStatus(bool status)
    {
        pauseBtn.interactable = status;
    }
}
