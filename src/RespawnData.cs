/*
 * Loads per-wave enemy spawn lists and prize strings into static fields. It reads _stagedata.txt
 * beside the data path when that file exists and otherwise falls back to a Resources text asset.
 * LoadData runs once because of isLoad, and it also fills listEnemyName from the enemy prefab
 * folder. GetWaveData turns one loaded wave into RespawnEnemy entries by loading prefabs and
 * parsing times. SaveInitData writes 50 waves back to the file and relies on fileURL having been
 * set by LoadData.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Lion;
using MiniJSON;
using SimpleJSON;

public static class RespawnData
{
	static EncyptUtil en = new EncyptUtil();
	
	static string initFileName = "_stagedata";
	static string fileURL;
	public static string[] prize;

	public static bool isLoad = false;
	public static void LoadData(System.Action OnComplete= null)
	{
		if(isLoad) return;
		// The flag is set before loading, so a later call returns early even if this one threw.
		isLoad =true;
		fileURL = Application.dataPath + "/";
		GetGameObjectPrefabs();
		if(File.Exists(fileURL+initFileName+".txt"))
		{
			string oriStr = File.ReadAllText(fileURL+initFileName+".txt");
			Dictionary<string,object> dic = Json.Deserialize(en.DescryptString( oriStr)) as Dictionary<string,object>;
			prize = new string[dic.Count];
			// Keys are each index passed through Encryption, so indices must run from 0 to Count-1
			// with no gaps. For example, an entry of 8 items gives iEnemyCount (8-2)/2 = 3, the
			// inner loop reads pairs at j = 0, 2 and 4 (j < 5), and item 7 becomes the prize.
			for(int i=0;i<dic.Count;i++)
			{			
				List<object> data = (List<object>) dic[i.ToString().Encryption()];
				WaveData wave;
				wave = new WaveData();
				wave.listEnemy = new List<mData>();
				
				wave.iEnemyCount = (data.Count-2)/2;
				for(int j=0;j<data.Count-3;j+=2)
				{
					mData _enemyData = new mData(data[j].ToString(),data[j+1].ToString());
					wave.listEnemy.Add(_enemyData);
				}
				prize[i]=data[data.Count-1].ToString();
				// Waves are appended rather than indexed, so list position matches i only because
				// dataWaves starts empty and isLoad prevents a second fill.
				dataWaves.Add(wave);
			}
		}
		else
		{
			TextAsset ta = (TextAsset) Resources.Load("Data/" + initFileName);
			Dictionary<string,object> dic = Json.Deserialize(en.DescryptString( ta.text)) as Dictionary<string,object>;
			prize = new string[dic.Count];
			for(int i=0;i<dic.Count;i++)
			{			
				List<object> data = (List<object>) dic[i.ToString().Encryption()];
				WaveData wave;
				wave = new WaveData();
				wave.listEnemy = new List<mData>();
				
				wave.iEnemyCount = (data.Count-2)/2;
				for(int j=0;j<data.Count-3;j+=2)
				{
					mData _enemyData = new mData(data[j].ToString(),data[j+1].ToString());
					wave.listEnemy.Add(_enemyData);
				}
				prize[i]=data[data.Count-1].ToString();
				dataWaves.Add(wave);
			}
		}
		if(OnComplete!=null)OnComplete();
	}
	public static void SaveInitData()
	{
		Dictionary<string,string[,]> dic = new Dictionary<string, string[,]> ();
		// The wave count is fixed at 50, so at least 50 waves must be loaded. In each table, the
		// extra last row holds the prize in both columns.
		for(int i=0;i<50;i++)
		{
			string[,] nString = new string[dataWaves[i].iEnemyCount+1,2];
			
			for(int j=0; j<dataWaves[i].iEnemyCount; j++)
			{
				nString[j,0] = dataWaves[i].listEnemy[j].EnemyName;
				nString[j,1] = dataWaves[i].listEnemy[j].RespawnTime;
			}
			nString[dataWaves[i].iEnemyCount,0] = prize[i];
			nString[dataWaves[i].iEnemyCount,1] = prize[i];
			
			dic.Add(i.ToString().Encryption(),nString);
		}
		File.WriteAllText(fileURL+initFileName+".txt",en.EncryptString(Json.Serialize(dic)));
		Debug.Log("InitSaved Complete : " + fileURL+initFileName);
	}
	
	public static List<WaveData> dataWaves = new List<WaveData>();

	public static void GetWaveData(out List<RespawnEnemy> enemy, int stage)
	{
		enemy = new List<RespawnEnemy>();
		// stage is a zero-based index into dataWaves. A name that matches no prefab leaves
		// go_Enemy null, because of the as cast.
		for(int i=0; i<dataWaves[stage].iEnemyCount; i++)
		{
			RespawnEnemy eTemp = new RespawnEnemy();
			eTemp.go_Enemy = Resources.Load("Prefabs/Char/Enemy/"+dataWaves[stage].listEnemy[i].EnemyName.Descryption()) as GameObject;
			eTemp.respawnTime = float.Parse(dataWaves[stage].listEnemy[i].RespawnTime.Descryption()) ;
			enemy.Add(eTemp);
		}
	}
	
	
	public static string[] listEnemyName;
	/// <summary>
	/// Collects the name of every asset in the enemy folder, then forces a GC and unloads unused
	/// assets to release the prefabs that LoadAll brought in.
	/// </summary>
	public static void GetGameObjectPrefabs( )
	{
		Object[] tObjects;
		
		tObjects = Resources.LoadAll("Prefabs/Char/Enemy");
		listEnemyName = new string[tObjects.Length];
		for ( int i=0; i<tObjects.Length; i++)
		{
			listEnemyName[i] = tObjects[i].name;
			tObjects[i] = null;
			Resources.UnloadAsset(tObjects[i]);
		}
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
}
