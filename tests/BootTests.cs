using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    static void LogoScene()
    {
        GameObject data = null;
        Host.Build(() => { data = DataPrefab(); Host.RegisterPrefab("pf_Data", data); });
        Host.Build(() => Make<Logo>("Logo").pf_Data = data);
    }

    [Fact]
    public void BootLoadsTablesThenPlaysTheIntroOnce()
    {
        Host.RegisterScene("_openning", () => new GameObject("Openning").AddComponent<OpenningManager>());
        LogoScene();
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 5));
        Assert.Equal("_openning", Host.LoadedScenes[0]);
        Assert.Equal(15, CharacterStats.player[0].Length / 7);

        Host.Step();
        Host.MouseDown(0);
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Contains("_main"), 1));
        Assert.Equal(1, PlayerPrefs.GetInt("intro", 0));
    }
}
