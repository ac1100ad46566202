/*
 * Switches a boss between its alive and dead visuals and reports its death to the game managers.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    public GameObject main;
    public GameObject deadBody;
    public GameObject dieAnim;
    public GameObject shadow;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Born()
    {
        dieAnim.SetActive(false);
        main.SetActive(true);
        deadBody.SetActive(false);
        shadow.SetActive(true);
    }

    public void Dead()
    {
        dieAnim.SetActive(true);
        main.SetActive(false);
        deadBody.SetActive(true);
        shadow.SetActive(false);
        GameManage.Instance.BossDead(transform.position);
        // DelayDead is invoked by name after three seconds, so renaming it stops the cleanup and
        // the boss counter.
        Invoke("DelayDead", 3);
        GameManage.Instance.BossFightOver();
    }

    void DelayDead()
    {
        EnemyManage.Instance.BossDead(transform);
        // The kill is counted only after the delay.
        GlobalVariable.achievement.achievement_boss++;
        GameManage.Instance.CheckAchievement(1);
    }
}
