/*
 * Keeps the stat table for nine skills in the static jagged array skill, loaded once from
 * _skilldata.txt beside the data path or else from a Resources asset. Per-skill levels are kept in
 * PlayerPrefs. Each row holds the skill key followed by five entries per level, so a skill with
 * MaxLevel 8 has 8*5+1 = 41 slots. Slots missing from the data are filled with "0" passed through
 * Encryption. GetSkillData reads one level's five entries by key, SetSkillLevel increments a
 * stored level, and SaveInitData writes the rows back keyed by their first entry.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Lion;
using MiniJSON;
using SimpleJSON;
public static class SkillDataStats
{
	public const int skillMax = 9;
	public const int Maxstats = 5;

	static EncyptUtil en = new EncyptUtil();
	static string[] skillID = new string[]{"shotgun","bats","tornado","bloodsea","interrupt","claymore","immortal","icerain","car"};
	/// <summary>
	/// Aligned by index with skillID: the first skill has ten levels and the rest have eight.
	/// </summary>
	public static readonly int[] MaxLevel ={10,8,8,8,8,8,8,8,8};

	static string initFileName = "_skilldata";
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
			
			for(int i=0;i<skillMax;i++)
			{
				skill[i] = new string[MaxLevel[i]*5+1];
				// Data longer than the row is cut off. A skill absent from the data still gets its
				// key in slot 0 and zeros elsewhere, so GetSkillData can find it.
				if(dic.ContainsKey(skillID[i].Encryption()))
				{
					List<object> data = (List<object>) dic[skillID[i].Encryption()];
					for(int j=0; j < skill[i].Length;j++)
					{
						if(j<data.Count)
							skill[i][j]= data[j].ToString();
						else
							skill[i][j]= "0".Encryption();
					}
				}
				else
				{
					skill[i][0] = skillID[i].Encryption();
					for(int j=1; j < skill[i].Length;j++)
					{
						skill[i][j]= "0".Encryption();
					}
					
				}
			}	
		}
		else
		{
			TextAsset ta = (TextAsset) Resources.Load("Data/" + initFileName);
			Dictionary<string,object> dic = Json.Deserialize(en.DescryptString( ta.text)) as Dictionary<string,object>;
			
			for(int i=0;i<skillMax;i++)
			{
				skill[i] = new string[MaxLevel[i]*5+1];
				if(dic.ContainsKey(skillID[i].Encryption()))
				{
					List<object> data = (List<object>) dic[skillID[i].Encryption()];
					for(int j=0; j < skill[i].Length;j++)
					{
						if(j<data.Count)
							skill[i][j]= data[j].ToString();
						else
							skill[i][j]= "0".Encryption();
					}
				}
				else
				{
					skill[i][0] = skillID[i].Encryption();
					for(int j=1; j < skill[i].Length;j++)
					{
						skill[i][j]= "0".Encryption();
					}
					
				}
			}			
		}
		if(OnComplete!=null)OnComplete();
	}
	public static void SaveInitData()
	{
		fileURL = Application.dataPath + "/";
		Dictionary<string,string[]> dic = new Dictionary<string, string[]> ();
		for(int i=0;i<skill.Length;i++)
		{
			dic.Add(skill[i][0],skill[i]);
		}
		if(File.Exists(fileURL+initFileName+".txt") == true)
		{
			File.Delete(fileURL+initFileName+".txt");
		}
		File.WriteAllText(fileURL+initFileName+".txt",en.EncryptString(Json.Serialize(dic)));
		Debug.Log("SaveComplete : " + fileURL+initFileName+".txt");
	}
	
	public static string[][] skill = new string[skillMax][];
	
	public static string GetSkillLevel(string type)
	{
		// This single key defaults to level 0, while every other key defaults to -1.
		if(type == "2yvoGZyhpetrzod6Qsk6"){
			return PlayerPrefs.GetString(type+"Lv","0".Encryption());
		}
		return PlayerPrefs.GetString(type+"Lv","-1".Encryption());
	}
	public static void SetSkillLevel(string type)
	{
		// The type is compared after Descryption, but the PlayerPrefs key uses it as given. For
		// example, a stored 7 on a MaxLevel 8 skill becomes 8, meets 8 >= 7, and is clamped back
		// to 7. From -1, the first call gives 0.
		int iResult = int.Parse(GetSkillLevel(type).Descryption());
		
		iResult++;
		for(int i=0;i<skillMax;i++)
		{
			if(skillID[i]==type.Descryption() &&
			   iResult>=MaxLevel[i]-1)
			{
				iResult = MaxLevel[i]-1;
			}
		}
		
		PlayerPrefs.SetString(type+"Lv",iResult.ToString().Encryption());
	}
	
	public static SkillDataArr GetSkillData(string type, int Level)
	{
		SkillDataArr data = new SkillDataArr();
		
		// Level -1 is read as level 0. For example, Level 2 reads slots 11 through 15. The method
		// returns null when no row's key matches type.
		if(Level ==-1 )Level = 0;
		for(int i=0;i< skill.Length;i++)
		{
			if(type == skill[i][0])
			{
				data.id = skill[i][0];
				data.level = skill[i][1+Level*5];
				data.damage = skill[i][2+Level*5];
				data.cooldown = skill[i][3+Level*5];
				data.duringtime = skill[i][4+Level*5];
				data.price = skill[i][5+Level*5];	
				return data;
			}
		}
		return null;
	}
}
