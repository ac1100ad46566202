/*
 * A monster from the enemy pool: it walks toward the hero while the run is on and loses hp while
 * the hero's light is on it. At 0 it pays out and counts as a kill; on the boss prefab
 * BossController.Dead does the rest. Reaching the hero ends the run. A special monster holds a
 * monster tip that follows it on screen until it goes.
 */
using UnityEngine;

public class MonsterController : MonoBehaviour
{
    public float hp = 10;
    public bool isSpecial = false;

    private float currentHp;
    private bool isDead = false;
    private RectTransform tips;

    void OnEnable()
    {
        currentHp = hp;
        isDead = false;
        if (isSpecial)
        {
            tips = GameManage.Instance.BindMonsterTips();
        }
    }

    void OnDisable()
    {
        if (tips != null)
        {
            GameManage.Instance.UnBindMonsterTips(tips);
            tips = null;
        }
    }

    void Update()
    {
        if (isDead || GlobalVariable.isGameOver)
        {
            return;
        }
        Vector3 hero = GameManage.Instance.GetHeroPostion();
        Vector3 target = new Vector3(hero.x, transform.position.y, hero.z);
        transform.position = Vector3.MoveTowards(transform.position, target, GlobalVariable.MONSTER_MOVE_SPEED * Time.deltaTime);
        if (tips != null)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 ui = GameManage.Instance.GetUICamera().ScreenToWorldPoint(screen);
            tips.anchoredPosition = ui - GameManage.Instance.GetMonsterTipParnet().position;
        }
        if (Vector3.Distance(transform.position, target) <= 0.5f)
        {
            GameManage.Instance.HeroDead();
        }
    }

    public void Hurt(float damage, bool isCrit)
    {
        if (isDead)
        {
            return;
        }
        currentHp -= damage;
        if (currentHp > 0)
        {
            return;
        }
        isDead = true;
        BossController boss = GetComponent<BossController>();
        if (boss != null)
        {
            boss.Dead();
            return;
        }
        GameManage.Instance.enemyPool.Despawn(transform);
        GameManage.Instance.MonsterDead(transform.position, isCrit);
        EnemyManage.Instance.gameTips.ShowEnemyDead(transform);
        GlobalVariable.achievement.achievement_kill++;
        GameManage.Instance.CheckAchievement(0);
    }
}
