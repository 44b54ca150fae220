/*
 * Keeps the stat table for ten weapons in the static jagged array weapon, loaded once from
 * _weapondata.txt beside the data path or else from a Resources asset. Each row is the weapon key
 * followed by three entries per level: level, damage and price. GetWeaponData finds a row by key
 * and returns one level as a WeaponDataArr. SaveInitData writes every row back keyed by its first
 * entry.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Lion;
using MiniJSON;


/// <summary>
/// The fields hold table entries exactly as stored, as strings.
/// </summary>
public class WeaponDataArr
{
	public string id;
	public string level;
	public string damage;
	public string price;
}

public class WeaponData : MonoBehaviour 
{
	public const int weaponMax = 10;
	public const int weaponStats = 3;
	static string[] weaponID = new string[]{"gun01","gun02","gun03","gun04","gun05","sw01","sw02","sw03","sw04","sw05"};
	static EncyptUtil en = new EncyptUtil();
	static string initFileName = "_weapondata";
	static string fileURL;
	
	public static bool isLoad = false;
	public static void LoadData(System.Action OnComplete= null)
	{
		if(isLoad)return;
		isLoad = true;
		fileURL = Application.dataPath + "/";
		if(File.Exists(fileURL+initFileName+".txt"))
		{
			string oriStr = File.ReadAllText(fileURL+initFileName+".txt");
			Dictionary<string,object> dic = Json.Deserialize(en.DescryptString( oriStr)) as Dictionary<string,object>;
			
			// Rows are filled in weaponID order, so the data's keys must be the first dic.Count
			// ids passed through Encryption, with at most ten of them. A missing key throws. Row
			// length follows the data rather than a fixed size.
			for(int i=0;i<dic.Count;i++)
			{			
				List<object> data = (List<object>) dic[weaponID[i].Encryption()];
				weapon[i] = new string[data.Count];
				for(int j=0; j < data.Count;j++)
					weapon[i][j]= data[j].ToString();
			}
		}
		else
		{
			TextAsset ta = (TextAsset) Resources.Load("Data/" + initFileName);
			Dictionary<string,object> dic = Json.Deserialize(en.DescryptString( ta.text)) as Dictionary<string,object>;
			for(int i=0;i<dic.Count;i++)
			{			
				List<object> data = (List<object>) dic[weaponID[i].Encryption()];
				weapon[i] = new string[data.Count];
				for(int j=0; j < data.Count;j++)
					weapon[i][j]= data[j].ToString();
			}
		}
		if(OnComplete!=null)OnComplete();
	}
	
	public static void SaveInitData()
	{
		fileURL = Application.dataPath + "/";
		Dictionary<string,string[]> dic = new Dictionary<string, string[]> ();
		// Every row must be loaded before saving, since each row's first entry becomes its key.
		for(int i=0;i<weapon.Length;i++)
		{
			dic.Add(weapon[i][0],weapon[i]);
		}
		if(File.Exists(fileURL+initFileName+".txt") == true)
		{
			File.Delete(fileURL+initFileName+".txt");
		}
		File.WriteAllText(fileURL+initFileName+".txt",en.EncryptString(Json.Serialize(dic)));
		Debug.Log("SaveComplete : " + fileURL+initFileName+".txt");
	}
	public static string[][] weapon = new string[weaponMax][];
	
	public static WeaponDataArr GetWeaponData(string type, int Level)
	{
		WeaponDataArr data = new WeaponDataArr();
		
		for(int i=0;i<weapon.Length;i++)
		{
			if(type == weapon[i][0])
			{
				data.id = weapon[i][0];
				// Level is zero-based with no -1 mapping, so Level 1 reads slots 4 through 6. The
				// method returns null when no row's key matches type.
				data.level = weapon[i][1+Level*3];
				data.damage = weapon[i][2+Level*3];
				data.price = weapon[i][3+Level*3];			
				return data;
			}
		}
		
		return null;
	}
}
