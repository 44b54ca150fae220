/*
 * Saves and reads the equipped gun, sword and left and right skill as PlayerPrefs strings under
 * keys passed through Encryption. When nothing is saved, the getters return Encryption-processed
 * defaults. The Check methods compare a name with the stored value, so names are saved and checked
 * in the same form.
 */
using UnityEngine;
using System.Text;
using Lion;

public static class CharacterItem
{
	public static bool CheckGunEquip(string GunName)
	{
		// The comparison uses the stored string unchanged, so GunName must match what SetGunEquip
		// stored, or Encryption("gun01") when nothing is saved.
		if (GetGunData() == GunName)
			return true;
		return false;
	}

	public static bool CheckSwordEquip(string SwordName)
	{
		if (GetSwordData() == SwordName)
			return true;
		return false;
	}
	
	public static void SetSkillLeftEquip(string skillType)
	{
		PlayerPrefs.SetString(TextMeshExtension.Encryption("equipleft"), skillType);
	}
	public static void SetSkillRightEquip(string skillType)
	{
		PlayerPrefs.SetString(TextMeshExtension.Encryption("equipright"), skillType);
	}
	public static string GetSkillLeft()
	{
		return PlayerPrefs.GetString(TextMeshExtension.Encryption("equipleft"),TextMeshExtension.Encryption("0"));
	}
	public static string GetSkillRight()
	{
		return PlayerPrefs.GetString(TextMeshExtension.Encryption("equipright"), TextMeshExtension.Encryption("-1"));
	}
	
	public static void SetGunEquip(string GunName)
	{
		PlayerPrefs.SetString(TextMeshExtension.Encryption("gun"), GunName);
	}
	
	public static void SetSwordEquip(string SwordName)
	{
		PlayerPrefs.SetString(TextMeshExtension.Encryption("sword"), SwordName);
	}	
	public static string GetGunData()
	{
		return PlayerPrefs.GetString(TextMeshExtension.Encryption("gun"),TextMeshExtension.Encryption("gun01"));	
	}
	
	public static string GetSwordData()
	{
		return PlayerPrefs.GetString(TextMeshExtension.Encryption("sword"),TextMeshExtension.Encryption("sw01"));	
	}
}
