/*
 * Quits the application when Escape (the Android back key in Unity) is pressed, or when a native
 * alert's clicked button label equals StringBag's "END" string. Create keeps the object alive
 * across scene loads.
 */
using UnityEngine;

public class AndroidQuitMessage : MonoSingleton<AndroidQuitMessage> {
    public void Create()
    {
        DontDestroyOnLoad(this);
    }

    void OnEnable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
    }

    void OnDisable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
    }
    void Update()
    {
        if (Input.GetKeyDown( KeyCode.Escape ) ) 
        {
			Application.Quit();
        }
    }

    void AlertButtonClicked( string button )
    {
        if (StringBag.GetString("END") == button)
        {
            Application.Quit();
        }
    }
}
