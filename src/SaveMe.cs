/*
 * Ten-second revive offer. If the countdown runs out or the player closes it, settlement is shown;
 * if the revive video's callback arrives, GameManage revives the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveMe : MonoBehaviour {

    public Text cdTime;

    private float saveTime;
    private bool isCd = true;

    void Start () {
		
	}

    void Update()
    {
        if (isCd)
        {
            saveTime -= Time.deltaTime;
            // Truncates toward zero, so 9.5 shows "9" and the last second shows "0".
            cdTime.text = ((int)saveTime)+"";
            if (saveTime <= 0)
            {
                isCd = false;
                gameObject.SetActive(false);
                GameManage.Instance.ShowSettlement();
            }
        }
    }

    private void OnEnable()
    {
        saveTime = 10;
        isCd = true;
    }

    public void WatchAD()
    {
        ADInterface.ShowVideoAD("SaveMe");
    }
	public void SaveMeCallBack() {
        GameManage.Instance.Revive();
        isCd = false;
        gameObject.SetActive(false);
    }
    public void Close()
    {
        isCd = false;
        gameObject.SetActive(false);
        GameManage.Instance.ShowSettlement();
    }
}
