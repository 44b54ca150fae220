/*
 * Drives the weapon shop list. When shown, it labels each gun and sword slot with its unlock level
 * and marks the equipped ones in two toggle groups. Choosing a toggle plays that weapon's
 * animation and saves it as equipped.
 */
using UnityEngine;

public class WeaponItemManager : MonoSingleton<WeaponItemManager>
{
   public tk2dUIScrollableArea scr_List;

   public tk2dSpriteAnimator[] animWeapon;

   public tk2dUIToggleButtonGroup tgl_GunEquipCheck;
   public tk2dUIToggleButtonGroup tgl_SwordEquipCheck;

   public WeaponState[] weapon_Gun;
   public WeaponState[] weapon_Sword;

   /// <summary>
   /// Slot i unlocks at this stage index. Both weapon arrays are indexed with the same i, so
   /// neither may have more than five entries, and swords need at least as many as guns.
   /// </summary>
   public string[] weaponClearLevel = new string[5] { "0", "8", "16", "24", "32" };

   public void RefreshCheck()
   {
      // If several items report being equipped, the last one wins the selection.
      for (int i = 0; i < this.weapon_Gun.Length; i++)
      {
         if (CharacterItem.CheckGunEquip(this.weapon_Gun[i].itemTypeName.Encryption()))
         {
            this.tgl_GunEquipCheck.SelectedIndex = i;
         }
      }

      for (int i = 0; i < this.weapon_Sword.Length; i++)
      {
         if (CharacterItem.CheckSwordEquip(this.weapon_Sword[i].itemTypeName.Encryption()))
         {
            this.tgl_SwordEquipCheck.SelectedIndex = i;
         }
      }
   }

   void OnEnable()
   {
      this.scr_List.Value = 0;

      this.tgl_GunEquipCheck.OnChange += GunEquipItemChanged;
      this.tgl_SwordEquipCheck.OnChange += SwordEquipItemChanged;

      for (int i = 0; i < this.weapon_Gun.Length; i++)
      {
         this.weapon_Gun[i].txt_WaveLock.SetText("Need Clear\n" + this.weaponClearLevel[i] + " Level");
         this.weapon_Gun[i].needClearLevel = this.weaponClearLevel[i];
         this.weapon_Sword[i].txt_WaveLock.SetText("Need Clear\n" + this.weaponClearLevel[i] + " Level");
         this.weapon_Sword[i].needClearLevel = this.weaponClearLevel[i];
      }

      this.RefreshCheck();
   }

   void OnDisable()
   {
      this.tgl_GunEquipCheck.OnChange -= GunEquipItemChanged;
      this.tgl_SwordEquipCheck.OnChange -= SwordEquipItemChanged;
   }

   private void GunEquipItemChanged(tk2dUIToggleButtonGroup source)
   {
      // The item type name doubles as the animation clip name.
      this.animWeapon[0].Play(this.weapon_Gun[source.SelectedIndex].itemTypeName);

      CharacterItem.SetGunEquip(this.weapon_Gun[source.SelectedIndex].itemTypeName.Encryption());
   }
   private void SwordEquipItemChanged(tk2dUIToggleButtonGroup source)
   {
      this.animWeapon[1].Play(this.weapon_Sword[source.SelectedIndex].itemTypeName);

      CharacterItem.SetSwordEquip(this.weapon_Sword[source.SelectedIndex].itemTypeName.Encryption());
   }
}
