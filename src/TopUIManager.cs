/*
 * Single-instance top bar that shows coins and the wave, returns to the main scene on Back, and
 * opens the coin shop when popups find coins short. The coin text follows MoneyData through a
 * change handler that is attached only while enabled.
 */
using UnityEngine;

public class TopUIManager : MonoSingleton<TopUIManager>
{
    public tk2dTextMesh txt_Coin;

	public tk2dUIItem btn_CoinShop;

	public tk2dUIItem btn_Back;

	public GameObject go_ShopPop;

    public tk2dTextMesh txt_Stage;

    public GameObject go_PackageShop;

    private void OnEnable()
    {
        MoneyData.OnValueChangeDelegate += SetCoinText;

		btn_Back.OnClick += OnBack;

        txt_Coin.SetText(MoneyData.GetValue());

        //----------------------------------------------------
        if (MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption() != "50")
        {
            // Shows the next wave: stage "4" shows "WAVE\n5", and stage "50" shows "EndLess".
            txt_Stage.SetText("WAVE\n" + (MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption().Int() + 1));
        }
        else
        {
            txt_Stage.SetText("EndLess");
        }
        // The package shop is shown or hidden only when the PackagePopup pref is 0 and the stage
        // is at least 1. In that case it compares the current UTC time with the stored
        // dailyPackage date; otherwise the package shop keeps its current state.
        if (PlayerPrefs.GetInt("PackagePopup", 0) == 0 && MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption().Int() + 1 >= 2)
        {
            System.DateTime oldDate = System.Convert.ToDateTime(PlayerPrefs.GetString("dailyPackage", "2018-01-01"));
            System.DateTime newDate = System.DateTime.UtcNow;
            if (newDate > oldDate)
            {
                go_PackageShop.SetActive(true);
            }
            else
            {
                go_PackageShop.SetActive(false);
            }
        }
        //----------------------------------------------------
    }

    private void OnDisable()
    {
        MoneyData.OnValueChangeDelegate -= SetCoinText;

		// Unregister Back Button
		btn_Back.OnClick -= OnBack;
	}
	private void OnBack()
	{
		// Scene change to main
		Application.LoadLevel("_main");
	}

	// Setting coin text
	private void SetCoinText(string val)
	{
        txt_Coin.SetText(val);
	}
	// Setting popup view
	public void BuyCoin()
	{
		go_ShopPop.SetActive(true);
	}
}
