/*
 * Drives the hero's power bar each frame from Update. The bar drains while attacking (between
 * StartAttack and StopAttack) and recharges three times as fast when idle. On empty it enters an
 * overload pause of GlobalVariable.OVERLOAD_TIME, after which GameManage.RecoveryPower is called.
 * While a light or coins reward is active, only the reward timers run and power is frozen;
 * StopLight and StopCoins refill it. Crossing 35% fill toggles the low-power warning through
 * LowPower and HighPower.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Power : MonoBehaviour {

    public Image powerValue;
    public Image lightRewardValue;
    public Image coinsRewardValue;
    public Image warning;
    public Image effect;
    public Image wardingRedBg;
    public GameObject lightReward;
    public GameObject coinsReward;
    public GameObject redLight;

    /// <summary>
    /// time is the full capacity in seconds and tempTime the remaining charge; the bar shows
    /// tempTime / time.
    /// </summary>
    private float time = GlobalVariable.HERO_DEFAULT_DURATION;
    private float overloadTime = 0;
    private float tempTime;
    private float lightRewardTime;
    private float coinsRewardTime;
    private bool isStart = false;
    private bool isOverload = false;
    private bool isLowPower = false;
    private bool isLightReward = false;
    private bool isCoinsReward = false;

    void Start () {
		
	}
	
	void Update () {
        PowerChange();
	}

    private void PowerChange()
    {
        if (!isOverload && !GlobalVariable.isGameOver)
        {
            if (isLightReward || isCoinsReward)
            {
                if (isLightReward)
                {
                    lightRewardTime -= Time.deltaTime;
                    lightRewardValue.fillAmount = lightRewardTime / GlobalVariable.LIGHT_REWARD_TIME;
                    // Stays true on every frame until StopLight clears isLightReward, so
                    // UnActiveSuperLight is called again each frame until then.
                    if (lightRewardTime <= 0)
                    {
                        GameManage.Instance.UnActiveSuperLight();
                    }
                }
                if (isCoinsReward)
                {
                    coinsRewardTime -= Time.deltaTime;
                    coinsRewardValue.fillAmount = coinsRewardTime / GlobalVariable.COINS_REWARD_TIME;
                    if (coinsRewardTime <= 0)
                    {
                        GameManage.Instance.UnActiveCoinsReward();
                    }
                }
            }
            else
            {
                if (isStart)
                {
                    tempTime -= Time.deltaTime;
                    // Reaching zero sets isOverload, so from the next frame only the overload
                    // branch runs.
                    if (tempTime <= 0)
                    {
                        tempTime = 0;
                        isOverload = true;
                        GameManage.Instance.Overload();
                    }
                    // Tested before the fill is updated below, so the threshold uses the previous
                    // frame's value.
                    if (powerValue.fillAmount <= 0.35f)
                    {
                        LowPower();
                    }
                    powerValue.fillAmount = tempTime / time;
                }
                else
                {
                    // The check comes before the increment, so tempTime can overshoot time by one
                    // frame's step; at 3x speed, an empty 10-second bar refills in about 3.3
                    // seconds.
                    if (tempTime <= time)
                    {
                        tempTime += Time.deltaTime * 3;
                        powerValue.fillAmount = tempTime / time;
                    }
                    if (powerValue.fillAmount > 0.35f)
                    {
                        HighPower();
                    }
                }
            }
        }
        else
        {
            overloadTime += Time.deltaTime;
            if (overloadTime >= GlobalVariable.OVERLOAD_TIME)
            {
                overloadTime = 0;
                isOverload = false;
                GameManage.Instance.RecoveryPower();
            }
        }
    }
    private void LowPower()
    {
        // isLowPower latches the warning, so the sound, shake and GameManage call happen once per
        // drop below 35%, not every frame.
        if (!isLowPower)
        {
            SoundManage.Instance.PowerLow();
            isLowPower = true;
            warning.enabled = true;
            wardingRedBg.enabled = true;
            powerValue.color = Color.red;
            // The shake loops without end until HighPower kills it.
            warning.rectTransform.DOShakeRotation(0.2f, new Vector3(0, 0, 20), 10).SetLoops(-1, LoopType.Yoyo);
            redLight.SetActive(true);
            GameManage.Instance.LowPowerActive();
           
        }
    }
    private void HighPower()
    {
        if (isLowPower)
        {
            isLowPower = false;
            warning.enabled = false;
            wardingRedBg.enabled = false;
            powerValue.color = Color.green;
            warning.rectTransform.rotation = Quaternion.Euler(Vector3.zero);
            warning.rectTransform.DOKill(true);
            redLight.SetActive(false);
            GameManage.Instance.HighPowerActive();
        }
    }

    public void LoadPowerTime()
    {
        // Capacity grows linearly with level, e.g. a default of 10, a step of 2 and level 3 give
        // 10 + 2 * 2 = 14 seconds; level 1 gives the default. The charge is reset to full.
        time = GlobalVariable.HERO_DEFAULT_DURATION + (GlobalVariable.player.playerTimeLevel - 1) * GlobalVariable.HERO_UPGRADE_DURATION;
        tempTime = time;
    }
    public void InGamePowerUpGrade()
    {
        // Raises capacity and current charge by the same amount, so the bar's ratio rises without
        // a full refill.
        time += GlobalVariable.HERO_UPGRADE_DURATION;
        tempTime += GlobalVariable.HERO_UPGRADE_DURATION;
    }
    public void PowerFull()
    {
        LoadPowerTime();
    }
    public void StartAttack()
    {
        isStart = true;
        ActiveEffect();
    }
    public void StopAttack()
    {
        isStart = false;
    }
    public void ActiveLight()
    {
        isLightReward = true;
        lightReward.SetActive(true);
        GlobalVariable.superDamageStatus = true;
        lightRewardTime = GlobalVariable.LIGHT_REWARD_TIME;
    }
    public void ActiveCoins()
    {
        isCoinsReward = true;
        coinsReward.gameObject.SetActive(true);
        coinsRewardTime = GlobalVariable.COINS_REWARD_TIME;
        GlobalVariable.coinsFeastStatus = true;
    }
    public void StopLight()
    {
        lightReward.SetActive(false);
        isLightReward = false;
        lightRewardTime = 0;
        // Ending a reward refills the power bar.
        tempTime = time;
        GlobalVariable.superDamageStatus = false;
    }
    public void StopCoins()
    {
        coinsReward.SetActive(false);
        isCoinsReward = false;
        coinsRewardTime = 0;
        tempTime = time;
        GlobalVariable.coinsFeastStatus = false;
    }

    public void ActiveEffect()
    {
        transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.15f).OnComplete(()=> {
            transform.localScale = Vector3.one;
        });
        effect.rectTransform.DOScale(new Vector3(1.5f, 2, 1.5f), 0.15f);
        effect.DOFade(0.2f, 0.15f).OnComplete(()=> {
            effect.rectTransform.localScale = Vector3.one;
            effect.color = Color.white;
        });
    }
}
