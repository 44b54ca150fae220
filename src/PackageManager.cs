/*
 * Handles the package popup. Buy starts a GoogleIAB purchase and closes the popup, Close just
 * closes it, and the daily-check button records a next-day date in PlayerPrefs before closing.
 * Handlers are attached on enable and removed on disable.
 */
using UnityEngine;
using System;
using Prime31;

public class PackageManager : MonoBehaviour {
    public tk2dUIItem BuyButton;
    public tk2dUIItem CloseButton;
    public tk2dUIItem DailyCheckButton;

    void OnEnable ()
    {
        BuyButton.OnClick += BuyClicked;
        CloseButton.OnClick += PackagePopupClose;
        DailyCheckButton.OnClick += DailyCheckClose;
    }

    void OnDisable()
    {
        BuyButton.OnClick -= BuyClicked;
        CloseButton.OnClick -= PackagePopupClose;        
        DailyCheckButton.OnClick -= DailyCheckClose;        
    }

    void BuyClicked()
    {
        GoogleIAB.purchaseProduct("com.zenlalix.deletedad");
        PackagePopupClose();
    }
        
    void PackagePopupClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The saved value is a date with no time part, read and written with the device's culture date
    /// format; a missing key falls back to the default string.
    /// </summary>
    void DailyCheckClose()
    {        
        DateTime lastConnectDt = Convert.ToDateTime(PlayerPrefs.GetString("dailyPackage", "2018-01-01"));
        // The check uses UTC, so the day boundary is midnight UTC rather than local midnight.
        DateTime currentDt = DateTime.UtcNow;
        DateTime nextDaily = currentDt;
        nextDaily = nextDaily.AddDays(1);        

        // The stored date parses as midnight, so once UTC time passes it, tomorrow's date is
        // written. Before then, nothing is written and the popup simply closes.
        if (currentDt > lastConnectDt)
        {
            PlayerPrefs.SetString("dailyPackage", nextDaily.ToShortDateString());
        }
        PackagePopupClose();
    }
}
