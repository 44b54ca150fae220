/*
 * Coin purchase popup in which all buy buttons share BuyCoin. BuyCoin shows the cash loading
 * overlay, starts a Google in-app billing purchase and hides the popup; the back button hides both
 * the overlay and the popup.
 */
using UnityEngine;

public class CoinShop : MonoBehaviour {
    public tk2dUIItem[] btn_Buy;
    public tk2dUIItem btn_Back;
    
    void OnEnable() {
        Debug.Log("Unity : BuyPopup On");
        for (int i = 0; i < btn_Buy.Length; i++)
            btn_Buy[i].OnClickUIItem += BuyCoin;
        btn_Back.OnClick += OffPopup;
    }

    void OnDisable() {
        for (int i = 0; i < btn_Buy.Length; i++)
            btn_Buy[i].OnClickUIItem -= BuyCoin;
        btn_Back.OnClick -= OffPopup;
    }

    void BuyCoin(tk2dUIItem source) {
        MonoSingleton<GameDataManager>.inst.OnCashLoading();
        // The product id is the clicked object's name plus an underscore, e.g. a button named
        // coin1 buys "coin1_".
        Prime31.GoogleIAB.purchaseProduct(source.name + "_");
        gameObject.SetActive(false);
    }
    void OffPopup() {
        MonoSingleton<GameDataManager>.inst.OffCashLoading();
        gameObject.SetActive(false);
    }

    void MetapsOfferWallOn() {
        MonoSingleton<MetapsManager>.inst.LunchOffWall();
    }
}
