/*
 * Shows a set of buttons for buying blood and a back button. Each blood button starts an in-app
 * purchase through GoogleIAB and closes the shop. The back button closes the shop without buying.
 * Click handlers are attached in OnEnable and removed in OnDisable, so reopening the shop never
 * stacks duplicate handlers.
 */
using UnityEngine;
using Prime31;

public class BloodShop : MonoBehaviour {

    public tk2dUIItem[] btn_Blood;
    public tk2dUIItem btn_Back;

    private void OnEnable()
    {
        for (int i = 0; i < btn_Blood.Length; i++)
        {
            btn_Blood[i].OnClickUIItem += BuyBlood;
        }

        btn_Back.OnClick += OffPopup;
    }

    private void OnDisable()
    {
        for (int i = 0; i < btn_Blood.Length; i++)
        {
            btn_Blood[i].OnClickUIItem -= BuyBlood;
        }

        btn_Back.OnClick -= OffPopup;
    }

    /// <summary>
    /// The product ID passed to GoogleIAB is the clicked button's GameObject name, so each button's
    /// name must match a store product ID.
    /// </summary>
    void BuyBlood(tk2dUIItem source)
    {
        // The cash loading indicator is shown before the purchase starts and is left running after
        // the shop hides itself.
        MonoSingleton<GameDataManager>.inst.OnCashLoading();
        Prime31.GoogleIAB.purchaseProduct(source.name);
        gameObject.SetActive(false);
    }

    void OffPopup()
    {
        // Hides the loading indicator that BuyBlood may have left on.
        MonoSingleton<GameDataManager>.inst.OffCashLoading();
        gameObject.SetActive(false);
    }
}
