/*
 * Tests the menu and shop by building the _main or _shop scene in code and clicking through it.
 * Wire gives a component a new child for each public GameObject, tk2d, SysFontText or Collider
 * field that is still null. The tests read back the PlayerPrefs values behind MoneyData, LifeData,
 * CharacterItem and the tables. A builder sets its own fields, such as mainObject or shopObject,
 * before calling Wire, because Wire skips fields that are set. Scenes are registered with
 * Host.RegisterScene so Application.LoadLevel can rebuild them. MoneyData.SetValue and
 * LifeData.SetValue add a signed amount, and the coin and life figures below depend on that.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests : GameScene
{
    // Points every unset GameObject, tk2d, SysFontText or Collider field of c at a new child, as the scene does.
    static T Wire<T>(T c) where T : Component
    {
        // GetFields without flags returns only public fields, so non-public fields are never
        // filled.
        foreach (var f in c.GetType().GetFields())
        {
            // Collider is abstract and cannot be added, so a Collider field gets a BoxCollider
            // instead.
            Type t = f.FieldType == typeof(Collider) ? typeof(BoxCollider) : f.FieldType;
            // Skipped: fields that already hold a value, arrays, and any type outside the list.
            if (f.GetValue(c) != null || t.IsArray || !(t == typeof(GameObject) || t.Name.StartsWith("tk2d") || t == typeof(SysFontText) || t == typeof(BoxCollider))) continue;
            GameObject g = Child(f.Name, c.gameObject);
            // A tk2dUIItem child also gets a BoxCollider before the item itself is added.
            if (t == typeof(tk2dUIItem)) g.AddComponent<BoxCollider>();
            // A GameObject field takes the child itself; any other field takes the new component
            // of its type.
            f.SetValue(c, t == typeof(GameObject) ? g : g.AddComponent(t));
        }
        return c;
    }

    /// <summary>
    /// Returns whether the target's tk2dUIItem accepted the click.
    /// </summary>
    static bool Click(GameObject g) => g.GetComponent<tk2dUIItem>().SimulateClick();
    static int Coins() => int.Parse(MoneyData.GetValue());
    /// <summary>
    /// Both the key and the value are encrypted; the shop shows the next wave, so Stage(3) reads as
    /// WAVE 4 and Stage(50) as EndLess.
    /// </summary>
    static void Stage(int n) => PlayerPrefs.SetString("stage".Encryption(), n.ToString().Encryption());

    // The `_main` scene: the menu, its panels and the volume sliders; the music object is kept across loads.
    static void MainScene()
    {
        Make<BgmManager>("Bgm").clip_BGM = new[] { new AudioClip("bgm", 100) };
        GameObject root = new GameObject("Main");
        MenuController m = Make<MenuController>("Menu", root);
        // Set before Wire(m), which would otherwise give mainObject a new child.
        m.mainObject = root;
        m.clip_Effect = new[] { new AudioClip("tap", 0.2f) };
        // Wire(m) must come first: it creates go_Credit, go_Option and ResetPopup, which the next
        // lines use.
        Wire(m);
        Wire(m.go_Credit.AddComponent<Credit>());
        Wire(Make<VolumeController>("Volume", m.go_Option));
        // The credit, ranking and reset popups start hidden; their buttons open them.
        m.go_Credit.SetActive(false); m.go_Rank.SetActive(false); m.ResetPopup.SetActive(false);
        Wire(root.AddComponent<MainManager>()).menuController = m;
    }

    static MenuController Menu()
    {
        // Registered so that Application.LoadLevel("_main") rebuilds the scene later; Build makes
        // it now, and the menu is found by type.
        Host.RegisterScene("_main", MainScene);
        Host.Build(MainScene);
        return UnityEngine.Object.FindObjectOfType<MenuController>();
    }

    // The `_game` scene as far as loading goes: SceneLoadManager turns the game root on.
    // The `_shop` scene: top bar (coin shop, package popup), bottom bar, and the given tab.
    static GameObject Shop(Action<GameObject> tab = null)
    {
        Make<BgmManager>("Bgm").clip_BGM = new[] { new AudioClip("bgm", 100) };
        GameObject root = new GameObject("Shop");
        root.AddComponent<ShopManager>();
        // Wire(top) creates go_PackageShop and go_ShopPop before the package manager is added;
        // both are then hidden.
        TopUIManager top = Wire(Make<TopUIManager>("Top", root));
        Wire(top.go_PackageShop.AddComponent<PackageManager>());
        top.go_PackageShop.SetActive(false); top.go_ShopPop.SetActive(false);
        var bottom = Make<BottomUIManager>("Bottom", root);
        // shopObject is set before Wire so it stays the root; the optional tab runs last, on the
        // finished root.
        bottom.shopObject = root;
        Wire(bottom);
        if (tab != null) tab(root);
        return root;
    }

    static WeaponItemManager Weapons(GameObject root)
    {
        var w = Wire(Make<WeaponItemManager>("Weapons", root));
        // animWeapon[0] shows the equipped gun and animWeapon[1] the equipped sword.
        w.animWeapon = new[] { Make<tk2dSpriteAnimator>("gunView", root), Make<tk2dSpriteAnimator>("swView", root) };
        w.weapon_Gun = new[] { "gun01", "gun02", "gun03" }.Select(id => Row(w, id)).ToArray();
        w.weapon_Sword = new[] { "sw01", "sw02", "sw03" }.Select(id => Row(w, id)).ToArray();
        // The buy and upgrade popups start hidden; tests reach them through PopupBuy.inst and
        // PopupUpgrade.inst.
        Wire(Make<PopupBuy>("PopupBuy", root)).go_Pop.SetActive(false);
        Wire(Make<PopupUpgrade>("PopupUpgrade", root)).go_Pop.SetActive(false);
        return w;
    }

    static WeaponState Row(WeaponItemManager w, string id)
    {
        var s = Wire(Make<WeaponState>(id, w.gameObject));
        s.itemName = s.itemTypeName = id;
        // The type comes from the id's first letter. go_Target holds three views picked by the
        // row's Index: 0 for sale, 1 owned, 2 at max. An Index of -1 hides all three.
        s.type = id[0] == 'g' ? WeaponState.WeaponType.GUN : WeaponState.WeaponType.SWORD;
        s.go_Target = Enumerable.Range(0, 3).Select(i => Make<tk2dUIItem>("target" + i, s.gameObject).gameObject).ToArray();
        return s;
    }

    /// <summary>
    /// The id is encrypted for the table lookup, and the stored price or damage is decrypted.
    /// </summary>
    static int Price(string id, int lv) => int.Parse(WeaponData.GetWeaponData(id.Encryption(), lv).price.Descryption());
    static string Damage(string id, int lv) => WeaponData.GetWeaponData(id.Encryption(), lv).damage.Descryption();
    /// <summary>
    /// Decrypts and parses a stored number.
    /// </summary>
    static int N(string encrypted) => int.Parse(encrypted.Descryption());

    [Fact]
    public void MenuIntroThenPlayLoadsGameAtStage0AndShopLater()
    {
        GameDataManager data = Prepare();
        RegisterGame();
        MenuController m = Menu();
        var main = m.mainObject.GetComponent<MainManager>();
        // Prepare returns the booted GameDataManager, which reports this as the first menu of the
        // run.
        Assert.True(data.isFirstLoad);
        // After 6 s the intro is over: the backdrop is white, the title has faded out and Play
        // sits at y 5.
        Host.Run(6);
        Assert.Equal(Color.white, main.sprBack.color);
        Assert.Equal(Color.clear, main.sprTitle.color);
        Assert.Equal(5, m.btn_Play.transform.localPosition.y, 2);

        // Play takes one click; a second one is refused.
        Assert.True(m.btn_Play.SimulateClick());
        Assert.False(m.btn_Play.SimulateClick());
        // m compares null once the load destroys the menu.
        Assert.True(Host.RunUntil(() => m == null, 2));
        // With no stage cleared, Play opens _game behind the loading overlay, and SceneLoadManager
        // has switched the game root on.
        Assert.Equal("_game", Host.LoadedScenes.Last());
        Assert.True(data.pf_Loading.activeSelf);
        Assert.True(SceneLoadManager.inst.onGameObject.activeSelf);

        // With stage 1 saved, returning to _main closes the overlay, enables the UI manager and
        // skips the intro, and Play opens _shop.
        Stage(1);
        Application.LoadLevel("_main");
        Host.Step(2);
        m = UnityEngine.Object.FindObjectOfType<MenuController>();
        Assert.False(data.pf_Loading.activeSelf);
        Assert.True(tk2dUIManager.Instance.enabled);
        Assert.Equal(Color.clear, m.mainObject.GetComponent<MainManager>().sprTitle.color);
        m.btn_Play.SimulateClick();
        Host.Run(0.5f);
        Assert.Equal("_shop", Host.LoadedScenes.Last());
    }

    [Fact]
    public void MenuPanelsMoveAndOpenAndIntroBringsTheMusicBack()
    {
        Boot();
        // _openning is registered so the intro button has a scene to load.
        Host.RegisterScene("_openning", () => Make<OpenningManager>("Openning"));
        MenuController m = Menu();
        Host.Run(6);
        // Option slides the main panel up by 41 and brings the option panel to 0; Back reverses
        // both.
        m.btn_Option.SimulateClick();
        Host.Run(3);
        Assert.Equal(41, m.go_Main.transform.position.y, 2);
        Assert.Equal(0, m.go_Option.transform.position.y, 2);
        m.btn_Back.SimulateClick();
        Host.Run(3);
        Assert.Equal(0, m.go_Main.transform.position.y, 2);
        Assert.Equal(-41, m.go_Option.transform.position.y, 2);

        m.btn_Credit.SimulateClick();
        Assert.True(m.go_Credit.activeSelf);
        m.btn_CreditBack.SimulateClick();
        Assert.False(m.go_Credit.activeSelf);
        // Ranking and reset only open their popups; community opens exactly one URL.
        m.btn_Ranking.SimulateClick();
        m.btn_ResetGame.SimulateClick();
        m.btn_Community.SimulateClick();
        Assert.True(m.go_Rank.activeSelf && m.ResetPopup.activeSelf);
        Assert.Single(Host.OpenedUrls);

        AudioSource bgm = BgmManager.inst.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        // Intro fades out the BGM within 3.5 s and loads _openning; a tap there removes it, the
        // BGM plays again and the menu is still present.
        m.btn_Intro.SimulateClick();
        Host.Run(3.5f);
        Assert.False(bgm.isPlaying);
        Assert.Equal("_openning", Host.LoadedScenes.Last());
        Host.MouseDown(0);
        Host.Step(2);
        Assert.Null(UnityEngine.Object.FindObjectOfType<OpenningManager>());
        Assert.True(bgm.isPlaying && m != null);
    }

    [Fact]
    public void CreditTapSequenceGrantsOnceAndOnlyInOrder()
    {
        GameDataManager data = Boot();
        MenuController m = Menu();
        m.btn_Credit.SimulateClick();
        Credit c = m.go_Credit.GetComponent<Credit>();
        // These seven taps in this order grant nothing; two more taps of btn_3 grant 1000000
        // coins, 15 lives and stage 50.
        foreach (var b in new[] { c.btn_0, c.btn_1, c.btn_1, c.btn_0, c.btn_1, c.btn_2, c.btn_3 }) b.SimulateClick();
        Assert.Equal("0", MoneyData.GetValue());
        c.btn_3.SimulateClick();
        c.btn_3.SimulateClick();
        Assert.Equal("1000000", MoneyData.GetValue());
        Assert.Equal("15", LifeData.GetValue());
        Assert.Equal("50", data.GetCurrentStage().Descryption());
    }

    [Fact]
    public void SlidersReachEveryRegisteredSourceAndMusicFades()
    {
        Boot();
        MenuController m = Menu();
        AudioSource bgm = BgmManager.inst.GetComponent<AudioSource>(), tap = m.GetComponent<AudioSource>();
        // The BGM starts near silence and fades up to full within 5.5 s.
        Host.Step();
        Assert.True(bgm.volume < 0.1f);
        Host.Run(5.5f);
        Assert.Equal(1, bgm.volume, 2);
        VolumeController v = m.GetComponentInChildren<VolumeController>();
        try
        {
            // The music slider sets the BGM source and the sound slider sets the menu's tap
            // source, both at once.
            v.scrMusic.Value = 0.25f;
            v.scrSound.Value = 0.5f;
            Assert.Equal(0.25f, bgm.volume);
            Assert.Equal(0.5f, tap.volume);

            var stage = Make<StageBGMManager>("StageBgm");
            stage.clip_BGM = new[] { new AudioClip("stage", 100) };
            // The stage BGM fades in to the music volume of 0.25 within 4.1 s; OffBGM fades it out
            // within 2.1 s and then calls back.
            stage.OnBGM();
            AudioSource s = stage.GetComponent<AudioSource>();
            Host.Run(4.1f);
            Assert.Equal(0.25f, s.volume, 2);
            bool done = false;
            stage.OffBGM(() => done = true);
            Host.Run(2.1f);
            Assert.True(done && !s.isPlaying);
            // OffBGM(true) on the menu BGM fades it to 0 and stops it; the sliders are put back to
            // 1 whatever happens.
            BgmManager.inst.OffBGM(true);
            Host.Run(3.1f);
            Assert.True(bgm.volume == 0 && !bgm.isPlaying);
        }
        finally { v.scrMusic.Value = v.scrSound.Value = 1; }
    }

    [Fact]
    public void ShopBarFollowsCoinsAndStageAndOffersThePackageDaily()
    {
        Boot();
        Stage(3);
        MoneyData.SetValue("70");
        Host.RegisterScene("_shop", () => Shop());
        Application.LoadLevel("_shop");
        Host.Step();
        TopUIManager top = TopUIManager.inst;
        Assert.Equal("70", top.txt_Coin.text);
        Assert.Equal("WAVE\n4", top.txt_Stage.text);
        // SetValue adds, so 70 - 20 = 50, and the coin label follows at once.
        MoneyData.SetValue("-20");
        Assert.Equal("50", top.txt_Coin.text);
        Assert.True(top.go_PackageShop.activeSelf);
        // The daily check hides the package and stores a date later than the current UTC time.
        top.go_PackageShop.GetComponent<PackageManager>().DailyCheckButton.SimulateClick();
        Assert.False(top.go_PackageShop.activeSelf);
        Assert.True(Convert.ToDateTime(PlayerPrefs.GetString("dailyPackage")) > DateTime.UtcNow);

        // At stage 50 the bar reads EndLess and the package stays hidden; Back returns to _main.
        Stage(50);
        Application.LoadLevel("_shop");
        Host.Step();
        top = TopUIManager.inst;
        Assert.Equal("EndLess", top.txt_Stage.text);
        Assert.False(top.go_PackageShop.activeSelf);
        top.btn_Back.SimulateClick();
        Host.Step();
        Assert.Equal("_main", Host.LoadedScenes.Last());
    }

    [Fact]
    public void WeaponsBuyEquipUpgradeToFourAndShortCoinsOpenTheCoinShopAndArmTheHero()
    {
        Prepare();
        Stage(8);
        MoneyData.SetValue("100000");
        WeaponItemManager w = null;
        Host.Build(() => Shop(r => w = Weapons(r)));
        WeaponState gun = w.weapon_Gun[1], sword = w.weapon_Sword[1];

        // go_Target[0] is the for-sale view; buying charges the level-0 price, equips gun02 and
        // shows its clip.
        Assert.True(Click(gun.go_Target[0]));
        Assert.Equal(Price("gun02", 0).ToString(), PopupBuy.inst.txt_Price.text);
        PopupBuy.inst.btn_Buy.SimulateClick();
        int left = 100000 - Price("gun02", 0);
        Assert.Equal(left, Coins());
        Assert.True(CharacterItem.CheckGunEquip("gun02".Encryption()));
        Assert.Equal(1, w.tgl_GunEquipCheck.SelectedIndex);
        Assert.Equal("gun02", w.animWeapon[0].clipName);
        // Four upgrades, each costing the price of the level reached; a fifth click is refused and
        // level 4 is saved.
        for (int lv = 1; lv <= 4; lv++)
        {
            Assert.True(Click(gun.go_Target[1]));
            PopupUpgrade.inst.btn_Upgrade.SimulateClick();
            left -= Price("gun02", lv);
        }
        Assert.False(Click(gun.go_Target[1]));
        Assert.Equal(left, Coins());
        Assert.Equal("4", PlayerPrefs.GetString("gun02".Encryption()).Descryption());

        // SetValue adds, so adding 10 - left leaves exactly 10 coins. That is too few, so Buy
        // opens the coin shop, closes the popup and charges nothing.
        MoneyData.SetValue((10 - left).ToString());
        Click(sword.go_Target[0]);
        PopupBuy.inst.btn_Buy.SimulateClick();
        Assert.True(TopUIManager.inst.go_ShopPop.activeSelf);
        Assert.False(PopupBuy.inst.go_Pop.activeSelf);
        Assert.Equal(10, Coins());
        Assert.Equal(0, sword.Index);

        // Adds 100000 to the 10; buying sw02 equips it, and choosing toggle 0 then equips sw01.
        MoneyData.SetValue("100000");
        Click(sword.go_Target[0]);
        PopupBuy.inst.btn_Buy.SimulateClick();
        Assert.Equal(1, w.tgl_SwordEquipCheck.SelectedIndex);
        w.tgl_SwordEquipCheck.SelectedIndex = 0;
        Assert.True(CharacterItem.CheckSwordEquip("sw01".Encryption()));
        Assert.Equal("sw01", w.animWeapon[1].clipName);

        // The loaded hero's damage is its level-0 base plus gun02 at level 4 and sw01 at level 0.
        Load(1);
        CharData lv0 = CharacterStats.GetCharacterData(hero.strType, 0);
        Assert.Equal(N(lv0.dataArrowDamage) + int.Parse(Damage("gun02", 4)), N(hero.mData.dataArrowDamage));
        Assert.Equal(N(lv0.dataAttackDamage) + int.Parse(Damage("sw01", 0)), N(hero.mData.dataAttackDamage));
    }

    [Fact]
    public void WeaponRowShowsLockedForSaleOwnedOrMaxView()
    {
        Boot();
        Stage(8);
        PlayerPrefs.SetString("gun01".Encryption(), "2".Encryption());
        PlayerPrefs.SetString("sw02".Encryption(), "4".Encryption());
        WeaponItemManager w = null;
        Host.Build(() => Shop(r => w = Weapons(r)));
        WeaponState locked = w.weapon_Gun[2], sale = w.weapon_Gun[1], owned = w.weapon_Gun[0], max = w.weapon_Sword[1];
        // gun03 needs a later stage: Index is -1, the lock text shows, and there is no price and
        // no target.
        Assert.Equal(-1, locked.Index);
        Assert.True(locked.txt_WaveLock.gameObject.activeSelf && !locked.txt_Price.gameObject.activeSelf);
        Assert.Equal("Need Clear\n16 Level", locked.txt_WaveLock.text);
        Assert.DoesNotContain(locked.go_Target, g => g.activeSelf);
        // Checks a row's view index, attack text, price text and whether its equip collider is on.
        Action<WeaponState, int, string, string, bool> view = (s, index, attack, price, equip) =>
        {
            Assert.Equal(index, s.Index);
            Assert.True(s.go_Target[index].activeSelf && !s.txt_WaveLock.gameObject.activeSelf);
            Assert.Equal(attack, s.txt_Attack.text);
            Assert.Equal(price, s.txt_Price.text);
            Assert.Equal(equip, s.EquipButtonCollider.enabled);
        };
        // For sale: no attack text, the level-0 price, no equip. Owned at level 2: its damage and
        // the level-3 price. At level 4, the max: no price.
        view(sale, 0, "", Price("gun02", 0).ToString(), false);
        view(owned, 1, Damage("gun01", 2), Price("gun01", 3).ToString(), true);
        view(max, 2, Damage("sw02", 4), "", true);
    }

    [Fact]
    public void SkillsUnlockByStageBuyUpgradeToMaxEquipAndUnequip()
    {
        Boot();
        Stage(3);
        SkillInfomanager k = null;
        Host.Build(() => Shop(r => k = Skills(r)));
        // The bats price at a given level, read from the skill table.
        Func<int, int> price = lv => int.Parse(SkillDataStats.GetSkillData("bats".Encryption(), lv).price.Descryption());
        // tornado unlocks at 5 (iUnLockLevel[2]), so at stage 3 it shows Index 3 and the lock
        // text, and Buy is refused.
        k.btn_Lock[2].SimulateClick();
        Assert.Equal(3, k.Index);
        Assert.Equal("Need Clear 5 Wave", k.txt_Unlock.text);
        Assert.False(k.btn_Buy.SimulateClick());

        SkillStats bats = k.btn_Skill[1].GetComponent<SkillStats>();
        // bats unlocks at 2: Index 0 with its level-0 price.
        k.btn_Lock[1].SimulateClick();
        Assert.Equal(0, k.Index);
        Assert.Equal(price(0).ToString(), k.txt_Price.text);
        // With no coins, buying opens the coin shop and the level stays -1.
        k.btn_Buy.SimulateClick();
        bats.buyPop.btn_Buy.SimulateClick();
        Assert.True(TopUIManager.inst.go_ShopPop.activeSelf);
        Assert.Equal("-1", SkillDataStats.GetSkillLevel(bats.type).Descryption());

        MoneyData.SetValue("1000000");
        int left = 1000000 - price(0);
        // Once bought, the lock is gone, Index is 1, and bats takes the right slot, saved as 1.
        k.btn_Buy.SimulateClick();
        bats.buyPop.btn_Buy.SimulateClick();
        Assert.False(bats.go_Lock.activeSelf);
        Assert.Equal(1, k.Index);
        Assert.Equal("1", CharacterItem.GetSkillRight().Descryption());
        // Upgrades until the button refuses, each costing the level reached; bats ends at level 7
        // with Index 2.
        for (int lv = 1; k.btn_Upgrade.SimulateClick(); lv++)
        {
            bats.upgradePop.btn_Upgrade.SimulateClick();
            left -= price(lv);
        }
        Assert.Equal(left, Coins());
        Assert.Equal("7", SkillDataStats.GetSkillLevel(bats.type).Descryption());
        Assert.Equal(2, k.Index);

        // Cancelling both slots empties the right one and hides its animator; tapping bats then
        // puts it in the left slot.
        k.btn_Cancle[1].SimulateClick();
        k.btn_Cancle[0].SimulateClick();
        Assert.Equal("-1", CharacterItem.GetSkillRight().Descryption());
        Assert.False(k.anim_Skill[1].gameObject.activeSelf);
        k.btn_Skill[1].SimulateClick();
        Assert.Equal("1", CharacterItem.GetSkillLeft().Descryption());
        Assert.Equal("1", k.anim_Skill[0].clipName);

        // reopened with the left slot empty: skill 0 takes it and is saved, unless it is on the right
        foreach (int right in new[] { 1, 0 })
        {
            // Reopening the tab fills an empty left slot with skill 0 and saves it, unless skill 0
            // already sits in the right slot.
            CharacterItem.SetSkillLeftEquip("-1".Encryption());
            CharacterItem.SetSkillRightEquip(right.ToString().Encryption());
            k.gameObject.SetActive(false);
            k.gameObject.SetActive(true);
            Assert.Equal(right == 1 ? "0" : "-1", CharacterItem.GetSkillLeft().Descryption());
            Assert.Equal(right == 1, k.anim_Skill[0].gameObject.activeSelf);
        }
    }

    static SkillInfomanager Skills(GameObject root)
    {
        // Both popups are shared by the three rows and start hidden.
        var buy = Wire(Make<SkillBuyPopup>("SkillBuy", root));
        var up = Wire(Make<SkillUpgradePopup>("SkillUp", root));
        buy.go_Pop.SetActive(false); up.go_Pop.SetActive(false);
        string[] ids = { "shotgun", "bats", "tornado" };
        var skills = Enumerable.Range(0, 3).Select(i =>
        {
            var s = Wire(Make<SkillStats>(i.ToString(), root));
            s.type = ids[i].Encryption();
            s.strInfo = ids[i];
            s.buyPop = buy; s.upgradePop = up;
            // go_Lock takes the row's name, which is its index.
            s.go_Lock.name = s.name;
            s.gameObject.AddComponent<tk2dSprite>();
            return s;
        }).ToArray();
        var k = Make<SkillInfomanager>("Skills", root);
        // The lists are set before Wire(k) so Wire leaves them alone; iUnLockLevel gives unlock
        // stages 0, 2 and 5 to the three skills.
        k.btn_Skill = skills.Select(s => s.gameObject.AddComponent<tk2dUIItem>()).ToArray();
        k.btn_Lock = skills.Select(s => s.go_Lock.AddComponent<tk2dUIItem>()).ToArray();
        k.go_SkillStats = skills.Select(s => s.go_Stats).ToArray();
        k.anim_Skill = new[] { Make<tk2dSpriteAnimator>("left", root), Make<tk2dSpriteAnimator>("right", root) };
        k.btn_Cancle = new[] { Make<tk2dUIItem>("0", root), Make<tk2dUIItem>("1", root) };
        k.go_Button = Enumerable.Range(0, 4).Select(i => Child("button" + i, k.gameObject)).ToArray();
        // go_Button[0] carries the buy item and go_Button[1] the upgrade item.
        k.btn_Buy = k.go_Button[0].AddComponent<tk2dUIItem>();
        k.btn_Upgrade = k.go_Button[1].AddComponent<tk2dUIItem>();
        k.iUnLockLevel = new[] { 0, 2, 5 };
        return Wire(k);
    }

    [Fact]
    public void HeroRowLevelsUpToItsCapTakingThePriceAndTheStageHeroGetsIt()
    {
        Prepare();
        MoneyData.SetValue("100000000");
        PlayerShopItem h = null;
        Host.Build(() => Shop(r =>
        {
            h = Make<PlayerShopItem>("Hero", r);
            // The row is for the first hero in the character table.
            h.type = CharacterStats.player[0][0];
            h.upgradePop = Wire(Make<PlayerShopUpgradePopup>("HeroUp", r));
            h.upgradePop.go_Pop.SetActive(false);
            Wire(h);
        }));
        Func<int, CharData> row = lv => CharacterStats.GetCharacterData(h.type, lv);
        int left = Coins(), lv = 0;
        // Upgrades until refused; each popup shows the next level's price, and the upgrade charges
        // it. The loop stops at 14.
        while (h.btn_Upgrade.SimulateClick())
        {
            Assert.Equal(row(++lv).dataPrice.Descryption(), h.upgradePop.txt_Price.text);
            h.upgradePop.btn_Upgrade.SimulateClick();
            left -= N(row(lv).dataPrice);
        }
        Assert.Equal(14, lv);
        Assert.Equal("14", CharacterStats.GetLevel(h.type).Descryption());
        Assert.Equal(left, Coins());
        Assert.Equal("Lv " + row(14).dataLevel.Descryption(), h.txt_Level.text);

        // The loaded hero carries the level and max hp of the level-14 row.
        Load(1);
        Assert.Equal(row(14).dataLevel, hero.mData.dataLevel);
        Assert.Equal(row(14).dataMaxHP, hero.mData.dataMaxHP);
    }

    [Fact]
    public void AdRewardShowsAndPaysTheStageRewardOnlyForAFinishedVideo()
    {
        Boot();
        Host.RegisterScene("_shop", () => Shop());
        Application.LoadLevel("_shop");
        Host.Step();
        BottomUIManager b = UnityEngine.Object.FindObjectOfType<BottomUIManager>();
        // At the starting stage the reward reads 50.
        Assert.Equal("50", b.AdMovieRewardText.Text);
        try
        {
            // A skipped video pays nothing and a finished one pays 50; nextResult goes back to
            // Finished afterwards.
            Advertisement.nextResult = ShowResult.Skipped;
            b.btn_AdMovie.SimulateClick();
            Assert.Equal(0, Coins());
            Advertisement.nextResult = ShowResult.Finished;
            b.btn_AdMovie.SimulateClick();
            Assert.Equal(50, Coins());

            // At stage 50 the reward is 4125, added on top: 50 + 4125 = 4175.
            Stage(50);
            Application.LoadLevel("_shop");
            Host.Step();
            b = UnityEngine.Object.FindObjectOfType<BottomUIManager>();
            Assert.Equal("4125", b.AdMovieRewardText.Text);
            b.btn_AdMovie.SimulateClick();
            Assert.Equal(4175, Coins());
        }
        finally { Advertisement.nextResult = ShowResult.Finished; }
    }

    [Fact]
    public void StartFromTheShopLoadsTheGameBehindTheOverlay()
    {
        GameDataManager data = Prepare();
        Stage(3);
        RegisterGame();
        GameObject shop = null;
        Host.Build(() => shop = Shop());
        Host.Step();
        // Start shows the overlay with the next wave, 4, and destroys the shop within 1 s; the
        // game root turns on, and the overlay closes once the game state reaches game.
        shop.GetComponentInChildren<BottomUIManager>().btn_Start.SimulateClick();
        Assert.True(data.pf_Loading.activeSelf);
        Assert.Equal("4", LoadingManager.inst.txt_Stage.text);
        Assert.True(Host.RunUntil(() => shop == null, 1));
        Assert.True(SceneLoadManager.inst.onGameObject.activeSelf);
        Assert.True(Host.RunUntil(() => game.gameState == GAMESTATE.game, 5));
        Assert.False(data.pf_Loading.activeSelf);
    }

    [Fact]
    public void LivesStopAtZero()
    {
        Boot();
        // SetValue adds to the starting 5 and stops at 0: 5 - 2 = 3, and 3 - 9 gives 0.
        LifeData.SetValue("-2");
        Assert.Equal("3", LifeData.GetValue());
        LifeData.SetValue("-9");
        Assert.Equal("0", LifeData.GetValue());
    }
}
