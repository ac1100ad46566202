/*
 * Locks the OK button for six real-time seconds with a countdown label, then unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Step : MonoBehaviour {

    public Button ok;
    public Text okText;

    private float cdTime;

    void Start () {
		
	}
	
	void Update () {
        if (cdTime > 0)
        {
            // Unscaled time keeps the countdown going while the game is paused.
            cdTime -= Time.unscaledDeltaTime;
            okText.text = "Continue in "+(int)cdTime+" seconds";
            if (cdTime <= 0)
            {
                okText.text = "OK";
                ok.interactable = true;
            }
        }
	}
    private void OnEnable()
    {
        ok.interactable = false;
        cdTime = 6f;
    }
}
