using UnityEngine;

/// <summary>
/// The native functions the screenplay uses (achievements, alerts, the shop), going through the platform manager of the NativeManager.
/// </summary>
public static class NativeFunctionsManager
{
    /// <summary> Reports the progress (percent) of an achievement. No platform manager has achievements, so it is only logged. </summary>
    public static void SetAchievement(string achievement, int percent)
    {
        Debug.Log("Achievement " + achievement + ": " + percent + "%");
    }

    /// <summary> Shows a native alert with buttons; the receiver gets the index of the chosen button. </summary>
    public static bool ShowAlert(string title, string message, alertReplyReceiver receiver, string[] buttonTitles)
    {
        if (NativeManager.platformNativeManager == null)
        {
            Debug.Log("Kein Alert: " + title + " - " + message);
            return false;
        }
        return NativeManager.platformNativeManager.ShowAnAlert(title, message, buttonTitles, receiver);
    }

    /// <summary> Opens the page of the app in the shop. </summary>
    public static void OpenShopShowApp(string appId)
    {
        Application.OpenURL("itms-apps://itunes.apple.com/app/id" + appId);
    }
}
