using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh world, a fresh PlayerPrefs folder and unloaded tables.
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(folder);
        Restart();
        Host.Seed(1);
    }

    // Also an app restart: a fresh world on the same folder, the tables' statics as a new run has them.
    protected void Restart()
    {
        Host.Reset(folder);
        CharacterStats.isLoad = SkillDataStats.isLoad = EnemyStats.isLoad = RespawnData.isLoad = WeaponData.isLoad = false;
        RespawnData.dataWaves.Clear();
    }

    // A script's exception is only logged, as Unity does; a test fails on it all the same.
    public void Dispose()
    {
        string error = Host.Logs.FirstOrDefault(l => l.Contains("Exception"));
        Host.Reset(folder);
        Directory.Delete(folder, true);
        if (error != null) throw new Exception(error);
    }

    protected static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // A child GameObject under parent (or a root) holding a component of type T.
    protected static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    protected static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    // pf_Data as Logo instantiates it: GameDataManager with its loading overlay, cash overlay,
    // purchase log and the UI manager.
    protected static GameObject DataPrefab()
    {
        GameObject root = new GameObject("pf_Data");
        GameDataManager data = root.AddComponent<GameDataManager>();
        root.AddComponent<tk2dUIManager>();
        data.logManager = root.AddComponent<LogManager>();
        LoadingManager loading = Make<LoadingManager>("pf_Loading", root);
        loading.gameObject.SetActive(false);
        loading.anim = loading.gameObject.AddComponent<tk2dSpriteAnimator>();
        loading.txt_Stage = Make<tk2dTextMesh>("txt_Stage", loading.gameObject);
        loading.txt_StageBack = Make<tk2dTextMesh>("txt_StageBack", loading.gameObject);
        loading.go_Current = Child("go_Current", loading.gameObject);
        loading.go_WaveText = Child("go_WaveText", loading.gameObject);
        loading.go_Clear = new GameObject[50];
        for (int i = 0; i < 50; i++) loading.go_Clear[i] = Child("clear" + i, loading.gameObject);
        data.pf_Loading = loading.gameObject;
        data.go_CashLoading = Child("go_CashLoading", root, false);
        return root;
    }

    // Boots as the game does (GameDataManager.Start: keys, then the five tables) and returns the
    // live GameDataManager, kept across scene loads.
    protected static GameDataManager Boot()
    {
        bool loaded = false;
        Action done = () => loaded = true;
        GameDataManager.LoadingComplete += done;
        Host.Build(() => DataPrefab());
        Host.RunUntil(() => loaded, 5);
        GameDataManager.LoadingComplete -= done;
        Assert(loaded, "tables loaded");
        return GameDataManager.inst;
    }

    static void Assert(bool cond, string what)
    {
        if (!cond) throw new Exception("failed: " + what);
    }
}
