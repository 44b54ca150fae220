/*
 * One shop slot for a gun or sword, whose saved upgrade level is stored in prefs under its
 * encrypted type name. An encrypted "-1" means not owned, and 0 to 4 is the owned level.
 * SetViewSetting reads that level, loads matching weapon data and shows one go_Target panel or the
 * lock text. The buy and upgrade popups call back into Baught and Upgraded, which write the new
 * level and refresh the view. Awake must find the buttons before OnEnable subscribes to them.
 */
using UnityEngine;

public class WeaponState : MonoBehaviour
{
   public enum WeaponType
   {
      GUN,
      SWORD
   }

   //상점에서 속성에 따라 여러 Go_Parent 중에서 하나만 Active됨.
   //모든 아이유템속성에서 Enable 및 Disable
   public GameObject[] go_Target;

   public tk2dTextMesh txt_WaveLock;

   public string itemName;

   public string itemTypeName;

   public WeaponType type;

   public tk2dTextMesh txt_ItemName;
   public tk2dTextMesh txt_Attack;
   public tk2dTextMesh txt_Price;

   public Collider EquipButtonCollider;

   [HideInInspector]
   public string needClearLevel;

   private tk2dUIItem btn_Upgrade;
   private tk2dUIItem btn_Buy;

   private WeaponDataArr data;
   private WeaponDataArr Nextdata;

   private int _index;

   public int Index
   {
      set
      {
         CheckValue(value);
      }
      get
      {
         return this._index;
      }
   }

   /// <summary>
   /// Hides every panel, then shows panel val together with the price, or for -1 shows only the
   /// lock text.
   /// </summary>
   void CheckValue(int val)
   {
      for (int i = 0; i < this.go_Target.Length; i++)
      {
         this.go_Target[i].SetActive(false);
      }

      if (val != -1)
      {
         this.txt_WaveLock.gameObject.SetActive(false);
         this.txt_Price.gameObject.SetActive(true);

         go_Target[val].SetActive(true);
      }
      else
      {
         this.txt_WaveLock.gameObject.SetActive(true);
         this.txt_Price.gameObject.SetActive(false);
      }
      _index = val;
   }

   void Init()
   {
      // Only the two starter weapons are given level 0 and equipped automatically, and only while
      // nothing is saved for them yet.
      if (itemTypeName == "gun01" || itemTypeName == "sw01")
      {
         if (PlayerPrefs.GetString(this.itemTypeName.Encryption(), "-1".Encryption()) == "-1".Encryption())
         {
            PlayerPrefs.SetString(this.itemTypeName.Encryption(), "0".Encryption());

            if (this.type == WeaponType.GUN)
            {
               CharacterItem.SetGunEquip(this.itemTypeName.Encryption());
            }
            else
            {
               CharacterItem.SetSwordEquip(this.itemTypeName.Encryption());
            }
         }
      }
   }

   void Awake()
   {
      if (!WeaponData.isLoad)
      {
         WeaponData.LoadData(null);
      }

      this.txt_ItemName.SetText(this.itemName);

      if (btn_Buy == null)
      {
         // Index 0 holds the buy button and index 1 the upgrade button; each is looked up once and
         // kept for OnEnable to subscribe.
         this.btn_Buy = this.go_Target[0].GetComponent<tk2dUIItem>();
      }
      if (btn_Upgrade == null)
      {
         this.btn_Upgrade = this.go_Target[1].GetComponent<tk2dUIItem>();
      }

      Init();
      SetViewSetting();
   }

   void OnEnable()
   {
      btn_Buy.OnClick += BuyClicked;
      btn_Upgrade.OnClick += UpgradeClicked;
   }

   void OnDisable()
   {
      btn_Buy.OnClick -= BuyClicked;
      btn_Upgrade.OnClick -= UpgradeClicked;
   }

   void BuyClicked()
   {
      MonoSingleton<PopupBuy>.inst.OnPopup(data, itemName, () =>
      {
         Baught();
      });
   }

   void UpgradeClicked()
   {
      MonoSingleton<PopupUpgrade>.inst.OnPopup(data, Nextdata, itemName, () =>
      {
         Upgraded();
      });
   }

   void Upgraded()
   {
      // Reads the saved level, adds one and saves it, so 2 becomes 3.
      PlayerPrefs.SetString(this.itemTypeName.Encryption(), (int.Parse((PlayerPrefs.GetString(this.itemTypeName.Encryption(), "-1".Encryption())).Descryption()) + 1).ToString().Encryption());

      SetViewSetting();
   }

   void Baught()
   {
      // A new purchase starts at level 0 and is equipped at once, and the manager's toggles are
      // resynced to show it.
      PlayerPrefs.SetString(this.itemTypeName.Encryption(), "0".Encryption());

      if (this.type == WeaponType.GUN)
      {
         CharacterItem.SetGunEquip(this.itemTypeName.Encryption());
      }
      else
      {
         CharacterItem.SetSwordEquip(this.itemTypeName.Encryption());
      }
      MonoSingleton<WeaponItemManager>.inst.RefreshCheck();

      SetViewSetting();
   }

   void SetViewSetting()
   {
      // Not owned: shows the level-0 price. The buy panel appears only once the current stage
      // reaches needClearLevel; stage 10 against 16 shows the lock text instead. The equip button
      // stays off.
      if (PlayerPrefs.GetString(this.itemTypeName.Encryption(), "-1".Encryption()) == "-1".Encryption())
      {
         data = WeaponData.GetWeaponData(this.itemTypeName.Encryption(), 0);

         if (int.Parse(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption()) >= int.Parse(this.needClearLevel))
         {
            this.Index = 0;
         }
         else
         {
            this.Index = -1;
         }

         this.EquipButtonCollider.enabled = false;

         this.txt_Attack.SetText("");
         this.txt_Price.SetText(data.price.Descryption());
      }
      else if (PlayerPrefs.GetString(this.itemTypeName.Encryption(), "-1".Encryption()) == "4".Encryption())
      {
         // Level 4 is the top: panel 2 shows, no next-level data is loaded, and damage replaces
         // the price.
         data = WeaponData.GetWeaponData(this.itemTypeName.Encryption(), 4);
         this.Index = 2;
         this.EquipButtonCollider.enabled = true;

         this.txt_Price.SetText("");
         this.txt_Attack.SetText(data.damage.Descryption());
      }
      else
      {
         // Owned below level 4: shows the current damage and the next level's price. Level 2 shows
         // level 2 damage and the level 3 price, and UpgradeClicked passes both data sets to the
         // popup.
         data = WeaponData.GetWeaponData(this.itemTypeName.Encryption(), int.Parse(PlayerPrefs.GetString(this.itemTypeName.Encryption(), "-1".Encryption()).Descryption()));
         Nextdata = WeaponData.GetWeaponData(this.itemTypeName.Encryption(), (int.Parse(PlayerPrefs.GetString(this.itemTypeName.Encryption(), "-1".Encryption()).Descryption()) + 1));

         this.Index = 1;
         this.EquipButtonCollider.enabled = true;

         this.txt_Attack.SetText(data.damage.Descryption());
         this.txt_Price.SetText(Nextdata.price.Descryption());
      }
   }
}
