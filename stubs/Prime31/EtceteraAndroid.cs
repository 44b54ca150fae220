// Stand-in for the Prime31 Etcetera Android plug-in: EtceteraAndroidManager's alert-button event.
using System;

public static class EtceteraAndroidManager
{
    public static event Action<string> alertButtonClickedEvent;

    // Host side: the user taps the alert button with this label.
    public static void ClickAlertButton(string button)
    {
        if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
    }
}
