/*
 * Loads 39 enemy stat rows from an encrypted JSON file, preferring the file under
 * Application.dataPath and falling back to the Resources copy. Each row holds six strings: the ID
 * at index 0, then max HP, attack damage, arrow damage, attack delay and point, in the order
 * GetCharacterData reads them. SaveInitData writes the loaded rows back keyed by their IDs, so
 * LoadData must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using Lion;

public class EnemyStats : MonoBehaviour
{
	public const int unitMax = 39;
	public const int statsMax = 6;
	
	public static string[][] enemy = new string[unitMax][];
	public static bool isLoad = false;
	static string initFileName = "_skeldata";
	static EncyptUtil en = new EncyptUtil();
	static string fileURL;
	
	static string[] enemyID = new string[39]{
		"SkelArcher_00",
		"SkelArcher_01",
		"SkelArcher_02",
		"SkelArcher_03",
		"SkelArcher_04",
		"SkelArcher_05",
		"SkelArcher_06",
		"SkelArcher_07",
		"SkelArcher_08", 
		"SkelArcher_09",
		
		"Skeleton_00",
		"Skeleton_01",
		"Skeleton_02",
		"Skeleton_03",
		"Skeleton_04",
		"Skeleton_05",
		"Skeleton_06",
		"Skeleton_07",
		"Skeleton_08",
		"Skeleton_09",
		"Skeleton_10",
		"Skeleton_11",
		"Skeleton_12",
		"Skeleton_13",
		"Skeleton_14",
		"Skeleton_15",
		"Skeleton_16",
		"Skeleton_17",
		"Skeleton_18",
		"Skeleton_19",
		"Skeleton_20",
		"Skeleton_21",
		"Skeleton_22",
		"Skeleton_Dog",
		"Skeleton_DogUp",
		"Skeleton_Zombie",
		"Skeleton_Healer",
		"Skeleton_King",
		"Skeleton_Dragon"
	};
	
	/// <summary>
	/// Loads the data.
	/// </summary>
	public static void LoadData(System.Action OnComplete = null)
	{
		// isLoad is set before loading, so a repeated call returns without invoking OnComplete.
		if (isLoad)
			return;
		
		isLoad = true;
		
		
		fileURL = Application.dataPath + "/";
		
		if ( File.Exists(fileURL + initFileName + ".txt") ){
		
			string stringDataString = File.ReadAllText(fileURL + initFileName + ".txt");
		
			
			
			var dict = Json.Deserialize(en.DescryptString(stringDataString)) as Dictionary<string, object>;
		
		
			// All 39 slots are filled here. IDs found in the file copy their first six values, and
			// any extra values are dropped.
			for (int i = 0; i < unitMax; i++)
			{
				enemy[i] = new string[6];
				
				if (dict.ContainsKey(enemyID[i].Encryption()))
				{
					var list = (System.Collections.Generic.List<object>)dict[enemyID[i].Encryption()];
					for (int j = 0; j < statsMax; j++)
					{
						enemy[i][j] = list[j].ToString();
					}
				}
				else
				{
					// An ID absent from the file gets a placeholder row holding its
					// Encryption-processed name plus five stats of Encryption("0").
					enemy[i][0] = enemyID[i].Encryption();
					for (int j = 1; j < statsMax; j++)
					{
						enemy[i][j] = "0".Encryption();
					}
				}
				
			}	
		}
		else
		{
			TextAsset textAsset = (TextAsset)Resources.Load("Data/" + initFileName);
			var dict = Json.Deserialize(en.DescryptString(textAsset.text)) as Dictionary<string, object>;
		
		
			// Unlike the file branch, this fills only as many rows as the asset has entries, in
			// enemyID order, and keeps each list at full length. Slots past dict.Count stay null.
			for (int i = 0; i < dict.Count; i++)
			{
				var list = (System.Collections.Generic.List<object>)dict[enemyID[i].Encryption()];
				enemy[i] = new string[list.Count];
				for (int j = 0; j < list.Count; j++)
				{
					enemy[i][j] = list[j].ToString();
				}
			}	
		}
		
		
		
		if (OnComplete != null)
			OnComplete.Invoke();
	}
	
	
	
	
	/// <summary>
	/// Saves the init data.
	/// </summary>
	public static void SaveInitData()
	{
		fileURL = Application.dataPath + "/";
		
		Dictionary<string, string[]> m_newDict = new Dictionary<string, string[]>();
		
		for (int i=0;i<enemy.Length;i++)
		{	
			m_newDict.Add(enemy[i][0], enemy[i]);
		}

		if (File.Exists(fileURL + initFileName + ".txt"))
		{
			File.Delete(fileURL + initFileName + ".txt");
		}
		string encryptStr = en.EncryptString(Json.Serialize(m_newDict));
		
		
		File.WriteAllText(fileURL + initFileName + ".txt", encryptStr);
		Debug.Log("SaveComplete : " + fileURL + initFileName + ".txt");
	}
	
	
	public static EnemyData GetCharacterData(string type)
	{
		EnemyData retVal;

		retVal = new EnemyData();

		// An empty type yields a fixed fallback of 10000 HP, attack and arrow damage 1, delay 1
		// and 10 points, all Encryption-processed.
		if(type == string.Empty){
			retVal.dataMaxHP = "10000".Encryption();
			retVal.dataArrowDamage = "1".Encryption();
			retVal.dataAttackDamage = "1".Encryption();
			retVal.dataAttackdelayTime = "1".Encryption();
			retVal.dataPoint = "10".Encryption();
			return retVal;
		}
		
		for (int i = 0; i < enemy.Length; i++)
		{
			// type is matched against the stored ID string unchanged, so callers must pass it in
			// the same form as index 0 of the rows.
			if (type == enemy[i][0])
			{
				retVal.dataMaxHP = enemy[i][1];
				retVal.dataAttackDamage = enemy[i][2];
				retVal.dataArrowDamage = enemy[i][3];
				retVal.dataAttackdelayTime = enemy[i][4];
				retVal.dataPoint = enemy[i][5];
				
				return retVal;
			}
		}
		Debug.LogWarning("not Found " + type.Descryption() + "!");
		return retVal;
	}
}
