/*
 * Loads per-character stat tables from an encrypted JSON file into the player array and serves
 * them by character and level, while each character's level lives in PlayerPrefs. LoadData reads
 * the file under Application.dataPath if it exists, or else the Resources copy. It must run before
 * GetCharacterData or SaveInitData, because both read player rows. Each row holds its ID at index
 * 0, followed by seven values per level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using Lion;

public static class CharacterStats
{
	public const int MaxPlayer = 6;
	public const int MaxStats = 7;

	public static int[] PlayerMaxLevel = new int[6] { 15, 10, 10, 10, 10, 10 };
	
	public static string[][] player = new string[6][];
	
	public static void LoadData(System.Action OnComplete = null)
	{
		
		
		// isLoad is set before reading, so any later call returns at once without invoking
		// OnComplete.
		if (isLoad)
			return;
		
		isLoad = true;
		
		
		fileURL = Application.dataPath + "/";
		
		if (File.Exists(fileURL + initFileName + ".txt"))
		{
		
			string stringDataString = File.ReadAllText(fileURL + initFileName + ".txt");
		
			
			
			var dict = Json.Deserialize(en.DescryptString(stringDataString)) as Dictionary<string, object>;
		
		
			// Rows are filled in playerID order, one per dictionary entry, and each entry must be
			// keyed by the matching playerID string or the lookup throws KeyNotFoundException.
			for (int i = 0; i < dict.Count; i++)
			{
				var list = (System.Collections.Generic.List<object>)dict[playerID[i]];
				player[i] = new string[list.Count];
				for (int j = 0; j < list.Count; j++)
				{
					player[i][j] = list[j].ToString();
				}
			}	
		}
		else
		{
			TextAsset textAsset = (TextAsset)Resources.Load("Data/" + initFileName);
			var dict = Json.Deserialize(en.DescryptString(textAsset.text)) as Dictionary<string, object>;
		
		
			for (int i = 0; i < dict.Count; i++)
			{
				var list = (System.Collections.Generic.List<object>)dict[playerID[i]];
				player[i] = new string[list.Count];
				for (int j = 0; j < list.Count; j++)
				{
					player[i][j] = list[j].ToString();
				}
			}	
		}
		
		if (OnComplete != null)
			OnComplete.Invoke();
	}
	 
	public static bool isLoad = false;
	
	
	static string initFileName = "_systemData";
	
	static EncyptUtil en = new EncyptUtil();
	
	static string fileURL;

	static string[] playerID = new string[6]
	{
		"8(?Uuj",
		",?.",
		"%,7Iu",
		")'2Iiv",
		" 9.Qqn",
		". 7Jdl1"
	};
	
	/// <summary>
	/// Saves the init data.
	/// </summary>
	public static void SaveInitData()
	{
		fileURL = Application.dataPath + "/";
		
		Dictionary<string, string[]> m_newDict = new Dictionary<string, string[]>();
		
		for (int i=0;i<player.Length;i++)
		{	
			// Add throws on a repeated row ID, and a row that LoadData never filled is null and
			// throws here.
			m_newDict.Add(player[i][0], player[i]);
		}

		if (File.Exists(fileURL + initFileName + ".txt"))
		{
			File.Delete(fileURL + initFileName + ".txt");
		}
		var temp = Json.Serialize(m_newDict);
		File.WriteAllText(fileURL + initFileName + ".txt", en.EncryptString(temp));
		Debug.Log("SaveComplete : " + fileURL + initFileName + ".txt");
	}
	
	public static void SetLevel(string type)
	{
		if (isPossibleLevelUp(type))
		{
			PlayerPrefs.SetString(type + "Lv", (int.Parse(GetLevel(type).Descryption()) + 1).ToString().Encryption());
		}
	}
	
	public static string GetLevel(string type)
	{
		return PlayerPrefs.GetString(type + "Lv", "0".Encryption());
	}
	
	public static bool isPossibleLevelUp(string type)
	{
		for (int i = 0; i < 6; i++)
		{
			// The highest level is one below PlayerMaxLevel. For the first ID, whose limit is 15,
			// level 14 already blocks level-up, so levels run 0 to 14. A type not in playerID
			// always passes.
			if (type == playerID[i] && int.Parse(GetLevel(type).Descryption()) >= PlayerMaxLevel[i] - 1)
				return false;
		}
		return true;
	}
	
	public static CharData GetCharacterData(string type, int level)
	{
		CharData retVal = new CharData();
		
		for (int i = 0; i < player.Length; i++)
		{
			if (type == player[i][0])
			{
				// Each level takes a block of seven values after the ID at index 0, so level 2
				// reads indices 15 to 21.
				retVal.dataLevel = player[i][1+level*7];
				retVal.dataMaxHP = player[i][2 + level * 7];
				retVal.dataAttackDamage = player[i][3 + level * 7];
				retVal.dataArrowDamage = player[i][4 + level * 7];
				retVal.dataAttackdelayTime = player[i][5 + level * 7];
				retVal.dataShotdelayTime = player[i][6 + level * 7];
				retVal.dataPrice = player[i][7 + level * 7];
				
				return retVal;
			}
		}
		
		return null;
	}
}
