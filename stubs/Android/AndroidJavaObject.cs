// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject) and the
// phone behind it. "com.unity3d.player.UnityPlayer".currentActivity stands in for the game's
// activity: ShowAds plays a rewarded video of the ad network, which answers on the next frame
// through UnitySendMessage("AndroidManager", "AdsCallBack", answer), "Success" (watched) unless a
// test set another answer; SendEvent (analytics) and Vibrate (the device) are written to the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private static readonly List<string> answers = new List<string>();
        private static readonly Queue<string> nextAnswers = new Queue<string>();
        private readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        /// <summary>Test: the ad network's answer to the next ShowAds ("LoadFail", "Fail", ...).</summary>
        public static void SetNextAdAnswer(string answer) { nextAnswers.Enqueue(answer); }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "ShowAds":
                    if (answers.Count == 0) PlayerLoop.frameStarted += Answer;
                    answers.Add(nextAnswers.Count > 0 ? nextAnswers.Dequeue() : "Success");
                    Debug.Log("[ads] ShowAds " + args[0]);
                    break;
                case "SendEvent":
                    Debug.Log("[analytics] " + string.Join(" ", args));
                    break;
                case "Vibrate":
                    Debug.Log("[device] Vibrate " + args[0]);
                    break;
                default:
                    throw new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + methodName);
            }
        }

        /// <summary>UnitySendMessage: the answer reaches the active GameObject of that name.</summary>
        private static void Answer()
        {
            PlayerLoop.frameStarted -= Answer;
            foreach (string answer in answers.ToArray())
                GameObject.Find("AndroidManager")?.SendMessage("AdsCallBack", answer);
            answers.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject) && fieldName == "currentActivity")
                return (FieldType)(object)new AndroidJavaObject("UnityPlayerActivity");
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + fieldName);
        }
    }
}
