/*
 * Drives a pooled floating text popup back to its PathologicalGames spawn pool in one of two ways.
 * AutoHide fades the plain text to transparent in Update while the pool despawns the object after
 * despawnTime. AutoHideMove instead runs a DOTween pop, wobble and shrink on both labels and
 * despawns once the coins label finishes. isCoins turns the Update fade off, and isPlay limits the
 * fade to the time after AutoHide.
 */
using DG.Tweening;
using UnityEngine;

public class AutoDespawn : MonoBehaviour
{
    public float despawnTime;

    public TMPro.TextMeshPro text;
    public TMPro.TextMeshPro coins;
    public float animTime;
    public bool isCoins;

    private float tempTime;
    private float alpValue = 1;
    private bool isPlay = false;

    private void Start()
    {}

    private void Update()
    {
        if (!isCoins)
        {
            if (isPlay)
            {
                tempTime -= Time.deltaTime;
                // Alpha falls linearly from 1: with animTime 0.5, it is 0.5 a quarter second after
                // AutoHide.
                alpValue = tempTime / animTime;
                text.color = new Color(1, 1, 1, alpValue);

                if (tempTime < 0)
                {
                    isPlay = false;
                }
            }
        }
    }

    public void AutoHide(PathologicalGames.SpawnPool pool)
    {
        tempTime = animTime;
        alpValue = 1;
        text.color = Color.white;
        isPlay = true;
        pool.Despawn(transform, despawnTime);
    }

    public void AutoHideMove(PathologicalGames.SpawnPool pool, string coinsValue, bool isCritical)
    {
        text.text = isCritical ? "CRITICAL!" : "";
        PopupAnimation(text.rectTransform, null);
        coins.text = coinsValue;
        // Only the coins tween carries this callback. It restores both labels' rotation and
        // position, so the pooled object starts in the same state on its next spawn.
        PopupAnimation(coins.rectTransform, () =>
        {
            text.rectTransform.DORotate(new Vector3(45, 0, 0), 0.0f);
            text.rectTransform.anchoredPosition = new Vector2(0, -0.01f);
            coins.rectTransform.DORotate(new Vector3(45, 0, 0), 0.0f);
            coins.rectTransform.anchoredPosition = new Vector2(0, -0.15f);
            pool.Despawn(transform);
        });
    }

    private void PopupAnimation(RectTransform transform, TweenCallback callback)
    {
        transform.DOScale(1.5f, 1f).SetEase(Ease.OutElastic);
        transform.DORotate(new Vector3(45, 0, -10), 0.4f).SetEase(Ease.Linear);
        transform.DORotate(new Vector3(45, 0, 10), 0.4f).SetDelay(0.4f).SetEase(Ease.Linear);
        transform.DOLocalMoveY(transform.anchoredPosition.y + 0.15f, 0.5f).SetDelay(0.2f);
        transform.DOScale(0, 0.3f).SetDelay(0.9f).SetEase(Ease.OutQuad).OnComplete(callback);
    }
}
