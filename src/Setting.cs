/*
 * Drives a settings panel with two slide switches for music and sound, backed by the
 * GlobalVariable flags. OnEnable pops the panel in and places each knob and sprite to match the
 * current flags. Each switch method flips its flag at once and slides the knob to the mirrored x
 * position. Only when the slide completes does it swap the sprite, start or stop music, and save
 * the flag through GameDataManger. A per-switch lock ignores taps while a slide is still running.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Setting : MonoBehaviour {

    public Transform panel;

    public RectTransform musicSprite;
    public RectTransform soundSprite;

    public Sprite switchON;
    public Sprite switchOFF;

    /// <summary>
    /// Set while a slide tween runs, so a second tap can't flip the flag again before the knob
    /// arrives.
    /// </summary>
    private bool isMusicBtnLock = false;
    private bool isSoundBtnLock = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    private void OnEnable()
    {
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic);

        // On puts the knob at x -60 and off at x 60; the switches move by negating x, so the knob
        // must start at exactly one of these two values.
        musicSprite.anchoredPosition = new Vector2(GlobalVariable.musicStatus ? -60 : 60, 0f);
        soundSprite.anchoredPosition = new Vector2(GlobalVariable.soundStatus ? -60 : 60, 0f);

        musicSprite.GetComponent<Image>().sprite = GlobalVariable.musicStatus ? switchON : switchOFF;
        soundSprite.GetComponent<Image>().sprite = GlobalVariable.soundStatus ? switchON : switchOFF;
    }

    public void SwitchMusic()
    {
        if (!isMusicBtnLock) {
            isMusicBtnLock = true;
            GlobalVariable.musicStatus = !GlobalVariable.musicStatus;
            // Mirrors the current x, for example from -60 (on) to 60 (off); the flag is already
            // flipped, so the completion callback reads the new state.
            musicSprite.DOAnchorPosX(-musicSprite.anchoredPosition.x, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                SoundManage.Instance.BtnIn();
                musicSprite.GetComponent<Image>().sprite = GlobalVariable.musicStatus ? switchON : switchOFF;

                if (GlobalVariable.musicStatus)
                {
                    SoundManage.Instance.PlayMenuBGM();
                }
                else {
                    SoundManage.Instance.StopBGM();
                }
                // Released before saving, so the next tap is accepted as soon as the slide has
                // finished.
                isMusicBtnLock = false;
                GameDataManger.SetMusicStatus();
            });
        }
    }

    public void SwitchSound()
    {
        if (!isSoundBtnLock) {
            isSoundBtnLock = true;
            GlobalVariable.soundStatus = !GlobalVariable.soundStatus;
            soundSprite.DOAnchorPosX(-soundSprite.anchoredPosition.x, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                SoundManage.Instance.BtnIn();
                soundSprite.GetComponent<Image>().sprite = GlobalVariable.soundStatus ? switchON :switchOFF;
                isSoundBtnLock = false;
                GameDataManger.SetSoundStatus();
            });
        }
    }

    public void Close()
    {
        // Squashes only the Y scale to zero; OnEnable scales back to one, so each open animates
        // from this flattened state.
        panel.DOScale(new Vector3(1f, 0f, 1f), 0.2f).SetEase(Ease.OutQuart).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
