// Stand-in for Prime31 Etcetera (native Android dialogs and web view): alerts print and wait for the host's answer.
using System;
using UnityEngine;

namespace Prime31
{
    // real Prime31: EtceteraAndroidManager : AbstractManager : MonoBehaviour
    public class EtceteraAndroidManager : MonoBehaviour
    {
        public static event Action<string> alertButtonClickedEvent;

        internal static void RaiseAlertButtonClicked(string button)
        {
            if (alertButtonClickedEvent != null)
                alertButtonClickedEvent(button);
        }
    }

    public class EtceteraAndroid
    {
        static string[] openAlertButtons;

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            Console.WriteLine("[Alert] " + title + " | " + message + " [" + positiveButton + "] [" + negativeButton + "]");
            openAlertButtons = new[] { positiveButton, negativeButton };
        }

        public static void showWebView(string url)
        {
            Console.WriteLine("[WebView] " + url);
        }

        // host: the user presses a button of the open alert; false when no open alert has that button
        public static bool AnswerAlert(string button)
        {
            if (openAlertButtons == null || Array.IndexOf(openAlertButtons, button) < 0)
                return false;
            openAlertButtons = null;
            EtceteraAndroidManager.RaiseAlertButtonClicked(button);
            return true;
        }
    }
}
