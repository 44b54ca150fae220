/*
 * Keeps one AdMob interstitial loaded, shows it on request, and survives scene loads. Awake starts
 * a coroutine that checks the network every 7 seconds until it is reachable, then initializes the
 * SDK and loads the first ad through ResetAD. Each close destroys the shown ad and loads a fresh
 * one. AdmobOn reloads instead of showing when nothing is loaded yet.
 */
using UnityEngine;
using System.Collections;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;

public class AdmobManager : MonoSingleton<AdmobManager> 
{
	public enum ADMOB_TYPE
	{
		NOAD,
		BIGWHEEL,
		CITY_LOBBY,
		PROFIT,
		STAFFUP,
		ALL
	}

	protected InterstitialAd interstitial;
	protected string InterstitialID="ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	public bool isConnectCheck =false;
	

	void Awake()
	{
		DontDestroyOnLoad(this);
		StartCoroutine("ADMOB_ConnectSetting");
	}

	IEnumerator ADMOB_ConnectSetting()
	{
		while (isConnectCheck == false) 
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				MobileAds.Initialize("ca-app-pub-XXXXXXXXXXXXXXXX");
				ResetAD();
				isConnectCheck = true;
				break;
			}
			else
				yield return new WaitForSeconds(7f);
		}
	}
	#region	ADFunction

	/// <summary>
	/// Creates a new InterstitialAd on each call and subscribes the close handler on it, so every
	/// fresh ad reloads itself after being closed.
	/// </summary>
	public void ResetAD()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			Debug.Log("ResetAD CALL");
			interstitial = new InterstitialAd (InterstitialID);
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
			interstitial.OnAdClosed += Interstitial_OnAdClosed;
		}
	}

	void AdmobOn()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			
			Debug.Log("AdmobOn CALL");
			if(interstitial != null && interstitial.IsLoaded())
			{
				interstitial.Show ();
			}
			else
			{
				ResetAD();
			}
		}
		
	}



	public void AdmobInterstitial()
	{
		Debug.Log("AdmobInterstitial CALL");
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			// The random value from 100 to 200 is divided by 1000 below, so the ad appears 0.1 to
			// 0.2 seconds later.
			float delayTime = UnityEngine.Random.Range(100f, 200f);
			Invoke("AdmobOn", delayTime/1000);
			
		}
		else
			return;
	}

	public bool isLoad()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			if(interstitial == null)
				ResetAD();
			return interstitial.IsLoaded();
		}
		return false;

	}
	#endregion
	private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
	{
		
		Debug.Log("Interstitial_OnAdCLosed");
		interstitial.Destroy();
		ResetAD();
	}
}
