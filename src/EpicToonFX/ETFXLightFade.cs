/*
 * Fades the Light on this object linearly to zero over life seconds, then removes that Light
 * component when killAfterLife is set.
 */
using UnityEngine;
namespace EpicToonFX{
    public class ETFXLightFade : MonoBehaviour
    {
        Light li;
        float initIntensity;

        [Header ("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        void Start()
        {
            if(gameObject.GetComponent<Light>()){
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
                print("No light object found on " + gameObject.name);
        }
        
        // Update is called once per frame
        void Update ()
        {
            if(gameObject.GetComponent<Light>()){
                // Taking initIntensity × deltaTime / life each frame empties the light in life
                // seconds: intensity 2 and life 0.2 at 60 fps lose about 0.167 per frame, so about
                // 12 frames.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0) 
                    Destroy(gameObject.GetComponent<Light>());
            }
        }
    }
}
