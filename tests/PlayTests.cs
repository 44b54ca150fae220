/*
 * Drives stage play in code. Scene parts are built with helpers, tk2d buttons are pressed with
 * SimulateClick and time is advanced with Host.Run, Host.Step and Host.RunUntil. Each test then
 * checks hit points, gauges, timers, PlayerPrefs and the scenes loaded. LoadSkills fills the
 * shared sk and slot fields, and Ranking fills alert and id, so those helpers must run before a
 * test reads the fields. The endless and name tests talk to a GameServer on a port FreePort found
 * free, and read back the scores it holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameScene
{
    /// <summary>
    /// The nine skills in table order: sk[i] gets the sound type SkillDataStats.skill[i][0], so an
    /// index here matches the equip number passed to LoadSkills (0 shotgun, 1 bats, 2 tornado, 8
    /// car).
    /// </summary>
    SkillData[] sk;
    /// <summary>
    /// slot[0] is the left button and slot[1] the right; a click sends Skill_0 or Skill_1 to the
    /// SkillManager object.
    /// </summary>
    tk2dUIItem[] slot;
    IDMaker id;
    AlertPopup alert;

    // Stage 1 with the HUD's SkillManager (the nine skills in table order, the revive's immortal
    // among them) and its two skill buttons; slots equipped as the shop saves them. The tornado,
    // the car and the mine are on the skills' layer, their trigger boxes centred on them.
    void LoadSkills(int left, int right)
    {
        Prepare();
        // Equips are stored encrypted, the way the shop stores them, before Load builds the stage;
        // -1 leaves a slot empty, which hides that slot's button.
        CharacterItem.SetSkillLeftEquip(left.ToString().Encryption());
        CharacterItem.SetSkillRightEquip(right.ToString().Encryption());
        Load(1, () =>
        {
            // Regeneration is turned off so that hit-point checks taken seconds later show only
            // hits and heals.
            hero.iHpRegenPerSecondsInitValue = 0;
            immortal.gameObject.SetActive(true);
            var sm = Make<SkillManager>("SkillManager");
            var root = sm.gameObject;
            sk = sm.skills = new SkillData[]
            {
                Make<SKill_Shotgun>("shotgun", root), Make<Skill_Bats>("bats", root), Make<Skill_Tornado>("tornado", root),
                Make<Skill_Blood>("blood", root), Make<Skill_Interrupt>("interrupt", root), Make<Skill_Claymore>("claymore", root),
                immortal, Make<Skill_Ice>("ice", root), Make<Skill_Car>("car", root)
            };
            // Each skill gets its table sound type, and its player, tTracker and paricle fields
            // are set by name; blood sea (index 3) gets a tracker of 30, the others 60.
            for (int i = 0; i < 9; i++)
            {
                Sound(sk[i]).type = SkillDataStats.skill[i][0];
                Set(sk[i], "player", hero);
                Set(sk[i], "tTracker", Tracker(sk[i].gameObject, i == 3 ? 30 : 60));
                Set(sk[i], "paricle", sk[i].gameObject.AddComponent<ParticleSystem>());
            }
            var tornado = (Skill_Tornado)sk[2];
            var car = (Skill_Car)sk[8];
            tornado.fSpeed = 0.33f;
            // tEnemy is the parent that the tornado hands caught enemies back to; the tornado test
            // checks that parent after the tornado ends.
            tornado.tEnemy = enemies.parent_Enemy;
            tornado.gameObject.layer = car.gameObject.layer = LayerMask.NameToLayer("Skill");
            tornado.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 20, 20);
            car.go_Body = Child("body", car.gameObject);
            car.go_Wing = Child("wing", car.gameObject);
            car.tWheel = new[] { Child("wheel", car.gameObject).transform };
            car.colorDown = new[] { car.go_Body.AddComponent<tk2dSprite>() };
            car.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 20, 20);

            // The interrupt barrier prefab sits on the Player layer and stays inactive; the
            // interrupt test finds the live copy and watches its pgb_Gauge fall while it takes the
            // blows instead of the hero.
            var barrier = new GameObject("barrier") { layer = LayerMask.NameToLayer("Player") };
            var inter = barrier.AddComponent<Interrupt>();
            inter.player = hero;
            inter.pgb_Gauge = Bar("gauge", barrier);
            barrier.AddComponent<Targetable>();
            barrier.AddComponent<CapsuleCollider>().height = 10;
            barrier.SetActive(false);
            ((Skill_Interrupt)sk[4]).pf_In = barrier;
            // The claymore prefab starts inactive with go_ExplorerEffect off; that effect turning
            // on is how the tests spot the blast.
            var mine = Make<Claymore>("mine");
            mine.gameObject.layer = LayerMask.NameToLayer("Skill");
            mine.player = hero;
            mine.go_ExplorerEffect = Child("boom", mine.gameObject, false);
            mine.tTracker = Tracker(mine.gameObject, 60);
            mine.gameObject.AddComponent<MeshRenderer>();
            mine.gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 20, 20);
            mine.gameObject.SetActive(false);
            ((Skill_Claymore)sk[5]).pf_Clay = mine.gameObject;

            // One icon per skill index, and both buttons share the same nine.
            var icons = Enumerable.Range(0, 9).Select(i => Make<tk2dClippedSprite>("icon" + i, root).gameObject).ToArray();
            slot = new tk2dUIItem[2];
            for (int b = 0; b < 2; b++)
            {
                var hud = Make<SkillButton>("skill" + b, ui);
                hud.ButtonNumber = b;
                hud.skills = icons;
                hud.pgb_Skill = hud.gameObject.AddComponent<tk2dUIProgressBar>();
                // Gauges start full; the tests show that a click is accepted only at a full gauge,
                // after which the gauge drops to 0 and refills over the skill's cooldown.
                hud.pgb_Skill.Value = 1;
                slot[b] = hud.gameObject.AddComponent<tk2dUIItem>();
                slot[b].sendMessageTarget = root;
                slot[b].SendMessageOnClickMethodName = "Skill_" + b;
            }
        });
    }

    // An enemy of class T standing still at x.
    T Foe<T>(float x) where T : SkeletonData
    {
        // Speed 0 holds the enemy at x, so whether a skill's reach covers it depends only on where
        // it was placed.
        T e = Spawn<T>();
        e.fMoveSpeed = 0;
        e.transform.position = new Vector3(x, e.transform.position.y, e.transform.position.z);
        return e;
    }

    /// <summary>
    /// iHP is kept as a string, so it is parsed before comparing.
    /// </summary>
    static int Hp(SkeletonData e) => int.Parse(e.iHP);
    static int Hp(Player p) => int.Parse(p.iHP);
    float Gauge(int b) => slot[b].GetComponent<tk2dUIProgressBar>().Value;

    /// <summary>
    /// The server is handed StringEncoder.GetStringDescryption; tests dispose of it through using.
    /// </summary>
    static GameServer Server() => GameServer.Start(FreePort(), "", StringEncoder.GetStringDescryption);

    // The ranking popups: the alert, the score poster and the name entry with its word filter.
    void Ranking(GameServer server, GameObject parent = null)
    {
        alert = Make<AlertPopup>("Alert");
        alert.go_Pop = Child("pop", alert.gameObject, false);
        alert.txt_Message = Make<tk2dTextMesh>("msg", alert.gameObject);
        alert.btn_OK = Make<tk2dUIItem>("ok", alert.gameObject);
        Make<ScoreManager>("Score").PostUrl = server.Url;
        // The endless test passes blood.go_Lose as parent, so the name entry appears along with
        // the lose screen.
        id = Make<IDMaker>("IDMaker", parent);
        id.CheckUrl = server.Url;
        id.input_Text = Make<tk2dUITextInput>("input", id.gameObject);
        id.input_Text.inputLabel = Make<tk2dTextMesh>("label", id.input_Text.gameObject);
        // Per the name test, IdInputManager clears a refused word from input_Text and raises the
        // alert.
        id.input_Text.gameObject.AddComponent<IdInputManager>().input_Text = id.input_Text;
        id.btn_OK = Make<tk2dUIItem>("ok", id.gameObject);
        id.go_Warning = Child("warning", id.gameObject, false);
    }

    /// <summary>
    /// Returns null while the popup is hidden, otherwise its message; RunUntil polls this while
    /// waiting for server replies.
    /// </summary>
    string Alert() => alert.go_Pop.activeSelf ? alert.txt_Message.text : null;

    static void EndlessTimer(GameObject parent) =>
        Make<EndressTimer>("EndlessTimer", parent).txt_Timer = Make<tk2dTextMesh>("txt", parent);

    [Fact]
    public void ShotgunHitsEveryTrackedEnemyAndBatsRainForTheirTime()
    {
        // level 0: shotgun +10 damage, 20 s cooldown; bats 20 damage each 0.5 s for 3 s, 30 s cooldown
        LoadSkills(0, 1);
        // a and b are inside the shotgun's reach and far, at 30, is not; the asserts show that
        // Skeleton_05 starts at 330 hp.
        SkeletonData a = Foe<Skeleton_05>(0), b = Foe<Skeleton_05>(10), far = Foe<Skeleton_05>(30);
        Assert.True(slot[0].SimulateClick());
        Assert.Equal(0, Gauge(0));
        slot[1].SimulateClick(); // refused while the shotgun is loaded
        Assert.Equal(1, Gauge(1));
        Assert.False(sk[1].gameObject.activeSelf);

        Host.Run(0.3f);
        // a and b each lose the hero's arrow damage plus the level-0 bonus, while far keeps 330.
        int shot = int.Parse(hero.mData.dataArrowDamage.Descryption()) + 10;
        Assert.Equal(new[] { 330 - shot, 330 - shot, 330 }, new[] { Hp(a), Hp(b), Hp(far) });
        slot[1].SimulateClick();
        Assert.True(sk[1].gameObject.activeSelf);
        // Six bat hits of 20 over 3 s take far from 330 to 210, and then the bats object turns
        // off.
        Host.Run(3.1f);
        Assert.Equal(330 - 6 * 20, Hp(far));
        Assert.False(sk[1].gameObject.activeSelf);
        // The bats were clicked 3.1 s earlier on a 30 s cooldown: 3.1 / 30 ≈ 0.103, inside 0.1 to
        // 0.11.
        Assert.InRange(Gauge(1), 0.1f, 0.11f);
        // The shotgun fired 0.3 + 3.1 + 16.7 = 20.1 s ago, which is past its 20 s cooldown, so its
        // gauge reads 1 again.
        Host.Run(16.7f);
        Assert.Equal(1, Gauge(0));
    }

    [Fact]
    public void BloodSeaHitsSlowsAndHealsThenIceRainHitsAndFreezes()
    {
        // Prepare runs first so that the two SetSkillLevel calls raise blood sea, skill[3], to the
        // level 1 the damages below assume; the figures show the level survives the Prepare inside
        // LoadSkills.
        Prepare();
        SkillDataStats.SetSkillLevel(SkillDataStats.skill[3][0]);
        SkillDataStats.SetSkillLevel(SkillDataStats.skill[3][0]);
        // blood sea level 1: 22 damage and 1 heal per target each 0.5 s for 4 s; ice level 0: 25 for 4 s
        LoadSkills(7, 3);
        SkeletonData a = Foe<Skeleton_09>(26), b = Foe<Skeleton_09>(32);
        // The hero drops from 500 to 400 so that the heals can show.
        hero.Hit(100);
        slot[1].SimulateClick();
        // One tick has landed after 0.6 s: a has lost 22 and b is slowed to fFreeze 0.1.
        Host.Run(0.6f);
        Assert.Equal(530 - 22, Hp(a));
        Assert.Equal(0.1f, b.fFreeze);
        // At 4.1 s the sea is gone: each foe took 8 ticks of 22, and the hero healed 1 per foe per
        // tick, giving 400 + 2 × 8 = 416; speed is back to fFreeze 1.
        Host.Run(3.5f);
        Assert.False(sk[3].gameObject.activeSelf);
        Assert.Equal(530 - 8 * 22, Hp(b));
        Assert.Equal(400 + 2 * 8, Hp(hero));
        Assert.Equal(1, a.fFreeze);

        // Ice fires from the left slot and holds fFreeze at 0 while it lasts; its 8 ticks of 25
        // add to the 176 damage from before.
        slot[0].SimulateClick();
        Host.Run(0.6f);
        Assert.Equal(0, a.fFreeze);
        Host.Run(3.5f);
        Assert.False(sk[7].gameObject.activeSelf);
        Assert.Equal(530 - 8 * 22 - 8 * 25, Hp(a));
        Assert.Equal(1, a.fFreeze);
    }

    [Fact]
    public void TornadoCarriesEnemiesAndLetsGoThenTheCarRamsUntilItsHpIsSpentAndBothPassTheHero()
    {
        LoadSkills(2, 8);
        // a at 10 and b at 20 are both in the tornado's path.
        SkeletonData a = Foe<Skeleton_09>(10), b = Foe<Skeleton_09>(20);
        int heroHp = Hp(hero);
        slot[0].SimulateClick();
        Host.Run(1.5f);
        // A knockback on b does not keep it out of the tornado, which switches it to the tornado
        // state.
        b.SendMessage("KnockBack"); // the tornado catches it mid-knockback
        Host.Run(0.5f);
        Assert.Equal(SkeletonData.ANIMSTATE.tornado, b._state);
        Assert.Equal(sk[2].transform, a.transform.parent);
        Assert.Equal(sk[2].transform, b.transform.parent);
        // Once the tornado ends, both foes are back under parent_Enemy and walking, a has been
        // carried to between 40 and 60 on x, and b has lost 40.
        Assert.True(Host.RunUntil(() => !sk[2].gameObject.activeSelf, 2));
        Assert.Equal(enemies.parent_Enemy, a.transform.parent);
        Assert.Equal(SkeletonData.ANIMSTATE.walk, a._state);
        Assert.InRange(a.transform.position.x, 40, 60);
        Assert.Equal(530 - 40, Hp(b));

        // car hp = damage 200, from x -30: the 80 hp skeleton costs 80, the hero at -10 nothing, the
        // 230 hp one (out of the hero's reach) the rest; the third is spared
        SkeletonData c = Foe<Skeleton_00>(-22), d = Foe<Skeleton_03>(30), e = Foe<Skeleton_00>(35);
        slot[1].SimulateClick();
        // The collider turning off marks the car's hp as spent; the object itself turns off up to
        // 3 s later.
        Assert.True(Host.RunUntil(() => !sk[8].GetComponent<Collider>().enabled, 8));
        Assert.Equal(new[] { -120, 30, 80 }, new[] { Hp(c), Hp(d), Hp(e) });
        Assert.Equal(heroHp, Hp(hero));
        Assert.True(Host.RunUntil(() => !sk[8].gameObject.activeSelf, 3));
    }

    [Fact]
    public void ClaymoreExplodesOnContactAndTheInterruptBarrierSoaksTheBlows()
    {
        LoadSkills(5, 4);
        SkeletonData far = Foe<Skeleton_05>(30), walker = Spawn<Skeleton_09>();
        walker.transform.position = new Vector3(5, walker.transform.position.y, walker.transform.position.z);
        slot[0].SimulateClick();
        // The mine drops exactly where the hero stands.
        Claymore mine = Object.FindObjectOfType<Claymore>();
        Assert.Equal(hero.transform.position, mine.transform.position);
        Host.Run(3); // the hero stands on it, the walker stops at his reach
        Assert.False(mine.go_ExplorerEffect.activeSelf);
        // A new foe at -14 reaches the mine within 0.1 s and sets it off.
        Foe<Skeleton_09>(-14);
        Assert.True(Host.RunUntil(() => mine.go_ExplorerEffect.activeSelf, 0.1f));
        // The blast reaches far at 30 for 100 damage, and the mine's renderer is switched off.
        Assert.Equal(330 - 100, Hp(far));
        Assert.False(mine.GetComponent<Renderer>().enabled);

        slot[1].SimulateClick();
        Interrupt barrier = Object.FindObjectOfType<Interrupt>();
        // The barrier is up after 1 s; over the next 3 s the walker's blows leave the hero's hp
        // unchanged and wear down the barrier's gauge instead.
        Host.Run(1);
        int hp = Hp(hero);
        Host.Run(3);
        Assert.Equal(hp, Hp(hero));
        Assert.InRange(barrier.pgb_Gauge.Value, 0.1f, 1 - 64 / 300f);
    }

    [Fact]
    public void SkillGaugeRefusesHalfFilledOrUnusableAndImmortalCountsDown()
    {
        LoadSkills(0, 6);
        slot[0].SimulateClick();
        // The immortal is refused in the same frame as the shotgun: its gauge stays at 1 and the
        // hero is not immortal.
        slot[1].SimulateClick();
        Assert.Equal(1, Gauge(1));
        Assert.False(hero.isImmortal);
        // 0.5 s later the immortal is accepted.
        Host.Run(0.5f);
        slot[1].SimulateClick();
        Assert.True(hero.isImmortal);
        // Its timer starts at 3, and a 100 hit leaves the hero at 500.
        Assert.Equal("3", immortal.txt_Timer.text);
        hero.Hit(100);
        Assert.Equal(500, Hp(hero));
        // After 1.05 s the timer shows 2; 2 s more ends immortality and hides the skill.
        Host.Run(1.05f);
        Assert.Equal("2", immortal.txt_Timer.text);
        Host.Run(2);
        Assert.False(hero.isImmortal);
        Assert.False(immortal.gameObject.activeSelf);

        // The shotgun fired 0.5 + 1.05 + 2 + 11.45 = 15 s ago: 15 / 20 = 0.75. A click at 0.75 is
        // refused and skills stay usable.
        Host.Run(11.45f);
        Assert.Equal(0.75f, Gauge(0), 2);
        slot[0].SimulateClick();
        Assert.True(hero.isPossibleSkill());
        // At 19.9 s the gauge is still short of full; at 20.1 s the click fires, the gauge empties
        // and isPossibleSkill turns false.
        Host.Run(4.9f);
        Assert.True(Gauge(0) < 1);
        Host.Run(0.2f);
        slot[0].SimulateClick();
        Assert.Equal(0, Gauge(0));
        Assert.False(hero.isPossibleSkill());

        LoadSkills(-1, 1); // the empty left slot's button hides; the right one fires the right skill
        Assert.False(slot[0].gameObject.activeSelf);
        slot[1].SimulateClick();
        Assert.True(sk[1].gameObject.activeSelf);
    }

    [Fact]
    public void PauseFreezesAndMutesResumeRetryAndQuitAndSpeedCycles()
    {
        Load(1, () =>
        {
            // OptionManager and its three buttons are added to the pause panel inside the load
            // callback, before the stage starts.
            var option = pause.AddComponent<OptionManager>();
            option.btn_Quit = Button("quit", pause);
            option.btn_ReGame = Button("regame", pause);
            option.btn_UnPause = Button("resume", pause);
        });
        // Select is lazy: the four clicks happen only when ToArray runs inside the assert, in
        // order, and each records the time scale and the sprite shown.
        var speeds = new[] { 1.3f, 1.6f, 1f, 1.3f }.Select(s =>
        {
            gameUI.btn_Speed.SimulateClick();
            return (Time.timeScale, gameUI.text_Speed.spriteNames[gameUI.text_Speed.spriteId]);
        });
        Assert.Equal(new[] { (1.3f, "speed_2"), (1.6f, "speed_4"), (1f, "speed_1"), (1.3f, "speed_2") }, speeds.ToArray());
        // Disabling and re-enabling the game UI keeps the chosen speed of 1.3.
        gameUI.enabled = false;
        gameUI.enabled = true;
        Assert.Equal(1.3f, Time.timeScale);

        float music = VolumeManager.volume_MUSIC, sound = VolumeManager.volume_SOUND, t = Time.time;
        gameUI.btn_Pause.SimulateClick();
        Assert.True(pause.activeSelf);
        // Ten steps while paused leave Time.time unchanged; music, sound and every registered
        // source sit at 0.
        Host.Step(10);
        Assert.Equal(t, Time.time);
        Assert.Equal((0f, 0f), (VolumeManager.volume_MUSIC, VolumeManager.volume_SOUND));
        Assert.All(VolumeManager.listSOUND, s => Assert.Equal(0, s.volume));
        // Resume hides the panel and restores the speed and both volumes.
        pause.GetComponent<OptionManager>().btn_UnPause.SimulateClick();
        Assert.False(pause.activeSelf);
        Assert.Equal((1.3f, music, sound), (Time.timeScale, VolumeManager.volume_MUSIC, VolumeManager.volume_SOUND));

        gameUI.btn_Pause.SimulateClick();
        // Retry restores speed and music, shows the loading overlay and disables the UI manager.
        pause.GetComponent<OptionManager>().btn_ReGame.SimulateClick();
        Assert.Equal((1.3f, music), (Time.timeScale, VolumeManager.volume_MUSIC));
        Assert.True(data.pf_Loading.activeSelf);
        Assert.False(tk2dUIManager.Instance.enabled);
        LoadingManager.inst.LoadingOff(); // as the next scene would
        // Past the first scene loaded, quitting loads _shop and then _main.
        pause.GetComponent<OptionManager>().btn_Quit.SimulateClick();
        Host.Step();
        Assert.Equal(new[] { "_shop", "_main" }, Host.LoadedScenes.Skip(1));
    }

    [Fact]
    public void ALifeRevivesTheHeroImmortalForFiveSecondsWithFullGauges()
    {
        Load(1);
        // A live enemy is needed here: with no enemy left, a revive wins the stage instead of
        // resuming it.
        Assert.True(Host.RunUntil(() => Live<SkeletonData>(enemies.parent_Enemy).Count > 0, 4));
        // The gauge is set part-empty to show that the revive refills it to 1.
        buttons[0].pgb_Gauge.Value = 0.2f;
        hero.Hit(10000);
        Assert.Equal(GAMESTATE.lose, game.gameState);
        Assert.True(revive.gameObject.activeSelf);
        Assert.Equal("x 5", revive.txt_Count.text);
        // Reviving spends a life (5 to 4, saved as "4"), hides the popup and resumes play with 500
        // hp.
        revive.btn_OK.SimulateClick();
        Assert.Equal("x 4", revive.txt_Count.text);
        Assert.Equal("4", LifeData.GetValue());
        Assert.False(revive.gameObject.activeSelf);
        Assert.Equal((GAMESTATE.game, 500, 1f), (game.gameState, Hp(hero), buttons[0].pgb_Gauge.Value));
        Assert.True(hero.isImmortal);
        Host.Step();
        Assert.True(hero.boneAnim.enabled);
        // The hero is still immortal at 4.9 s and no longer at 5.1 s.
        Host.Run(4.9f);
        Assert.True(hero.isImmortal);
        Host.Run(0.2f);
        Assert.False(hero.isImmortal);
    }

    [Fact]
    public void NoLivesOpensTheBloodShopAndAReviveWithNoEnemyLeftWins()
    {
        Prepare();
        // Lives change by a signed amount: -5 from the starting 5 leaves 0, so the count text is
        // empty.
        LifeData.SetValue("-5");
        Load(1, () =>
        {
            var shop = revive.go_BuyBlood.AddComponent<BloodShop>();
            shop.btn_Blood = new[] { Button("blood_5", revive.go_BuyBlood) };
            shop.btn_Back = Button("back", revive.go_BuyBlood);
        });
        hero.Hit(10000);
        Assert.Equal("", revive.txt_Count.text);
        // With no lives, OK opens the blood shop; the hero stays and the game stays lost.
        revive.btn_OK.SimulateClick();
        Assert.True(revive.go_BuyBlood.activeSelf);
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(GAMESTATE.lose, game.gameState);
        // Back closes the shop without showing the cash overlay.
        revive.go_BuyBlood.GetComponent<BloodShop>().btn_Back.SimulateClick();
        Assert.False(revive.go_BuyBlood.activeSelf);
        Assert.False(data.go_CashLoading.activeSelf);

        // Adding one life updates the count at once; reviving with no enemy left wins and spends
        // that life.
        LifeData.SetValue("1");
        Assert.Equal("x 1", revive.txt_Count.text);
        revive.btn_OK.SimulateClick();
        Assert.Equal((GAMESTATE.win, "0"), (game.gameState, LifeData.GetValue()));
        Assert.True(win.gameObject.activeSelf);
    }

    [Fact]
    public void EndlessStageLoopsCountTheScoreAndAFreeNamePostsIt()
    {
        using var server = Server();
        Load(50, () =>
        {
            EndlessTimer(ui);
            Ranking(server, blood.go_Lose);
            blood.go_IDMAKER = id;
        });
        Assert.Equal(("ENDLESS", "0"), (enemies.txt_Wave.text, EndressTimer.time));
        // The timer adds 10 for each full second.
        Host.Run(1.05f);
        Assert.Equal("10", EndressTimer.time);
        Assert.True(Host.RunUntil(() => Live<Skeleton_19>(enemies.parent_Enemy).Count > 0, 7));
        // A step first, then the score is read and the Skeleton_19 is killed in the same frame, so
        // only the kill's 205 separates the two values.
        Host.Step();
        int score = int.Parse(EndressTimer.time);
        Live<Skeleton_19>(enemies.parent_Enemy)[0].Hit(100000);
        Assert.Equal((score + 205).ToString(), EndressTimer.time);
        Assert.True(Host.RunUntil(() => Live<SkelArcher_08>(enemies.parent_Enemy).Count > 0, 7));

        hero.Hit(100000);
        // Declining the revive opens the name entry.
        revive.btn_NO.SimulateClick();
        Assert.True(id.gameObject.activeInHierarchy);
        string final = EndressTimer.time;
        Time.timeScale = 8; // fast-forward: the boss comes after 60 s, harder skeletons after 20
        // At 8× speed enemies keep spawning, up to Skeleton_20 and a single Skeleton_King, yet the
        // final score no longer changes.
        Assert.True(Host.RunUntil(() => Live<Skeleton_20>(enemies.parent_Enemy).Count > 0, 30));
        Assert.Contains("Hero_0", Host.Logs);
        Assert.Single(Live<Skeleton_King>(enemies.parent_Enemy));
        Time.timeScale = 1;
        Assert.Equal(final, EndressTimer.time);

        id.input_Text.Text = "hero";
        // The first OK shows go_Warning; the second posts final under "hero", closes the entry,
        // marks it complete and saves USERID.
        id.btn_OK.SimulateClick();
        Assert.True(Host.RunUntil(() => id.go_Warning.activeSelf, 2));
        id.btn_OK.SimulateClick();
        Assert.True(Host.RunUntil(() => !id.gameObject.activeSelf, 2));
        Assert.True(id.isComplete);
        Assert.Equal(final, server.Scores["hero"]);
        Assert.Equal("hero", PlayerPrefs.GetString("USERID"));
        Host.Run(0.2f);
        Assert.Null(Alert());
    }

    [Fact]
    public void EndlessTimerAddsTenPerFullSecondOfPlayOnlyOnStageFifty()
    {
        Load(50, () => EndlessTimer(ui));
        // The timer reaches 10 within 1.1 s; sixty more steps leave it at 10, and the step after
        // adds 10.
        Assert.True(Host.RunUntil(() => EndressTimer.time == "10", 1.1f));
        Host.Step(60);
        Assert.Equal("10", EndressTimer.time);
        Host.Step();
        Assert.Equal("20", EndressTimer.time);
        // A lost game stops the timer.
        game.gameState = GAMESTATE.lose;
        Host.Run(2);
        Assert.Equal("20", EndressTimer.time);

        // On stage 1 the timer object removes itself and kills add nothing; EndressTimer.time is
        // static, so it still reads 20 from the stage-50 run.
        Load(1, () => EndlessTimer(ui));
        Assert.False(Object.FindObjectOfType<EndressTimer>());
        var foe = Foe<Skeleton_00>(30);
        Host.Step();
        foe.Hit(1000);
        Host.Run(2);
        Assert.Equal("20", EndressTimer.time);
    }

    [Fact]
    public void NameEntryRefusesEmptyNamesBadWordsQuotesAndTakenNames()
    {
        using var server = Server();
        // A score already stored under "taken" makes that name refused as an existing user.
        server.Scores["taken"] = "10";
        Boot();
        Host.Build(() => Ranking(server));
        // OK with nothing typed asks for an id.
        id.btn_OK.SimulateClick();
        Assert.Equal("Please fill in the id.", Alert());
        foreach (string bad in new[] { "a'b", "fuck", "x;y", "q\"", "b\\" })
        {
            // The popup is hidden first so that Alert() reports only this word's message; each bad
            // word is cleared as soon as it is typed.
            alert.go_Pop.SetActive(false);
            id.input_Text.Text = bad;
            Assert.Equal("", id.input_Text.Text);
            Assert.StartsWith("words that can not be", Alert());
        }
        id.input_Text.Text = "taken";
        id.btn_OK.SimulateClick();
        Assert.True(Host.RunUntil(() => Alert() != null && Alert().Contains("existing user"), 2));
        Assert.False(id.go_Warning.activeSelf);

        // A free name only brings up the go_Warning confirmation, and editing the text hides it
        // again; nothing new reaches the server.
        id.input_Text.Text = "free";
        id.btn_OK.SimulateClick();
        Assert.True(Host.RunUntil(() => id.go_Warning.activeSelf, 2));
        id.input_Text.Text = "free2";
        Assert.False(id.go_Warning.activeSelf);
        Assert.Empty(server.Scores.Keys.Except(new[] { "taken" }));
    }

    [Fact]
    public void EndingScrollsFasterWhileHeldThenATapGoesToMain()
    {
        EndingManager end = null;
        Host.Build(() =>
        {
            end = Make<EndingManager>("Ending");
            end.tText = Child("text", end.gameObject).transform;
            end.vEndPosition = new Vector3(0, 100, 0);
            end.go_TouchScreen = Child("touch", end.gameObject, false);
        });
        // The text rises 15 per second while held and 3 when released: 15 after 1 s held, 18 after
        // 1 s more.
        Host.MouseDown(0);
        Host.Run(1);
        Assert.Equal(15, end.tText.position.y, 0);
        Host.MouseUp(0);
        Host.Run(1);
        Assert.Equal(18, end.tText.position.y, 0);
        Host.MouseDown(0);
        // Held down, the text reaches vEndPosition (100) within 6 s and go_TouchScreen appears.
        Assert.True(Host.RunUntil(() => end.go_TouchScreen.activeSelf, 6));
        Assert.Equal(100, end.tText.position.y);
        // Releasing and stepping loads nothing; a fresh press loads _main.
        Host.MouseUp(0);
        Host.Step(2);
        Assert.Empty(Host.LoadedScenes);
        Host.MouseDown(0);
        Host.Step(2);
        Assert.Equal(new[] { "_main" }, Host.LoadedScenes);
    }
}
