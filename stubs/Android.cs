/*
 * Stand-in for the Android side (not Android, and no ad, billing or game service behind it):
 * AndroidJavaClass / AndroidJavaObject reach one activity, the game's UnityPlayer
 * "currentActivity". It prints each call. A video is ready unless the host says none is;
 * "ShowVideoAD" plays it and on the next frame answers EventListener.VideoCallback with its type.
 * Billing never answers paid: "pay" answers PaymentCallback "Failed" and "queryOrder" finds no order.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args) { }
        public virtual T Call<T>(string methodName, params object[] args) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)GameActivity.current;
            throw new ArgumentException("No static field " + fieldName + " on " + className);
        }
    }

    public class GameActivity : AndroidJavaObject
    {
        internal static readonly GameActivity current = new GameActivity();

        /// <summary>Whether a rewarded video is ready; the host's setting.</summary>
        public static bool videoReady = true;

        public override void Call(string methodName, params object[] args)
        {
            Debug.Log("[activity] " + methodName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
            switch (methodName)
            {
                case "ShowVideoAD":
                    if (videoReady) UnitySendMessage("EventListener", "VideoCallback", (string)args[0]);
                    else Debug.Log("[activity] no video ready");
                    break;
                case "pay":
                    UnitySendMessage("EventListener", "PaymentCallback", "Failed");
                    break;
                case "queryOrder":
                    Debug.Log("[activity] no paid order found");
                    break;
            }
        }

        public override T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (methodName == "GetVideoAdStatus" && typeof(T) == typeof(bool)) return (T)(object)videoReady;
            return default(T);
        }

        /// <summary>Unity's UnitySendMessage: on the next frame, the method on the named object.</summary>
        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.OnNextFrame(() =>
            {
                Debug.Log("[activity] UnitySendMessage(" + objectName + ", " + methodName + ", " + message + ")");
                GameObject.Find(objectName)?.SendMessage(methodName, message);
            });
        }
    }
}
