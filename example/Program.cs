using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Does Unity's part for the first scene: PlayerPrefs in a folder kept between runs, the `_logo`
// scene built, `_openning` registered, frames run until the game asks for `_main`.
// `server PORT [KEY]` starts the game-server stand-in instead.
// It reads the posted ids and scores with the game's own string key.
if (args.Length > 1 && args[0] == "server")
{
	StringEncoder.SetKey(GameDataManager.Base64Decode(((TextAsset)Resources.Load("Data/stringKey")).text).Split(','));
	GameServer.Run(args.Skip(1).ToArray(), StringEncoder.GetStringDescryption);
	return 0;
}

string folder = Path.Combine(Path.GetTempPath(), "road-defence-example");
Directory.CreateDirectory(folder);
Host.Reset(folder);
Console.WriteLine("PlayerPrefs in " + folder + (PlayerPrefs.GetInt("intro", 0) == 1 ? " (intro already seen)" : ""));

Host.RegisterScene("_openning", () => new GameObject("Openning").AddComponent<OpenningManager>());
GameDataManager.LoadingComplete += () => Console.WriteLine($"Tables loaded at frame {Host.Frame}: " +
	$"{CharacterStats.player.Count(r => r != null)} heroes, {SkillDataStats.skill.Count(r => r != null)} skills, " +
	$"{EnemyStats.enemy.Count(r => r != null)} enemies, {RespawnData.dataWaves.Count} stages, {WeaponData.weapon.Count(r => r != null)} weapons");

// `_logo`: a Logo whose pf_Data prefab holds GameDataManager with its loading and cash overlays.
GameObject data = null;
Host.Build(() =>
{
	data = new GameObject("pf_Data");
	GameDataManager manager = data.AddComponent<GameDataManager>();
	data.AddComponent<tk2dUIManager>();
	manager.logManager = data.AddComponent<LogManager>();
	GameObject overlay = Child("pf_Loading", data, false);
	LoadingManager loading = overlay.AddComponent<LoadingManager>();
	loading.anim = overlay.AddComponent<tk2dSpriteAnimator>();
	loading.txt_Stage = Child("txt_Stage", overlay).AddComponent<tk2dTextMesh>();
	loading.txt_StageBack = Child("txt_StageBack", overlay).AddComponent<tk2dTextMesh>();
	loading.go_Current = Child("go_Current", overlay);
	loading.go_WaveText = Child("go_WaveText", overlay);
	loading.go_Clear = Enumerable.Range(0, 50).Select(i => Child("clear" + i, overlay)).ToArray();
	manager.pf_Loading = overlay;
	manager.go_CashLoading = Child("go_CashLoading", data, false);
	Host.RegisterPrefab("pf_Data", data);
});
Host.Build(() => new GameObject("Logo").AddComponent<Logo>().pf_Data = data);
Console.WriteLine("Built _logo");

bool reached = Host.RunUntil(() => Host.LoadedScenes.Contains("_main"), 60);
Console.WriteLine(reached ? $"_main asked for at {Time.realtimeSinceStartup:0.00} s (the start ends here: it builds no _main)" : "_main not asked for within 60 s");
Console.WriteLine("Scenes asked for: " + string.Join(", ", Host.LoadedScenes));
Console.WriteLine(Host.LoadedScenes.Contains("_openning") ? "The intro played; the next run goes straight to _main." : "The intro was skipped.");
return reached ? 0 : 1;

static GameObject Child(string name, GameObject parent, bool active = true)
{
	GameObject go = new GameObject(name);
	go.transform.parent = parent.transform;
	go.SetActive(active);
	return go;
}
