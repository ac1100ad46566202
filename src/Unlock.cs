/*
 * Popup shown when a hero or gem skin is unlocked. Init must be called with the skin before Use or
 * Close runs, because both read the stored skin. Use equips the skin on the player, saves, and
 * closes. Close hides the popup and then refreshes the unlock content.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Unlock : MonoBehaviour
{
    public Transform panel;

    public Sprite[] heroSpriteList;
    public Sprite[] gemsSpriteList;
    public Image icon;

    UnlockSkin currentSkin;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic);
        SoundManage.Instance.UnlockSkin();
    }

    public void Init(UnlockSkin skin)
    {
        currentSkin = skin;

        // skinIndex must be a valid index into whichever list matches the skin type.
        icon.sprite = currentSkin.isHero ? heroSpriteList[currentSkin.skinIndex] : gemsSpriteList[currentSkin.skinIndex];
        icon.SetNativeSize();
    }

    public void Close()
    {
        panel.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutQuart).OnComplete(() => {
            gameObject.SetActive(false);
            GameManage.Instance.RefreshUnlockContent();
        });
    }

    public void Use() {
        if (currentSkin.isHero)
        {
            GlobalVariable.player.playerHeroIndex = currentSkin.skinIndex;
            // Only the hero path also refreshes the displayed hero; the gem path just saves.
            GameDataManger.SetPlayerInfo();
            GameManage.Instance.RefreshUnlockHero();
        }
        else {
            GlobalVariable.player.playerJewelIndex = currentSkin.skinIndex;
            GameDataManger.SetPlayerInfo();
        }
        Close();
    }

}
