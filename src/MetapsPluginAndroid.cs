using UnityEngine;
using System;

public class MetapsPluginAndroid : MonoBehaviour
{
    /// <summary>
    /// Snapshot of a Java offer object, read once through its getters. getRewardForUser fills
    /// RewardEndUser and getRewardForMedia fills RewardDeveloper.
    /// </summary>
    public class Offer
    {
        public readonly string AppId;
        public readonly string CampaignId;
        public readonly string PackageName;
        public readonly string Scenario;
        public readonly string AppName;
        public readonly int RewardEndUser;
        public readonly int RewardDeveloper;
        public readonly int OfferStatus;

        public Offer(AndroidJavaObject androidOffer)
        {
            AppId = androidOffer.Call<string>("getAppId");
            CampaignId = androidOffer.Call<string>("getCampaignId");
            PackageName = androidOffer.Call<string>("getPackageName");
            Scenario = androidOffer.Call<string>("getScenario");
            AppName = androidOffer.Call<string>("getAppName");
            RewardEndUser = androidOffer.Call<int>("getRewardForUser");
            RewardDeveloper = androidOffer.Call<int>("getRewardForMedia");
            OfferStatus = androidOffer.Call<int>("getStatus");
        }
    }

    public static event Action<int, Offer> retrievePoints;
    public static event Action<Offer> finalizeOfferOnError;

    private static AndroidJavaClass factory;

    /// <summary>
    /// Created lazily and only on Android. Elsewhere it stays null, which is why every call below
    /// checks the platform first.
    /// </summary>
    private static AndroidJavaClass Factory
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android && factory == null)
            {
                Debug.Log("Loading metaps unity wrapper");
                factory = new AndroidJavaClass("net.metaps.sdk.UnityWrapper");
            }
            return factory;
        }
    }

	/// <summary>
	/// The Java side sends callbacks to this object by name. Renaming the object or the public
	/// Receiver/FeaturedAppDialog methods stops delivery.
	/// </summary>
	void Awake()
	{
		//This will let the jar know, which object should receive the messages
		gameObject.name = GetType().ToString();
		SetCallbackHandler(gameObject.name);
		Debug.Log("Wrapper sends message to " + gameObject.name);

		//We don't want to destroy this object when a new level is loaded, since the newly loaded callback needs to be called
		DontDestroyOnLoad(this);
	}

	private static void SetCallbackHandler(string handlerName)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Factory.CallStatic("setHandlerName", handlerName);
		}
	}

	/// <summary>
	/// Resolve SDK mode 'production'.
	/// Use it for <code>Initialize</code> method.
	/// </summary>
	public static int SdkModeProduction()
	{
		// Returns -1 off Android; Initialize ignores it there because it is also a no-op.
		if (Application.platform == RuntimePlatform.Android)
		{
			return (Factory.CallStatic<int>("getSdkModeProductionValue"));
		}
		return -1;
	}

	/// <summary>
	/// Resolve SDK mode 'test'.
	/// Use it for <code>Initialize</code> method.
	/// </summary>
	public static int SdkModeTest()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return (Factory.CallStatic<int>("getSdkModeTestValue"));
		}
		return -1;
	}

	/// <summary>
	/// Initialize SDK to use offer wall and featured app.
	/// It allows you to use <code>LaunchOfferWall</code> and <code>PrepareFeaturedAppDialog</code>.
	/// </summary>
	/// <param name="clientId">Use your own client id.</param>
	/// <param name="applicationId">Use your own application id.</param>
	/// <param name="applicationKey">Use your own application key.</param>
	/// <param name="useReceiver">true if need to be run callback, false if not.</param>
	/// <param name="mode">'test' or 'production'. plz use <code>SdkModeTest</code>, <code>SdkModeProduction</code> </param>
	public static void Initialize(string clientId, string applicationId, string applicationKey, bool useReceiver, int mode)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Factory.CallStatic("initialize", clientId, applicationId, applicationKey, useReceiver, mode);
		}
	}

	/// <summary>
	/// Wait until SDK is initialized after <code>Initialize</code> method.
	/// </summary>
	/// <returns>
	/// True if SDK is initialized, false if not.
	/// </returns>
	public static bool IsInitializationFinished()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Returns false off Android, so callers that gate on it never proceed in the editor.
			return (Factory.CallStatic<bool>("isInitializationFinished"));
		}
		return false;
	}

	/// <summary>
	/// To use awarding points, use <code>Initialize</code> method with <code>useReceiver</code> boolean value be true.
	/// </summary>
	/// <param name="endUserId">have to be your user's pseudonym</param>
	/// <param name="scenario">have to allot</param>
	public static void LaunchOfferWall(string endUserId, string scenario)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Points are only delivered if Initialize was called with useReceiver true.
			Factory.CallStatic("launchOfferWall", endUserId, scenario);
		}
	}

	/// <summary>
	/// You can use this manually. But we strongly recommend to use <code>RunInstallReport</code>.
	/// </summary>
	/// <param name="clientId">refer to initialize</param>
	/// <param name="applicationId">refer to initialize</param>
	/// <param name="applicationKey">refer to initialize</param>
	/// <param name="mode">'test' or 'production'.</param>
	public static void SendAction(string clientId, string applicationId, string applicationKey, int mode)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Factory.CallStatic("sendAction", clientId, applicationId, applicationKey, mode);
		}
	}

	/// <summary>
	/// You can use this manually.
	/// </summary>
	public static void CheckInvitation()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Factory.CallStatic("checkInvitation");
		}
	}

	/// <summary>
	/// <h1><b>We recommend to run this after generate your application instance.</b></h1>
	/// To use awarding points, use <code>Initialize</code> method with <code>useReceiver</code> boolean value be true.
	/// </summary>
	public static void RunInstallReport()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Factory.CallStatic("runInstallReport");
		}
	}

	/// <summary>
	/// This should be called before <code>ShowFeaturedAppDialog</code>.
	/// </summary>
	/// <param name="endUserId">have to be your user's pseudonym</param>
	/// <param name="scenario">have to allot</param>
	public static void PrepareFeaturedAppDialog(string endUserId, string scenario)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Must run before ShowFeaturedAppDialog, or there is nothing to show.
			Factory.CallStatic("prepare", endUserId, scenario);
		}
	}
	
	public static event Action onStartWaiting;
	/// <summary>
	/// Shows the featured app dialog.
	/// </summary>
	/// <param name="useListener">To use this after <code>FeaturedAppDialog</code> be prepared, <code>true</code> is recommended.</param>
	public static void ShowFeaturedAppDialog(bool useListener)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Factory.CallStatic("show", useListener);
		}
	}

    public static event Action onShowDialog;
    public static event Action onNoFeaturedApplication;
    public static event Action onCancelDialog;
    public static event Action onDownloadApplication;
    public static event Action onShowDialogNotPossible;


    /// <summary>
    /// Invoked from Java with the offer as JSON. With no subscriber the payload is dropped without
    /// calling into Java. The points passed are the end-user reward.
    /// </summary>
    public void ReceiverRetrieve(string offerJsonString)
	{
        if (retrievePoints != null)
        {
            AndroidJavaObject javaOffer = Factory.CallStatic<AndroidJavaObject>("buildOfferFromJson", offerJsonString);
            Offer offer = new Offer(javaOffer);
            javaOffer.Dispose();
            retrievePoints(offer.RewardEndUser, offer);
        }
	}

    /// <summary>
    /// Builds the offer through the Java "finalizeOfferOnError" call, not buildOfferFromJson. This
    /// runs only when someone listens.
    /// </summary>
    public void ReceiverFinalizeOnError(string offerJsonString)
	{
        if (finalizeOfferOnError != null)
        {
            AndroidJavaObject javaOffer = Factory.CallStatic<AndroidJavaObject>("finalizeOfferOnError", offerJsonString);
            Offer offer = new Offer(javaOffer);
            javaOffer.Dispose();
            finalizeOfferOnError(offer);
        }
	}

    /// <summary>
    /// The featured-app callbacks below only forward to subscribers; each null check covers the
    /// case where no one is subscribed.
    /// </summary>
    public void FeaturedAppDialogOnStartWaiting()
    {
        if (onStartWaiting != null)
        { 
            onStartWaiting();
        }
    }
	
	public void FeaturedAppDialogOnShowDialog() 
	{
		if (onShowDialog != null) 
		{
			onShowDialog();
		}
	}
	
	public void FeaturedAppDialogOnNoFeaturedApplication() 
	{
		if (onNoFeaturedApplication != null) 
		{
			onNoFeaturedApplication();
		}
	}
	
	public void FeaturedAppDialogOnCancelDialog() 
	{
		if (onCancelDialog != null) 
		{
			onCancelDialog();
		}
	}
	
	public void FeaturedAppDialogOnDownloadApplication() 
	{
		if (onDownloadApplication != null)
		{
			onDownloadApplication();
		}
	}
	
	public void FeaturedAppDialogOnShowDialogNotPossible() 
	{
		if (onShowDialogNotPossible != null)
		{
			onShowDialogNotPossible();
		}
	}
}
