/*
 * An item or marker from the item pool. Both move toward the hero while it runs; what passes
 * behind the hero is despawned. Items lit by the hero die: a sprite or a box pays coins, a rune
 * (LIGHT or COINS, chosen at random) starts the super light or the coins feast. Markers are never
 * hit.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
{
    public ItemType itemType;
    public bool isRune = false;
    public bool isMarker = false;
    public float hp = 5;

    private float currentHp;
    private bool isDead = false;

    void OnEnable()
    {
        currentHp = hp;
        isDead = false;
        if (isRune)
        {
            itemType = Random.Range(0, 2) == 0 ? ItemType.LIGHT : ItemType.COINS;
        }
    }

    void Update()
    {
        if (HeroController.isMove)
        {
            transform.position += new Vector3(0, 0, -GlobalVariable.SCENE_MOVE_SPEED * Time.deltaTime);
        }
        if (transform.position.z < GameManage.Instance.GetHeroPostion().z - 1)
        {
            GameManage.Instance.itemPool.Despawn(transform);
            if (itemType == ItemType.SPRITE && !isMarker)
            {
                GameManage.Instance.ResetItemSpriteStatus();
            }
        }
    }

    public void Hurt(float damage)
    {
        if (isMarker || isDead)
        {
            return;
        }
        currentHp -= damage;
        if (currentHp > 0)
        {
            return;
        }
        isDead = true;
        GameManage.Instance.itemPool.Despawn(transform);
        switch (itemType)
        {
            case ItemType.SPRITE:
                GameManage.Instance.ItemDead(transform.position, true, false);
                GlobalVariable.achievement.achievement_sprite++;
                GameManage.Instance.CheckAchievement(5);
                GameManage.Instance.ResetItemSpriteStatus();
                break;
            case ItemType.BOX:
                GameManage.Instance.ItemDead(transform.position, true, true);
                GlobalVariable.achievement.achievement_box++;
                GameManage.Instance.CheckAchievement(2);
                break;
            default:
                if (itemType == ItemType.LIGHT)
                {
                    GameManage.Instance.ActiveSuperLight();
                }
                else
                {
                    GameManage.Instance.ActiveCoinsReward();
                }
                GlobalVariable.achievement.achievement_rune++;
                GameManage.Instance.CheckAchievement(3);
                break;
        }
    }
}
