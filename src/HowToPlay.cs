/*
 * Tutorial overlay. Buttons pass a step index as a string to show or close steps, and closing a
 * step records it through GameDataManger. Closing any step other than "0" or "1" starts a 3-2-1
 * countdown before play resumes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HowToPlay : MonoBehaviour {

    public GameObject[] steps;
    public Text readyText;
    private int readyTime;
    void Start()
    {

    }

    void Update()
    {

    }

    private void OnEnable()
    {
    }

    public void ShowStep(string index)
    {
        // int.Parse throws on a non-numeric index, and the number must be within the steps array.
        steps[int.Parse(index)].SetActive(true);
    }
    public void Exit(string index)
    {
        if (index == "0")
        {
            steps[int.Parse(index)].SetActive(false);
            gameObject.SetActive(false);
            Time.timeScale = 1f;
        }
        else if (index == "1")
        {
            steps[int.Parse(index)].SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            steps[int.Parse(index)].SetActive(false);
            readyText.enabled = true;
            readyTime = 3;
            GameManage.Instance.PowerRecoveryFull();
            GameReady();
        }
        // String concatenation, not addition: closing "0" and then "2" appends "02" to whatever
        // was stored.
        GlobalVariable.howToPlayIndex += index;
        GameDataManger.SaveHelpStep();
    }

    private void GameReady()
    {
        readyText.text = "The game continues in \n<color=#FFFF00>" + readyTime + "</color> seconds";
        Sequence sequence = DOTween.Sequence();
        // Independent update keeps the tween running while Time.timeScale is 0; each cycle lasts
        // one second, so a start of 3 shows 3, 2, 1, 0 over about four seconds.
        sequence.SetUpdate(true);
        sequence.Append(readyText.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f));
        sequence.Append(readyText.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f));
        sequence.OnComplete(() =>
        {
            if (readyTime <= 0)
            {
                gameObject.SetActive(false);
                readyText.enabled = false;
                GameManage.Instance.RecoveryPower();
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
