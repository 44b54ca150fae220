/*
 * Shows an AdMob ad at the chosen position only while this component is enabled.
 */
using UnityEngine;

public class AdmobViewer : MonoBehaviour
{
    public AdMobPosition position;

    void OnEnable()
    {
        AdMobPluginManager.CreateAdmob(position);
    }
    
    void OnDisable()
    {
        AdMobPluginManager.DestroyAdmob();
    }
}
