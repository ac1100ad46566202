/*
 * Plays the looped background music, only while music is on, and the sound effects, only while
 * sound is on.
 */
using UnityEngine;

/// <summary>
/// A single object routes every sound through two AudioSources, bgm and effect. Each public method
/// passes one Inspector-assigned clip to PlayBGM or PlayEffect. Awake sets the static Instance, so
/// it is null before any SoundManage wakes and then refers to whichever woke last.
/// </summary>
public class SoundManage : MonoBehaviour
{
    private static SoundManage _instance;

    [Header("Source")]
    public AudioSource bgm;
    public AudioSource effect;

    [Header("BGM")]
    public AudioClip menuBGM;
    public AudioClip gameBGM;
    public AudioClip shopBGM;

    [Header("Effect")]
    public AudioClip btnIn;
    public AudioClip crit;
    public AudioClip achievementGet;
    public AudioClip achievementCompleted;
    public AudioClip freeCoins;
    public AudioClip bossFight;
    public AudioClip bossDie;
    public AudioClip saveMe;
    public AudioClip powerLow;
    public AudioClip resultGet;
    public AudioClip jackPot;
    public AudioClip unlockSkin;

    public static SoundManage Instance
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

    /// <summary>
    /// Each switch goes through PlayBGM, so only one background track plays at a time.
    /// </summary>
    public void PlayMenuBGM() { PlayBGM(menuBGM); }
    public void PlayGameBGM() { PlayBGM(gameBGM); }
    public void PlayShopBGM() { PlayBGM(shopBGM); }

    public void StopBGM()
    {
        bgm.Stop();
    }

    public void BtnIn() { PlayEffect(btnIn); }
    public void Crit() { PlayEffect(crit); }
    public void AchievementGet() { PlayEffect(achievementGet); }
    public void AchievementCompleted() { PlayEffect(achievementCompleted); }
    public void FreeCoins() { PlayEffect(freeCoins); }
    public void BossFight() { PlayEffect(bossFight); }
    public void BossDie() { PlayEffect(bossDie); }
    public void SaveMe() { PlayEffect(saveMe); }
    public void PowerLow() { PlayEffect(powerLow); }
    public void ResultGet() { PlayEffect(resultGet); }
    public void JackPot() { PlayEffect(jackPot); }
    public void UnlockSkin() { PlayEffect(unlockSkin); }

    private void PlayBGM(AudioClip clip)
    {
        // Stopping before swapping ends the old track. With music off, the new clip and loop flag
        // are still stored, but nothing plays.
        bgm.Stop();
        bgm.clip = clip;
        bgm.loop = true;
        if (GlobalVariable.musicStatus)
        {
            bgm.Play();
        }
    }

    private void PlayEffect(AudioClip clip)
    {
        if (GlobalVariable.soundStatus)
        {
            // PlayOneShot leaves the source's clip unchanged, so quick effects can overlap on this
            // one source.
            effect.PlayOneShot(clip);
        }
    }
}
