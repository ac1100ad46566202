/*
 * Places items and markers from the item pool: sprites, runes and boxes ahead of the hero, the
 * best-distance line and the checkpoint at a given z, and the dead line at the hero.
 */
using UnityEngine;

public class ItemManage : MonoBehaviour
{
    private static ItemManage _instance;

    public float createDistance = 8f;

    private Transform deadLine;

    public static ItemManage Instance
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

    public void CreateSprite()
    {
        CreateAhead("Sprite");
    }

    public void CreateRuneItem()
    {
        CreateAhead("Rune");
    }

    public void CreateBox()
    {
        CreateAhead("Box");
    }

    public void CreateBestLine(float z)
    {
        Create("BestLine", new Vector3(0, 0, z));
    }

    public void CreateCheckPoint(float z)
    {
        Create("CheckPoint", new Vector3(0, 0, z));
    }

    public void CreateDeadLine()
    {
        deadLine = Create("DeadLine", GameManage.Instance.GetHeroPostion());
    }

    public void ReomveDeadLine()
    {
        if (deadLine != null)
        {
            GameManage.Instance.itemPool.Despawn(deadLine);
            deadLine = null;
        }
    }

    private void CreateAhead(string itemName)
    {
        Create(itemName, GameManage.Instance.GetHeroPostion() + new Vector3(0, 0, createDistance));
    }

    private Transform Create(string itemName, Vector3 postion)
    {
        return GameManage.Instance.itemPool.Spawn(itemName, postion, Quaternion.identity);
    }
}
