/*
 * Two tests launch the game to its menu, then step the host's clock with Wait and click by scene
 * path to watch effects change over time. The first counts enables of a menu background effect's
 * child, samples the upgrade light's texture offset, checks the camera's post-effect material and
 * follows the revive effect after a run ends. The second fades GameTips popups and a pooled
 * message, and moves a jackpot row.
 */
using System.Linq;
using EpicToonFX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : GameTest
{
    class EnableCounter : MonoBehaviour
    {
        public int enables;
        void OnEnable() { enables++; }
    }

    [Fact]
    public void WorldEffectsFadeReplayScrollAndBuildTheirMaterial()
    {
        Launch();
        // Exactly one background effect is shown and Find gives null for the hidden one, so ??
        // picks whichever is visible.
        var effect = GameObject.Find("Canvas/MenuUI/BgEffect0") ?? GameObject.Find("Canvas/MenuUI/BgEffect1");
        var counter = effect.transform.GetChild(0).gameObject.AddComponent<EnableCounter>();
        // 6.1 s covers both switches, each enabling the child once with the tree and once on its
        // own: 1 + 2 × 2 = 5.
        Wait(6.1f);
        // Its own enable, then at 3 s and 6 s the whole tree and then each child go off and on.
        Assert.Equal(5, counter.enables);

        var light = GameObject.Find("Canvas/UpGrade/LightAnimation").GetComponent<LightAnimation>();
        light.PlayAnim();
        Wait(2.5f);
        // The last argument is a precision in decimal places, so any offset rounding to -0.5
        // matches here, and any rounding to 0.0 matches -0.02 below.
        Assert.Equal(-0.5f, light.lightMaterial.mainTextureOffset.x, 1);
        Wait(2.6f);
        Assert.Equal(-0.02f, light.lightMaterial.mainTextureOffset.x, 1);

        var post = Camera.main.GetComponent<PostEffectBase>();
        Assert.NotNull(post._Material);
        // Two reads give one object, so the material is built once, not on each read.
        Assert.Same(post._Material, post._Material);

        Click("Canvas/MenuUI/Play");
        Die();
        Wait(3.2f);
        Click("Canvas/GameUI/SaveMe/Watch");
        Wait(0.15f);
        var revive = GameObject.Find("ReviveEffect(Clone)");
        Assert.InRange(revive.GetComponent<Light>().intensity, 0.01f, 1.5f);
        Wait(0.2f);
        Assert.Null(revive.GetComponent<Light>());
        Wait(3);
        // Relies on a destroyed object converting to false.
        Assert.False(revive);
    }

    [Fact]
    public void InterfaceEffectsShowFadeAndDespawn()
    {
        Launch();
        Click("Canvas/MenuUI/Play");
        Wait(0.1f);
        var tips = GameObject.Find("Canvas/GameUI/GameTips").GetComponent<GameTips>();
        tips.ShowEnemyDead(GameObject.Find("Hero0(Clone)").transform);
        // Single requires exactly one enabled Text among the popup's texts.
        var shown = tips.message.GetComponentsInChildren<Text>().Single(t => t.enabled);
        Wait(1.2f);
        Assert.True(shown.color.a < 1);
        Wait(0.2f);
        Assert.False(shown.enabled);
        // Once hidden, the text is back to opaque white for its next use.
        Assert.Equal(Color.white, shown.color);
        // On an overlay canvas (no camera, its rectangle at the screen's centre) the popup lands at
        // the target's screen point, measured from the canvas.
        tips.mCanvas.worldCamera = null;
        tips.mCanvas.transform.position = new Vector3(400, 300, 0);
        var target = GameObject.Find("Hero0(Clone)").transform;
        // Expected point: (100 − 400, 500 − 300) = (−300, 200).
        target.position = new Vector3(100, 500, 2);
        tips.ShowEnemyDead(target);
        Assert.Equal(new Vector2(-300, 200), tips.message.GetComponentsInChildren<Text>().Single(t => t.enabled).rectTransform.anchoredPosition);

        var pool = GameManage.Instance.messagePool;
        var message = pool.Spawn("DeadTipsNormal", Vector3.zero, Quaternion.identity).GetComponent<AutoDespawn>();
        message.AutoHide(pool);
        Wait(0.25f);
        // 0.25 s after AutoHide the alpha must round to 0.5.
        Assert.Equal(0.5f, message.text.color.a, 1);

        var row = GameObject.Find("Canvas/GameUI").transform.Find("Settlement/BigAdReward/JackPotPanel/Rows/Row0").GetComponent<Text>();
        GameManage.Instance.settlement.SetActive(true);
        // Three parents up from Row0 is BigAdReward.
        row.transform.parent.parent.parent.gameObject.SetActive(true);
        Wait(0.1f);
        row.rectTransform.anchoredPosition = new Vector2(0, 200);
        Wait(0.02f);
        // From y 200, one 0.02 s step must bring the row down to between −300 and −250.
        Assert.InRange(row.rectTransform.anchoredPosition.y, -300, -250);
    }
}
