/*
 * Runs the boot path and the saved data tables it loads. LogoScene and OpenningScene set up the
 * scenes a boot passes through, and Host runs frames until a scene is loaded. The tests then check
 * four things: the table sizes, the intro flag in PlayerPrefs, the encrypted save files, and how
 * stage and level values progress. Each test registers `_openning` before building the Logo scene,
 * so that scene can be found when the first load happens. PlayerPrefs and the save files under
 * Application.dataPath persist across Restart, which is what lets the second boot skip the intro
 * and the reboot read the saved tables.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    static void LogoScene()
    {
        // The data prefab is built and registered as pf_Data in one build step, and the Logo is
        // made in a later one, so its pf_Data refers to that registered object.
        GameObject data = null;
        Host.Build(() => { data = DataPrefab(); Host.RegisterPrefab("pf_Data", data); });
        Host.Build(() => Make<Logo>("Logo").pf_Data = data);
    }

    static void OpenningScene() =>
        Host.RegisterScene("_openning", () => new GameObject("Openning").AddComponent<OpenningManager>());

    [Fact]
    public void BootLoadsTablesThenPlaysTheIntroOnce()
    {
        OpenningScene();
        LogoScene();
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 5));
        Assert.Equal("_openning", Host.LoadedScenes[0]);
        // The row's length divided by seven must come to 15, so player[0] holds 105 to 111
        // entries.
        Assert.Equal(15, CharacterStats.player[0].Length / 7);
        Assert.Equal(50, RespawnData.dataWaves.Count);
        Assert.Equal(16, WeaponData.weapon[9].Length);

        // After one step, a mouse press during the intro goes to `_main` within a second and
        // records the intro as seen.
        Host.Step();
        Host.MouseDown(0);
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Contains("_main"), 1));
        Assert.Equal(1, PlayerPrefs.GetInt("intro", 0));
    }

    [Fact]
    public void IntroEndsAfterItsTimeAndTheNextRunGoesStraightToMain()
    {
        OpenningScene();
        LogoScene();
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 5));
        // At 4.9 s the intro is still playing and the flag is unset. `_main` must follow within
        // the next 0.2 s, so the intro ends between 4.9 and 5.1 s.
        Host.Run(4.9f);
        Assert.Equal(new[] { "_openning" }, Host.LoadedScenes);
        Assert.Equal(0, PlayerPrefs.GetInt("intro", 0));
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 1, 0.2f));
        Assert.Equal(new[] { "_openning", "_main" }, Host.LoadedScenes);
        Assert.Equal(1, PlayerPrefs.GetInt("intro", 0));

        // After Restart the loaded-scene list starts empty again, but the intro flag of 1 remains,
        // so boot loads only `_main`.
        Restart();
        OpenningScene();
        LogoScene();
        Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 5));
        Host.Step();
        Assert.Equal(new[] { "_main" }, Host.LoadedScenes);
    }

    [Fact]
    public void SavedTablesAreEncryptedAndReadBeforeTheBundledOnes()
    {
        Boot();
        // The same encrypted value goes into one cell of each of five tables, so each save file
        // can be searched for it.
        string v = "777013".Encryption();
        CharacterStats.player[1][2] = SkillDataStats.skill[2][2] = EnemyStats.enemy[3][1] = RespawnData.prize[4] = WeaponData.weapon[5][2] = v;
        CharacterStats.SaveInitData();
        SkillDataStats.SaveInitData();
        EnemyStats.SaveInitData();
        RespawnData.SaveInitData();
        WeaponData.SaveInitData();
        // The save file only contains the value after the whole file is decrypted with
        // Lion.EncyptUtil, and what it contains is the still-encrypted cell text.
        foreach (string f in new[] { "_systemData", "_skilldata", "_skeldata", "_stagedata", "_weapondata" })
            Assert.Contains(v, new Lion.EncyptUtil().DescryptString(File.ReadAllText(Application.dataPath + "/" + f + ".txt")));

        Restart();
        Boot();
        Assert.Equal(new[] { v, v, v, v, v }, new[] { CharacterStats.player[1][2], SkillDataStats.skill[2][2], EnemyStats.enemy[3][1], RespawnData.prize[4], WeaponData.weapon[5][2] });
        Assert.Equal(50, RespawnData.dataWaves.Count);
    }

    [Fact]
    public void EncryptionRoundTripsAndIsDeterministic()
    {
        Boot();
        // Encryption must also be deterministic, since other tests compare encrypted values
        // directly, for example against "0".Encryption().
        foreach (string s in new[] { "stage", "-1", "49", "gun01" })
        {
            Assert.NotEqual(s, s.Encryption());
            Assert.Equal(s.Encryption(), s.Encryption());
            Assert.Equal(s, s.Encryption().Descryption());
        }
    }

    [Fact]
    public void StageFollowsSelectStageAndStopsAt50()
    {
        GameDataManager data = Boot();
        // Trace: stage starts at "0" and a clear gives "1". Setting selectStage to 0 reads "0". A
        // clear with selectStage 48 then makes "49" current, which selectStage -1 reads. Two more
        // clears give "50" and then stay at "50".
        Assert.Equal("0", data.GetCurrentStage().Descryption());
        data.ClearCurrentStage();
        Assert.Equal("1", data.GetCurrentStage().Descryption());
        data.selectStage = 0;
        Assert.Equal("0", data.GetCurrentStage().Descryption());
        data.selectStage = 48;
        data.ClearCurrentStage();
        data.selectStage = -1;
        Assert.Equal("49", data.GetCurrentStage().Descryption());
        data.ClearCurrentStage();
        data.ClearCurrentStage();
        Assert.Equal("50", data.GetCurrentStage().Descryption());
    }

    [Fact]
    public void LevelsStopAtTheirCaps()
    {
        Boot();
        string hero = CharacterStats.player[0][0];
        // Twenty level-ups stop at 14, after which isPossibleLevelUp reports false.
        for (int i = 0; i < 20; i++) CharacterStats.SetLevel(hero);
        Assert.Equal("14", CharacterStats.GetLevel(hero).Descryption());
        Assert.False(CharacterStats.isPossibleLevelUp(hero));

        string bats = SkillDataStats.skill[1][0];
        // Skill row 1 starts at level -1, where GetSkillData gives the table's own damage cell,
        // skill[1][2]. Ten level-ups then stop at 7.
        Assert.Equal("-1", SkillDataStats.GetSkillLevel(bats).Descryption());
        Assert.Equal(SkillDataStats.skill[1][2], SkillDataStats.GetSkillData(bats, -1).damage);
        for (int i = 0; i < 10; i++) SkillDataStats.SetSkillLevel(bats);
        Assert.Equal("7", SkillDataStats.GetSkillLevel(bats).Descryption());
    }

    [Fact]
    public void ARowMissingFromASavedTableIsKeptAtZero()
    {
        Boot();
        string bats = SkillDataStats.skill[1][0], tornado = SkillDataStats.skill[2][0], enemy = EnemyStats.enemy[3][0];
        // Two rows have their id changed to "x" before saving. Clearing isLoad makes the following
        // LoadData calls read the saved files again.
        SkillDataStats.skill[1][0] = EnemyStats.enemy[3][0] = "x";
        SkillDataStats.SaveInitData();
        EnemyStats.SaveInitData();
        SkillDataStats.isLoad = EnemyStats.isLoad = false;
        SkillDataStats.LoadData();
        EnemyStats.LoadData();
        string zero = "0".Encryption();
        // Rows that are looked up by their old id come back as encrypted "0". Neighbouring rows
        // keep their nonzero saved values.
        Assert.Equal(zero, SkillDataStats.GetSkillData(bats, 3).damage);
        Assert.NotEqual(zero, SkillDataStats.GetSkillData(tornado, 3).damage);
        Assert.Equal(zero, EnemyStats.GetCharacterData(enemy).dataMaxHP);
        Assert.NotEqual(zero, EnemyStats.enemy[4][1]);
    }
}
