/*
 * The hero on each hero prefab. Its light is its weapon: while a run is on, holding the screen
 * lights it and drains the power bar, and each monster and item in its range loses hp every second
 * it stays lit. The range is two '#' numbers, width and length: lit is what stands at most its
 * length ahead of the hero and at most half its width to either side. The hero stays at its place;
 * while it runs the world moves toward it.
 */
using System.Globalization;
using UnityEngine;

public class HeroController : MonoBehaviour
{
    public Light heroLight;
    public GameObject goldChest;
    public GameObject deadBody;

    /// <summary>
    /// True while the hero runs; items and markers move toward it only then.
    /// </summary>
    public static bool isMove = false;

    private Vector3 startPostion;
    private float rangeWidth;
    private float rangeLength;
    private bool isLight = false;
    private bool isCoolDown = false;
    private bool isDead = false;
    private bool isSuperDamage = false;

    void Awake()
    {
        startPostion = transform.position;
        heroLight.enabled = false;
    }

    void Update()
    {
        if (GlobalVariable.isGameOver || isDead)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (!GameManage.Instance.GetUpGradeHideStatus())
            {
                GameManage.Instance.HideUpGrade();
            }
            if (!isCoolDown)
            {
                isLight = true;
                heroLight.enabled = true;
                GameManage.Instance.StartPower();
            }
        }
        else if (Input.GetMouseButtonUp(0) && isLight)
        {
            LightOff();
            GameManage.Instance.StopPower();
        }
        if (isLight)
        {
            Attack();
        }
    }

    private void Attack()
    {
        float damage = GetDamage() * Time.deltaTime;
        float critChance = GlobalVariable.HERO_DEFAULT_CRIT + (GlobalVariable.player.playerCritLevel - 1) * GlobalVariable.HERO_UPGRADE_CRIT;
        foreach (Transform monster in GameManage.Instance.enemyPool)
        {
            if (InRange(monster.position))
            {
                monster.GetComponent<MonsterController>().Hurt(damage, Random.Range(0f, 100f) < critChance);
            }
        }
        foreach (Transform item in GameManage.Instance.itemPool)
        {
            if (InRange(item.position))
            {
                item.GetComponent<ItemController>().Hurt(damage);
            }
        }
    }

    /// <summary>
    /// Damage a second: the default plus one step a damage level, doubled under the super light.
    /// </summary>
    public float GetDamage()
    {
        float damage = GlobalVariable.HERO_DEFAULT_DAMAGE + (GlobalVariable.player.playerDamageLevel - 1) * GlobalVariable.HERO_UPGRADE_DAMGE;
        return isSuperDamage ? damage * 2 : damage;
    }

    public bool InRange(Vector3 postion)
    {
        float ahead = postion.z - transform.position.z;
        return ahead >= 0 && ahead <= rangeLength && Mathf.Abs(postion.x - transform.position.x) <= rangeWidth / 2;
    }

    public void InitLightRange()
    {
        isSuperDamage = false;
        heroLight.intensity = 1f;
        LoadLightRange();
    }

    public void LoadLightRange()
    {
        string[] range = GlobalVariable.HERO_DEFAULT_DAMAGE_RANGE.Split('#');
        string[] upgrade = GlobalVariable.HERO_UPGRADE_DAMAGE_RANGE.Split('#');
        int level = GlobalVariable.player.playerDisatanceLevel - 1;
        rangeWidth = ParseRange(range[0]) + level * ParseRange(upgrade[0]);
        rangeLength = ParseRange(range[1]) + level * ParseRange(upgrade[1]);
        heroLight.color = GameManage.Instance.light[GlobalVariable.trial.gemTrialIndex > 0 ? GlobalVariable.trial.gemTrialIndex : GlobalVariable.player.playerJewelIndex];
    }

    /// <summary>
    /// The widest range while a rune is on; the light takes the rune's colour.
    /// </summary>
    public void ActiveFullRange(bool isSuperLight)
    {
        string[] range = GlobalVariable.HERO_MAX_DAMAGE_RANGE.Split('#');
        rangeWidth = ParseRange(range[0]);
        rangeLength = ParseRange(range[1]);
        heroLight.color = GameManage.Instance.rune[isSuperLight ? 0 : 1];
    }

    private float ParseRange(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    public void ContiuneMove()
    {
        isMove = true;
    }

    public void StopMove()
    {
        isMove = false;
    }

    public void ActiveSuperDamage()
    {
        isSuperDamage = true;
    }

    public void StopSuperDamage()
    {
        isSuperDamage = false;
    }

    public void ActiveGoldChest()
    {
        goldChest.SetActive(true);
    }

    public void StopGoldChest()
    {
        goldChest.SetActive(false);
    }

    /// <summary>
    /// Overload: the light goes out and stays out until Recovery.
    /// </summary>
    public void AttackCD()
    {
        LightOff();
        GameManage.Instance.StopPower();
        isCoolDown = true;
    }

    public void Recovery()
    {
        isCoolDown = false;
    }

    public void LowPower()
    {
        heroLight.intensity = 0.5f;
    }

    public void HighPower()
    {
        heroLight.intensity = 1f;
    }

    public void Dead()
    {
        if (isLight)
        {
            GameManage.Instance.StopPower();
        }
        LightOff();
        GameManage.Instance.SwitchPauseBtnStatus(false);
        isDead = true;
        isMove = false;
        deadBody.SetActive(true);
    }

    public void ReSet()
    {
        isDead = false;
        isCoolDown = false;
        LightOff();
        deadBody.SetActive(false);
        transform.position = startPostion;
        isMove = !GlobalVariable.isBossFight;
    }

    private void LightOff()
    {
        isLight = false;
        heroLight.enabled = false;
    }
}
