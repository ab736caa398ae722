using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace IxvoZo
{
    public static class Utils
    {
        /// <summary>
        /// Numbers in the data files use '.' as decimal separator, whatever the device's culture.
        /// </summary>
        public static IFormatProvider floatSeparator = CultureInfo.InvariantCulture;

        // Hosts the delayed calls when the caller passes no MonoBehaviour.
        private class CoroutineRunner : MonoBehaviour
        {
        }

        private static CoroutineRunner _runner;

        private static MonoBehaviour Host(MonoBehaviour host)
        {
            if (host != null)
            {
                return host;
            }
            if (_runner == null)
            {
                GameObject go = new GameObject("(singleton) IxvoZo.Utils");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<CoroutineRunner>();
            }
            return _runner;
        }

        /// <summary>
        /// Calls the action after the given number of frames, on the host (or a hidden runner kept
        /// across scenes). The call is lost if the host is destroyed first.
        /// </summary>
        public static void CallWaitFrameCoroutine(Action action, int frames = 1, MonoBehaviour host = null)
        {
            Host(host).StartCoroutine(_WaitFrames(action, frames));
        }

        /// <summary>
        /// Calls the action after the given number of seconds, like CallWaitFrameCoroutine.
        /// </summary>
        public static void CallDelayCoroutine(Action action, float seconds, MonoBehaviour host = null)
        {
            Host(host).StartCoroutine(_Delay(action, seconds));
        }

        private static IEnumerator _WaitFrames(Action action, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            action();
        }

        private static IEnumerator _Delay(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        /// <summary>
        /// Short money text: 950 gives "950", 12500 gives "12.5K", 1250000 gives "1.25M".
        /// </summary>
        public static string shortFormatCurrency(int amount)
        {
            if (Math.Abs(amount) >= 1000000)
            {
                return (amount / 1000000f).ToString("0.##", CultureInfo.InvariantCulture) + "M";
            }
            if (Math.Abs(amount) >= 1000)
            {
                return (amount / 1000f).ToString("0.##", CultureInfo.InvariantCulture) + "K";
            }
            return amount.ToString();
        }

        /// <summary>
        /// Seconds as a lap time, minutes:seconds.milliseconds: 83.456 gives "1:23.456".
        /// </summary>
        public static string formatTimeMillis(this float seconds)
        {
            int millis = Mathf.RoundToInt(seconds * 1000);
            return string.Format("{0}:{1:00}.{2:000}", millis / 60000, millis / 1000 % 60, millis % 1000);
        }

        /// <summary>
        /// A countdown in hours:minutes:seconds, rounded up: 3724.2 gives "01:02:05".
        /// </summary>
        public static string formatTimeSeconds(float seconds)
        {
            int total = Mathf.CeilToInt(seconds);
            return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
        }

        /// <summary>
        /// A countdown in minutes:seconds, rounded up: 124.2 gives "02:05".
        /// </summary>
        public static string FormatMinutesAndSeconds(float seconds)
        {
            int total = Mathf.CeilToInt(seconds);
            return string.Format("{0:00}:{1:00}", total / 60, total % 60);
        }

        /// <summary>
        /// Destroys every child of the transform at once, so childCount is 0 on return.
        /// </summary>
        public static void DestroyImmediateAllChildren(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Called when a modal, overlay or over-UI screen closes. No code here registers a native
        /// back-button operation (the back key reaches the screens through KeyListener), so there
        /// is none to remove.
        /// </summary>
        public static void CheckRemoveLastNativeBackButtonOp()
        {
        }

        public static void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
