/*
 * Sends the monster waves and the boss from the enemy pool. While a run is on and no boss fight,
 * every few seconds one formation of the current game level's EnemyLevel comes, each monster at
 * its position ahead of the hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManage : MonoBehaviour
{
    private static EnemyManage _instance;

    [Header("Prefab Name")]
    public string monsterName = "Monster";
    public string specialMonsterName = "SpecialMonster";
    public string bossName = "Boss";

    [Header("Wave")]
    public float waveTime = 5f;
    public float createDistance = 12f;

    public GameTips gameTips;

    private float waveCD = 0;
    private bool isStart = false;
    private Transform boss;
    private Vector3 bossPostion;

    public static EnemyManage Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (!isStart || GlobalVariable.isGameOver || GlobalVariable.isBossFight)
        {
            return;
        }
        waveCD -= Time.deltaTime;
        if (waveCD <= 0)
        {
            waveCD = waveTime;
            CreateEnemy();
        }
    }

    public void StartGame()
    {
        isStart = true;
        waveCD = 1f;
    }

    public void CreateEnemy()
    {
        EnemyLevel level = (EnemyLevel)Mathf.Clamp(GlobalVariable.currentGameLevel - 1, 0, (int)EnemyLevel.GOD);
        List<Config.EnemyFormation> formations = Config.enemyFormations.FindAll(f => f.level == level);
        if (formations.Count == 0)
        {
            return;
        }
        Config.EnemyFormation formation = formations[Random.Range(0, formations.Count)];
        Vector3 front = GameManage.Instance.GetHeroPostion() + new Vector3(0, 0, createDistance);
        foreach (Config.EnemyProperty enemy in formation.enemyPostions)
        {
            GameManage.Instance.enemyPool.Spawn(enemy.isSpecial ? specialMonsterName : monsterName, front + enemy.enemyPostion, Quaternion.identity);
        }
    }

    public void CreateBoss()
    {
        Config.EnemyFormation formation = Config.bossFormationsBoss[Random.Range(0, Config.bossFormationsBoss.Count)];
        bossPostion = GameManage.Instance.GetHeroPostion() + new Vector3(0, 0, createDistance) + formation.enemyPostions[0].enemyPostion;
        boss = GameManage.Instance.enemyPool.Spawn(bossName, bossPostion, Quaternion.identity);
        boss.GetComponent<BossController>().Born();
    }

    public void BossEnemyRevive()
    {
        if (boss != null && GameManage.Instance.enemyPool.IsSpawned(boss))
        {
            boss.position = bossPostion;
        }
        else
        {
            CreateBoss();
        }
    }

    public void BossDead(Transform bossTransform)
    {
        GameManage.Instance.enemyPool.Despawn(bossTransform);
        boss = null;
    }

    /// <summary>
    /// Despawns the monsters, and the boss too when asked (else it goes back to where it was born),
    /// and frees every monster tip.
    /// </summary>
    public void ClearAllMonster(bool isClearBoss)
    {
        foreach (Transform monster in GameManage.Instance.enemyPool)
        {
            if (isClearBoss || monster.GetComponent<BossController>() == null)
            {
                GameManage.Instance.enemyPool.Despawn(monster);
            }
            else
            {
                monster.position = bossPostion;
            }
        }
        GameManage.Instance.UnBindAllMonsterTips();
    }
}
