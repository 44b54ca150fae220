/*
 * On shop scene start, clears any loading overlay and restarts music with a new random track.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
    // Use this for initialization
    void Start() {
        if(GameDataManager.inst.pf_Loading.activeSelf)
            LoadingManager.inst.LoadingOff();

        if(BgmManager.inst != null) {
            BgmManager.inst.OnBGM();
        }
    }
}
