/*
 * Tests purchases, ads, the offerwall and the Android helper plugins against a Host that fakes the
 * platform, the network, Java classes, the billing service and the quit request. A purchase button
 * sends a product id to GoogleIABManager. A purchase that isn't paid comes back through
 * purchaseFailedEvent, and the shops then close and grant nothing. Only a paid purchase changes
 * saved state or is posted to the log server. Boot starts GameDataManager, which shows and lifts
 * the cash-loading overlay around purchases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Prime31;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Product id bought by both package buttons. Only its paid purchase sets the "PackagePopup"
    /// pref.
    /// </summary>
    const string Package = "com.zenlalix.deletedad";

    static tk2dUIItem Item(string name, GameObject parent) => Make<tk2dUIItem>(name, parent);

    /// <summary>
    /// Builds a coin shop with one buy button for each product name, plus a back button.
    /// </summary>
    static CoinShop CoinShop(params string[] products)
    {
        CoinShop shop = Make<CoinShop>("CoinShop");
        shop.btn_Buy = Array.ConvertAll(products, p => Item(p, shop.gameObject));
        shop.btn_Back = Item("btn_Back", shop.gameObject);
        return shop;
    }

    [Fact]
    public void PurchasesAskTheStoreBehindTheOverlayAndOnlyAPaidPackageCounts()
    {
        List<string> asked = new List<string>();
        // Subscribed before boot, so it sees the store's answer before GameDataManager lifts the overlay.
        Action<string> seen = m => asked.Add(m + (GameDataManager.inst.go_CashLoading.activeSelf && !tk2dUIManager.Instance.enabled ? " behind overlay" : ""));
        GoogleIABManager.purchaseFailedEvent += seen;
        try
        {
            // Booting before the scene is built lets GameDataManager own the overlay the shops
            // use.
            GameDataManager data = Boot();
            CoinShop coins = null;
            BloodShop blood = null;
            PackageManager package = null;
            RevivePopup revive = null;
            Host.Build(() =>
            {
                coins = CoinShop("coin_1000");
                blood = Make<BloodShop>("BloodShop");
                blood.btn_Blood = new[] { Item("blood_5", blood.gameObject) };
                blood.btn_Back = Item("btn_Back", blood.gameObject);
                package = Make<PackageManager>("PackageShop");
                package.BuyButton = Item("btn_Buy", package.gameObject);
                package.CloseButton = Item("btn_Close", package.gameObject);
                package.DailyCheckButton = Item("btn_Daily", package.gameObject);
                revive = Make<RevivePopup>("RevivePopup");
                revive.txt_Count = Make<tk2dTextMesh>("txt_Count", revive.gameObject);
                revive.btn_OK = Item("btn_OK", revive.gameObject);
                revive.btn_NO = Item("btn_NO", revive.gameObject);
                revive.go_BuyBlood = blood.gameObject;
                revive.PackagePopup = Child("PackagePopup", revive.gameObject);
                revive.BuyPackage = Item("btn_BuyPackage", revive.PackagePopup);
                revive.ClosePackage = Item("btn_ClosePackage", revive.PackagePopup);
            });
            // While the pref is unset, the revive popup starts with its package offer showing.
            Assert.True(revive.PackagePopup.activeSelf);

            Assert.True(coins.btn_Buy[0].SimulateClick());
            Assert.True(blood.btn_Blood[0].SimulateClick());
            Assert.True(package.BuyButton.SimulateClick());
            Assert.True(revive.BuyPackage.SimulateClick());
            // The coin button asks for "coin_1000_", not its own button name. Coin and blood
            // purchases run behind the overlay, while package purchases don't.
            Assert.Equal(new[] { "unpaid: coin_1000_ behind overlay", "unpaid: blood_5 behind overlay", "unpaid: " + Package, "unpaid: " + Package }, asked);
            // Every shop and the package offer close after the failed answer, but the revive popup
            // itself stays open.
            Assert.False(coins.gameObject.activeSelf || blood.gameObject.activeSelf || package.gameObject.activeSelf || revive.PackagePopup.activeSelf);
            Assert.True(revive.gameObject.activeSelf);
            Assert.False(data.go_CashLoading.activeSelf);
            Assert.True(tk2dUIManager.Instance.enabled);
            Assert.Equal("0", MoneyData.GetValue());
            Assert.Equal("5", LifeData.GetValue());
            // No money, no lives and no package flag are granted for any unpaid answer.
            Assert.Equal(0, PlayerPrefs.GetInt("PackagePopup", 0));

            coins.gameObject.SetActive(true);
            Assert.True(coins.btn_Back.SimulateClick());
            Assert.False(coins.gameObject.activeSelf);

            // A paid package sets the pref. Reopening the revive popup then keeps its package
            // offer hidden.
            GoogleIABManager.SimulatePaidPurchase(Package);
            Assert.Equal(1, PlayerPrefs.GetInt("PackagePopup", 0));
            revive.gameObject.SetActive(false);
            revive.gameObject.SetActive(true);
            Assert.False(revive.PackagePopup.activeSelf);
        }
        finally { GoogleIABManager.purchaseFailedEvent -= seen; }
    }

    [Fact]
    public void BannerFollowsItsViewer()
    {
        // The banner reads its keys from this file, and the Android entry is the one it passes on.
        Directory.CreateDirectory(Path.Combine(folder, "Resources", "AdMob"));
        File.WriteAllText(Path.Combine(folder, "Resources", "AdMob", "Apikey.xml"),
            "<keys><IPHONE>i1</IPHONE><IPAD>p1</IPAD><ANDROID>a1</ANDROID></keys>");
        AdmobViewer banner = null;
        Host.Build(() =>
        {
            banner = Make<AdmobViewer>("Banner");
            banner.position = AdMobPosition.BottomCenter;
        });
        Assert.True(AdMobBanner.isShown);
        Assert.Equal((int)AdMobPosition.BottomCenter, AdMobBanner.position);
        Assert.Equal("a1", AdMobBanner.apiKey);
        // Disabling the viewer hides the banner.
        banner.gameObject.SetActive(false);
        Assert.False(AdMobBanner.isShown);
    }

    [Fact]
    public void AdsWaitForTheNetwork()
    {
        Host.Reachability = NetworkReachability.NotReachable;
        AdmobManager ads = null;
        Host.Build(() => ads = Make<AdmobManager>("AdmobManager"));
        // With no network, the interstitial neither loads nor turns ads on within a second.
        ads.AdmobInterstitial();
        Host.Run(1);
        Assert.False(ads.isLoad());
        Assert.DoesNotContain("AdmobOn CALL", Host.Logs);

        Host.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // Once the network is back, the manager connects and loads within seven seconds without a
        // new request.
        Host.Run(7);
        Assert.True(ads.isConnectCheck);
        Assert.True(ads.isLoad());
    }

    /// <summary>
    /// Flattens the root's child elements to "name=text" pairs joined by commas, in file order.
    /// </summary>
    static string Keys(string file)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        List<string> keys = new List<string>();
        foreach (XmlNode n in doc.DocumentElement.ChildNodes) keys.Add(n.Name + "=" + n.InnerText);
        return string.Join(",", keys);
    }

    [Fact]
    public void AdMobKeysFileIsMadeOnceAndKeepsSavedKeys()
    {
        string file = Path.Combine(folder, "Resources", "AdMob", "Apikey.xml");
        // The first call creates the file with three empty keys. A later call keeps keys already
        // saved.
        AdMobXml.ExistFile();
        Assert.Equal("IPHONE=,IPAD=,ANDROID=", Keys(file));
        AdMobXml.SaveXmlFile("i1", "p1", "a1");
        AdMobXml.ExistFile();
        Assert.Equal("IPHONE=i1,IPAD=p1,ANDROID=a1", Keys(file));
    }

    [Fact]
    public void OfferwallOnAndroidOpensFromTheCoinShopAndPaysPoints()
    {
        Host.Platform = RuntimePlatform.Android;
        List<string> calls = new List<string>();
        bool ready = false;
        // Fake Java wrapper: it records each call with its arguments, and "initialize" flips
        // ready, so a click before Initialize only asks whether setup has finished.
        Host.RegisterJava("net.metaps.sdk.UnityWrapper", (m, a) =>
        {
            calls.Add((m + " " + string.Join(",", a)).Trim());
            if (m == "initialize") ready = true;
            return m switch
            {
                "isInitializationFinished" => ready,
                "getSdkModeProductionValue" => 1,
                "buildOfferFromJson" => new AndroidJavaObject("net.metaps.sdk.Offer"),
                _ => null
            };
        });
        // Any offer reports a reward of 300 and answers 7 to every other query.
        Host.RegisterJava("net.metaps.sdk.Offer", (m, a) => m == "getRewardForUser" ? 300 : 7);
        Boot();
        MetapsPluginAndroid plugin = null;
        MetapsManager metaps = null;
        tk2dUIItem wall = null;
        Host.Build(() =>
        {
            plugin = Make<MetapsPluginAndroid>("Metaps");
            metaps = Make<MetapsManager>("MetapsManager");
            CoinShop shop = CoinShop();
            wall = Item("btn_Offerwall", shop.gameObject);
            wall.sendMessageTarget = shop.gameObject;
            wall.SendMessageOnClickMethodName = "MetapsOfferWallOn";
        });
        // The plugin renames its object to the handler name it gives the Java side, so callbacks
        // can find it.
        Assert.Equal("MetapsPluginAndroid", plugin.name);
        wall.SimulateClick();
        metaps.Initialize("client", "app", "key");
        wall.SimulateClick();
        plugin.gameObject.SendMessage("ReceiverRetrieve", "{\"offer\":1}");
        Host.ApplicationPause(false);
        // The first click stops after the readiness check. The second launches the wall with the
        // device id. The offer callback credits 300, and resuming sends an install report.
        Assert.Equal(new[] { "setHandlerName MetapsPluginAndroid", "isInitializationFinished", "getSdkModeProductionValue",
            "initialize client,app,key,True,1", "isInitializationFinished", "launchOfferWall " + SystemInfo.deviceUniqueIdentifier + ",123456",
            "buildOfferFromJson {\"offer\":1}", "isInitializationFinished", "runInstallReport" }, calls);
        Assert.Equal("300", MoneyData.GetValue());
    }

    [Fact]
    public void OfferwallOffAndroidDoesNothing()
    {
        List<string> calls = new List<string>();
        // On the default platform no wrapper call may happen, so any call would show up in calls.
        Host.RegisterJava("net.metaps.sdk.UnityWrapper", (m, a) => { calls.Add(m); return true; });
        MetapsManager metaps = null;
        Host.Build(() =>
        {
            Make<MetapsPluginAndroid>("Metaps");
            metaps = Make<MetapsManager>("MetapsManager");
        });
        metaps.Initialize("client", "app", "key");
        Assert.False(metaps.LunchOffWall());
        Host.ApplicationPause(false);
        Assert.Equal(-1, MetapsPluginAndroid.SdkModeProduction());
        Assert.Empty(calls);
    }

    [Fact]
    public void AndroidHelpersCheckAndJumpToAppsAndQuitOnBackOrEnd()
    {
        Host.Platform = RuntimePlatform.Android;
        List<string> calls = new List<string>();
        // Both helpers get the same fake instance, which answers true only for "com.game.a".
        Host.RegisterJava("com.appchecker.AppCheckActivity", (m, a) => m == "instance" ? new AndroidJavaObject("com.app") : null);
        Host.RegisterJava("com.appjump.AppJumpActivity", (m, a) => m == "instance" ? new AndroidJavaObject("com.app") : null);
        Host.RegisterJava("com.app", (m, a) => { calls.Add(m + " " + a[0]); return "com.game.a".Equals(a[0]); });
        Assert.True(AppChecker.isPlayApplication("com.game.a"));
        Assert.False(AppChecker.isPlayApplication("com.game.b"));
        Assert.True(AppJumpManager.isInstalledApplication("com.game.a"));
        AppJumpManager.anotherAppJump("com.game.a");
        AppJumpManager.goDownloadLink("com.game.b");
        Assert.Equal(new[] { "isPlayApplication com.game.a", "isPlayApplication com.game.b", "isInstalledApplication com.game.a",
            "anotherAppJump com.game.a", "goDownloadLink com.game.b" }, calls);

        Host.Platform = RuntimePlatform.LinuxPlayer;
        calls.Clear();
        // Off Android every check is false and no Java call is made.
        Assert.False(AppChecker.isPlayApplication("com.game.a") || AppJumpManager.isInstalledApplication("com.game.a"));
        AppJumpManager.anotherAppJump("com.game.a");
        AppJumpManager.goDownloadLink("com.game.a");
        Assert.Empty(calls);

        // The quit message object makes Escape request a quit.
        Host.Build(() => Make<AndroidQuitMessage>("Quit").Create());
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.QuitRequested);

        Host.QuitRequested = false;
        // Cancel never quits. Under Korean, only the Korean label quits, and the English "Quit"
        // does not.
        EtceteraAndroidManager.ClickAlertButton("Cancel");
        Host.Language = SystemLanguage.Korean;
        EtceteraAndroidManager.ClickAlertButton("Quit");
        Assert.False(Host.QuitRequested);
        EtceteraAndroidManager.ClickAlertButton("종료");
        Assert.True(Host.QuitRequested);
        Host.Language = SystemLanguage.English;
        Assert.Equal("Quit", StringBag.GetString("END"));
        // An unknown key gives an empty string.
        Assert.Equal("", StringBag.GetString("NONE"));
    }

    [Fact]
    public void PaidPurchaseIsLoggedWithItsHash()
    {
        using GameServer server = GameServer.Start(FreePort(), "k1");
        GameDataManager data = Boot();
        data.logManager.PostUrl = server.Url;
        data.logManager.Key = "k1";
        // Shows the overlay. The paid purchase's answer lifts it.
        data.OnCashLoading();
        GooglePurchase paid = GoogleIABManager.SimulatePaidPurchase("coin_1000_");
        Assert.False(data.go_CashLoading.activeSelf);
        Assert.True(Host.RunUntil(() => Host.Logs.Contains("Log Complete"), 5));
        // The logged order is the paid purchase's id. A coin purchase leaves the package pref
        // unset.
        Assert.Equal(new[] { paid.orderId }, server.Orders);
        Assert.Equal(0, PlayerPrefs.GetInt("PackagePopup", 0));

        // With a mismatched key the log fails and the server records no new order.
        data.logManager.Key = "k2";
        GoogleIABManager.SimulatePaidPurchase("coin_1000_");
        Assert.True(Host.RunUntil(() => Host.Logs.Contains("Log Fail"), 5));
        Assert.Single(server.Orders);
    }
}

public class StoreStageTests : GameScene
{
    [Fact]
    public void InterstitialFromTheThirdStageUnlessThePackageIsOwned()
    {
        // Index 1 is the second stage and shows no interstitial. Index 2, the third, requests one
        // as it loads.
        Load(1);
        Host.Run(0.3f);
        Assert.DoesNotContain("AdmobInterstitial CALL", Host.Logs);
        Load(2);
        Assert.Contains("AdmobInterstitial CALL", Host.Logs);
        Host.Step();
        // The ad closes within a quarter second, without turning banner ads on, and the manager
        // has one loaded again.
        Assert.DoesNotContain("AdmobOn CALL", Host.Logs);
        Host.Run(0.25f);
        Assert.Contains("Interstitial_OnAdCLosed", Host.Logs);
        Assert.True(AdmobManager.inst.isLoad());

        Host.Logs.Clear();
        // Owning the package stops the interstitial even on the third stage.
        PlayerPrefs.SetInt("PackagePopup", 1);
        Load(2);
        Host.Run(0.3f);
        Assert.DoesNotContain("AdmobInterstitial CALL", Host.Logs);
    }
}
