/*
 * A persistent singleton that sets up the app at launch and then loads the game's data tables one
 * after another. It raises the static LoadingComplete once the last table is done. It also holds
 * the current stage, in the encrypted string form the rest of the game compares against. It
 * handles reward and store events by updating money, lifting the purchase overlay and logging
 * purchases.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using Lion;
using Prime31;

public class GameDataManager : MonoSingleton<GameDataManager>
{
   //개발자가 설정하는 변수입니다
   public struct FrameData
   {
      public float moveSpeed;
      public float frameSpeed;
      public FrameData(float _moveSpeed, float _frameSpeed)
      {
         this.moveSpeed = _moveSpeed;
         this.frameSpeed = _frameSpeed;
      }
   }

   public static Action LoadingComplete;

   public string clearPrize;

   public GameObject pf_Loading;
   public GameObject go_CashLoading;
   public LogManager logManager;

   //실행시 기존 데이터 초기화
   public bool isDataRefresh;

   [HideInInspector]
   public bool isFirstLoad;

   public FrameData Fps;

   // 음수는 스테이지 선택 없음, 0 ~ 49까지만
   public int selectStage = -1;

   public IEnumerator Start()
   {
      // Keeps this object, and with it the loading coroutine, alive across scene loads.
      DontDestroyOnLoad(this.gameObject);

      this.Fps = new FrameData(1, 1);

      Application.targetFrameRate = 60;
      Application.runInBackground = true;

      Screen.sleepTimeout = ((int)SleepTimeout.NeverSleep);

      Input.multiTouchEnabled = true;

      // Wipes all saved prefs, including stage and weapon progress, before anything loads.
      if (this.isDataRefresh)
      {
         PlayerPrefs.DeleteAll();
      }

      System.GC.Collect();
      Resources.UnloadUnusedAssets();

      yield return StartCoroutine("LoadingStart");
   }

   void OnEnable()
   {
      // Subscribed here and removed in OnDisable, so a disabled manager stops receiving reward and
      // store events.
      EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
      MetapsManager.onRewardReceive += RewardReceived;
      GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
      GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
   }

   void RewardReceived(int _point)
   {
      Debug.Log("RewardReceived : " + _point);

      // The reward amount is passed to MoneyData as its decimal string.
      MoneyData.SetValue(_point.ToString());
   }

   void OnDisable()
   {
      EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
      MetapsManager.onRewardReceive -= RewardReceived;
      GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
      GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
   }

   private void alertButtonClickedEvent(string button)
   {
   }

   // The store's answer lifts the cash overlay; a paid purchase is logged, and the ad-free
   // package turns the package offers and interstitials off.
   private void purchaseSucceededEvent(GooglePurchase purchase)
   {
      OffCashLoading();

      if (purchase.productId == "com.zenlalix.deletedad")
         PlayerPrefs.SetInt("PackagePopup", 1);

      StartCoroutine(logManager.InAppLog(purchase.productId, purchase.orderId, purchase.signature, "google"));
   }

   private void purchaseFailedEvent(string error)
   {
      OffCashLoading();
   }

   private IEnumerator LoadingStart()
   {
      // GetKey runs first and is awaited, so both keys are in place before any table loads.
      yield return StartCoroutine("GetKey");

      bool isLoading = true;

      while (isLoading)
      {
         yield return null;

         // Each loop calls LoadData again every frame until its callback clears the flag, and only
         // then does the next table start. The order is character, skill, enemy, respawn, then
         // weapon.
         CharacterStats.LoadData(() =>
         {
            isLoading = false;
         });
      }

      isLoading = true;

      while (isLoading)
      {
         yield return null;

         SkillDataStats.LoadData(() =>
         {
            isLoading = false;
         });
      }

      isLoading = true;

      while (isLoading)
      {
         yield return null;

         EnemyStats.LoadData(() =>
         {
            isLoading = false;
         });
      }

      isLoading = true;

      while (isLoading)
      {
         yield return null;

         RespawnData.LoadData(() =>
         {
            isLoading = false;
         });
      }

      isLoading = true;

      while (isLoading)
      {
         yield return null;

         WeaponData.LoadData(() =>
         {
            isLoading = false;
         });
      }

      if (LoadingComplete != null)
      {
         LoadingComplete();
      }
   }

   private IEnumerator GetKey()
   {
      // The stringKey asset is Base64 text that decodes to comma-separated parts, all of which are
      // handed to StringEncoder.
      TextAsset temp = Resources.Load("Data/stringKey") as TextAsset;
      string[] tempString = Base64Decode(temp.text).Split(',');
      StringEncoder.SetKey(tempString);

      TextAsset temp2 = Resources.Load("Data/key") as TextAsset;
      Lion.EncyptUtil.PasswordKey = temp2.text.Descryption();

      // Both text assets are released once their contents have been read out.
      Resources.UnloadAsset(temp);
      Resources.UnloadAsset(temp2);

      yield break;
   }

   public string GetCurrentStage()
   {
      // A set selectStage overrides the saved stage and is returned in the same encrypted form.
      // With nothing saved, the default is an encrypted "0".
      if (selectStage != -1)
      {
         return selectStage.ToString().Encryption();
      }

      return PlayerPrefs.GetString("stage".Encryption(), "0".Encryption());
   }
   public void ClearCurrentStage()
   {
      // Advances the saved stage by one (12 becomes 13) and stops at 50. With selectStage set, the
      // saved value becomes selectStage plus one.
      if (this.GetCurrentStage().Descryption() != "50")
      {
         PlayerPrefs.SetString("stage".Encryption(), ((int.Parse(this.GetCurrentStage().Descryption()) + 1)).ToString().Encryption());
      }
   }
   public void OnCashLoading()
   {
      // Disables tk2d UI input while the purchase overlay shows; OffCashLoading, called from both
      // store callbacks, re-enables it.
      if (tk2dUIManager.Instance != null)
         tk2dUIManager.Instance.enabled = false;

      this.go_CashLoading.SetActive(true);
   }
   public void OffCashLoading()
   {
      this.go_CashLoading.SetActive(false);

      if (tk2dUIManager.Instance != null)
         tk2dUIManager.Instance.enabled = true;
   }

   void Update()
   {
   }

   /// <summary>
   /// Bytes are read as ASCII, so any byte above 127 becomes '?'. Input that is not valid Base64
   /// throws FormatException.
   /// </summary>
   public static string Base64Decode(string src)
   {
      System.Text.ASCIIEncoding encoding = new ASCIIEncoding();

      byte[] result = System.Convert.FromBase64String(src);

      return encoding.GetString(result);
   }
   public static string Base64Encode(string src)
   {
      System.Text.ASCIIEncoding encoding = new ASCIIEncoding();

      byte[] oBuf = encoding.GetBytes(src);
      return System.Convert.ToBase64String(oBuf);
   }
}
