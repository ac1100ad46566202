/*
 * Shows a score popup over a defeated enemy. Start gathers the Text children of message once, and
 * it must run before ShowEnemyDead. ShowEnemyDead takes a free Text, places it with
 * WorldToUIPoint, fades it and returns it to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameTips : MonoBehaviour
{
    // 击败敌人后的积分动效
    public Transform message;
    public Canvas mCanvas;

    private Text[] scoreInfo;
    void Start()
    {
        scoreInfo = message.GetComponentsInChildren<Text>();
    }

    void Update()
    {
    }

    // 击败敌人后的动效
    public void ShowEnemyDead(Transform worldGo)
    {
        Text tempText = GetUnActiveText(scoreInfo);
        // The point is local to the canvas rectangle, so it lines up only if the text's parent
        // matches the canvas and its anchors sit at the centre.
        tempText.rectTransform.anchoredPosition = WorldToUIPoint(mCanvas, worldGo);
        tempText.enabled = true;
        // The fade starts after 1 s and lasts 0.3 s. Disabling the text and restoring white alpha
        // makes it free again for GetUnActiveText.
        tempText.DOFade(0, 0.3f).SetDelay(1).OnComplete(() => {
            tempText.enabled = false;
            tempText.color = Color.white;
        });
    }
    public Vector2 WorldToUIPoint(Canvas canvas, Transform worldGo)
    {
        //世界转屏幕
        Vector3 mScreenPointPos = Camera.main.WorldToScreenPoint(worldGo.position);
        //屏幕转ui（画布内坐标；Overlay 画布的 worldCamera 为 null）
        Vector2 mUiPoint2D;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mScreenPointPos, canvas.worldCamera, out mUiPoint2D);
        return mUiPoint2D;
    }

    private Text GetUnActiveText(Text[] info)
    {
        for (int i = 0; i < info.Length; i++)
        {if (!info[i].enabled) return info[i];
        }
        // When every text is still showing, the first one is reused and its running fade carries
        // on.
        return info[0];
    }
}
