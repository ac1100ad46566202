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
        meterText.text = 200 * (GlobalVariable.currentGameLevel -1) + " m";
        endText.text = 200 * GlobalVariable.currentGameLevel + " m";
        bestPostion.gameObject.SetActive(true);
        bestPostion.anchoredPosition = new Vector2(5 + GlobalVariable.player.gameMeter % 200 * 1.65f, 5);
        bestMeterText.text = GlobalVariable.player.gameMeter + " m";
        coinText.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
    }
    private void RefreshDistance()
    {
        currentMeterText.text = (int)GameManage.Instance.GetMeter() + " m";
        levelProgress.fillAmount = (GameManage.Instance.GetMeter() % 200) / 200;
        currentPostion.anchoredPosition = new Vector2(5 + (GameManage.Instance.GetMeter() % 200) * 1.65f, 5);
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
        meterText.text =  200 *(GlobalVariable.currentGameLevel - 1) + " m";
        endText.text = 200 * GlobalVariable.currentGameLevel + " m";
    }

    public void SwitchPauseStatus(bool status)
    {
        pauseBtn.interactable = status;
    }
}
