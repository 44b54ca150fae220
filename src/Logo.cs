/*
 * Boot scene that replaces any GameDataManager with a fresh pf_Data instance and initialises ads.
 * After data loading it shows the opening on first run, or else loads main.
 */
using UnityEngine;

public class Logo : MonoBehaviour {
    public GameObject pf_Data;
       
    void OnEnable() {
        OpenningManager.onComplete += GoMain;
        if(GameDataManager.inst != null)
            DestroyImmediate(GameDataManager.inst.gameObject);
        Instantiate(pf_Data, pf_Data.transform.position, Quaternion.identity);
        GameDataManager.LoadingComplete += LogoAppear;
        ADUtils.UnityAdsManager.Initialize();
    }
    void OnDisable() {
        OpenningManager.onComplete -= GoMain;
        GameDataManager.LoadingComplete -= LogoAppear;
    }
    
    void GoMain() {
        Application.LoadLevel("_main");
    }
    void LogoAppear() {
        if(PlayerPrefs.GetInt("intro", 0) == 0)
            Application.LoadLevelAdditive("_openning");
        else
            Application.LoadLevel("_main");
    }
}
