/*
 * Wraps the Android offer-wall plugin in a singleton. Initialize stores the credentials, attaches
 * the current thread to the JVM on Android, and starts the SDK in production mode with the
 * callback receiver enabled. LunchOffWall and RunInstallReport reach the plugin only after it
 * reports that initialization has finished. While the component is enabled, it subscribes to the
 * plugin's static events: awarded points are re-raised as onRewardReceive, and error offers are
 * only logged. Each return from pause runs the install report again.
 */
using UnityEngine;
using System;

public class MetapsManager : MonoSingleton<MetapsManager>
{
	/// <summary>
	/// Carries only the end-user reward of each retrieved offer; the offer details are not passed
	/// on.
	/// </summary>
	public static event Action<int> onRewardReceive;
	
	string clientId = string.Empty;
	string applicationId = string.Empty; 
	string applicationKey = string.Empty;
	
	public void Initialize( string _clientId ,
	                        string _applicationId ,
	                        string _applicationKey
	                        )
	{
		clientId = _clientId;
		applicationId = _applicationId;
		applicationKey = _applicationKey;

		if(Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread();
		}

		MetapsPluginAndroid.Initialize( clientId , applicationId , applicationKey , true , MetapsPluginAndroid.SdkModeProduction() );
	}
	
	/// <summary>
	/// Returns false and launches nothing until the SDK has finished initializing, so callers can
	/// try again later.
	/// </summary>
	public bool LunchOffWall() 
	{
		if(MetapsPluginAndroid.IsInitializationFinished() == false) {
			return false;	
		}
		
		// The end user is this device, so each player's rewards are their own.
		MetapsPluginAndroid.LaunchOfferWall( SystemInfo.deviceUniqueIdentifier , "123456" );
		return true;
	}
	
	public void RunInstallReport () 
	{
		if(MetapsPluginAndroid.IsInitializationFinished()) {
			MetapsPluginAndroid.RunInstallReport();
		}
	}
	
	private void OnEnable() 
	{
		MetapsPluginAndroid.retrievePoints += MetapsRetrivePoints;
		MetapsPluginAndroid.finalizeOfferOnError += MetapsFinalizeOfferOnError;
	}
	
	/// <summary>
	/// Unsubscribing matters because the plugin events are static and would otherwise keep calling
	/// a disabled manager.
	/// </summary>
	private void OnDisable()
	{
		MetapsPluginAndroid.retrievePoints -= MetapsRetrivePoints;
		MetapsPluginAndroid.finalizeOfferOnError -= MetapsFinalizeOfferOnError;
	}

    private void MetapsRetrivePoints(int _points, MetapsPluginAndroid.Offer _offer)
	{
        if(onRewardReceive != null)
        {
            onRewardReceive(_points);
        }
    }
	
	private void MetapsFinalizeOfferOnError(MetapsPluginAndroid.Offer _offer) {
		Debug.Log("finalizeofferonError");
		Debug.Log("scenario : " + _offer.Scenario);
		Debug.Log("RewardDeveloper : " + _offer.RewardDeveloper);
		Debug.Log("RewardEndUser : " + _offer.RewardEndUser);
		Debug.Log("PackageName : " + _offer.PackageName);
		Debug.Log("OfferStatus : " + _offer.OfferStatus);
		Debug.Log("CampaignId : " + _offer.CampaignId);
	}
	
	
	void OnApplicationPause(bool isOut) 
	{
		if(isOut == false) {
			RunInstallReport();
		}
	}
}
