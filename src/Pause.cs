/*
 * Pause panel. Opening it freezes the game by setting Time.timeScale to 0. Resuming plays a
 * countdown before restoring the time scale, and leaving to the menu restores it at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour {

    public Transform panel;
    public Text readyText;
    public GameObject gameUI;
    public GameObject menuUI;

    private int readyTime = 3;
    private int gamePauseTimes = 0;

    void Start () {
		
	}
	
	void Update () {
		
	}

    private void OnEnable()
    {
        Time.timeScale = 0;
        // SetUpdate(true) runs the tween on unscaled time; otherwise it would never finish while
        // the game is frozen.
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic).SetUpdate(true).OnComplete(() => {
            // Counts openings over the component's lifetime, so the interstitial shows on the 2nd,
            // 4th and every later even pause.
            gamePauseTimes++;
            if (gamePauseTimes % 2 == 0)
            {
                ADInterface.ShowInterstitial();
            }
        });
    }
    public void ClosePause()
    {
        panel.DOScale(new Vector3(0, 1, 1), 0.2f).SetEase(Ease.OutQuart).SetUpdate(true).OnComplete(() => {
            readyText.enabled = true;
            readyTime = 3;
            GameReady();
        });
    }
    public void Menu()
    {
        panel.DOScale(new Vector3(0, 1, 1), 0.2f).SetEase(Ease.OutQuart).SetUpdate(true).OnComplete(() => {
            gameObject.SetActive(false);
            gameUI.SetActive(false);
            menuUI.SetActive(true);
            GameManage.Instance.PauseToMenu();
            SoundManage.Instance.PlayMenuBGM();
            Time.timeScale = 1;
        });
    }

    private void GameReady()
    {
        readyText.text = "The game continues in \n<color=#FFFF00>" + readyTime + "</color> seconds";
        Sequence sequence = DOTween.Sequence();
        sequence.SetUpdate(true);
        sequence.Append(readyText.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f));
        sequence.Append(readyText.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f));
        // readyTime falls 3, 2, 1, 0 with one second per cycle, and the game unfreezes only after
        // the 0 cycle.
        sequence.OnComplete(() =>
        {
            if (readyTime <= 0)
            {
                gameObject.SetActive(false);
                readyText.enabled = false;
                Time.timeScale = 1;
            }
            else
            {
                readyTime--;
                GameReady();
            }
        });
    }
}
