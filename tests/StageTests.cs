/*
 * Drives whole stage scenes frame by frame through the simulated Host (Run for seconds, Step for
 * frames, RunUntil with a timeout) and checks gameplay results against the scene objects that
 * GameScene exposes, such as hero, gate, enemies, game, win and blood. Prepare sets up state
 * before a Load. Load takes a zero-based stage index: Load(3) shows "WAVE 4", and a win there
 * saves "4". The Damage helper samples every skeleton's HP on each frame, so tests can check hit
 * sizes without hooking into combat code. Most tests load a stage and then call unit methods such
 * as Hit, SlowStart or SendMessage directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : GameScene
{
	// Runs until done (or max seconds), collecting every HP loss of an enemy, by enemy.
	List<int> Damage(Func<List<int>, bool> done, float max)
	{
		// Last HP seen per enemy. An enemy is only recorded on its first sighting, so its spawn HP
		// is never counted as a loss.
		var hp = new Dictionary<MonoBehaviour, int>();
		var lost = new List<int>();
		// RunUntil returns false on timeout, so a stage that never reaches done within max seconds
		// fails the test here.
		Assert.True(Host.RunUntil(() =>
		{
			foreach (var e in Foes())
			{
				// HP is kept as a string on both enemy kinds. The cast is only reached for
				// SkelArcherData because Foes keeps just these two types.
				int now = int.Parse(e is SkeletonData s ? s.iHP : ((SkelArcherData)e).iHP);
				// Only drops count, one entry per drop. For example, 80 then 55 adds 25. Heals and
				// unchanged frames add nothing.
				if (hp.TryGetValue(e, out int was) && now < was) lost.Add(was - now);
				hp[e] = now;
			}
			// done sees the list as it grows, so a caller can stop as soon as a given hit size
			// appears.
			return done(lost);
		}, max));
		return lost;
	}

	/// <summary>
	/// Limits the enemy parent's live components to the two kinds whose HP Damage can read.
	/// </summary>
	List<MonoBehaviour> Foes() => Live<MonoBehaviour>(enemies.parent_Enemy).Where(c => c is SkeletonData || c is SkelArcherData).ToList();

	/// <summary>
	/// Gives "" for a sprite with no names. Otherwise it gives the name at the current sprite id.
	/// </summary>
	static string Sprite(tk2dBaseSprite s) => s.spriteNames.Count > 0 ? s.spriteNames[s.spriteId] : "";

	[Fact]
	public void AStagePlaysItsWavesToAWinThatPaysAndSavesTheNextStage()
	{
		Prepare();
		// These two equips set the arrow and sword damage to the 25 and 42 checked below.
		CharacterItem.SetGunEquip(WeaponData.weapon[1][0]);
		CharacterItem.SetSwordEquip(WeaponData.weapon[6][0]);
		Load(3);
		float start = Time.time;
		Assert.Equal("WAVE 4", enemies.txt_Wave.text);
		Assert.Equal("25", hero.mData.dataArrowDamage.Descryption());
		Assert.Equal("42", hero.mData.dataAttackDamage.Descryption());
		Assert.Equal(1000, gate.hp);
		Host.Run(0.5f);

		float x = hero.transform.position.x;
		hero.MoveRight.Press();
		// Ten frames of pressing move the hero 5 units, and ten frames back return it to the same
		// x.
		Host.Step(10);
		hero.MoveRight.Release();
		Assert.Equal(x + 5, hero.transform.position.x, 3);
		hero.MoveLeft.Press();
		Host.Step(10);
		hero.MoveLeft.Release();
		Assert.Equal(x, hero.transform.position.x, 3);
		Assert.Equal(CharacterData.ANIMSTATE.idle, hero._state);

		// Each enemy is logged once, at first sighting, with its seconds since load and its x at
		// that moment.
		var seen = new List<(MonoBehaviour e, float t, float x)>();
		bool dropped = false;
		// The sampling runs until the game leaves its playing state, which has to happen within 40
		// seconds.
		var lost = Damage(l =>
		{
			dropped |= Live<ItemManager>(enemies.parent_item).Count > 0;
			foreach (var e in Foes().Where(e => !seen.Any(s => s.e == e)))
				seen.Add((e, Time.time - start, e.transform.position.x));
			return game.gameState != GAMESTATE.game;
		}, 40);
		float at = 0;
		// Expected spawns come from wave 3's data with respawn times summed as they go. Times 2
		// and 3 give "@2" and "@5". This works because at is changed inside the Select while
		// Assert.Equal enumerates it once, in order.
		Assert.Equal(RespawnData.dataWaves[3].listEnemy.Select(m => m.EnemyName.Descryption() + "@" + Math.Round(at += float.Parse(m.RespawnTime.Descryption()), 1)),
			seen.Select(s => s.e.GetType().Name + "@" + Math.Round(s.t, 1)));
		// Each enemy appeared at x 60 and had walked past 40 by the end.
		Assert.All(seen, s => Assert.True(s.x == 60 && s.e.transform.position.x < 40));
		// Only the two equipped hit sizes hurt enemies, arrow 25 and sword 42, however many hits
		// landed.
		Assert.Equal(new[] { 25, 42 }, lost.Distinct().OrderBy(d => d));

		Assert.Equal(GAMESTATE.win, game.gameState);
		Assert.True(win.gameObject.activeSelf);
		int prize = int.Parse(data.clearPrize.Descryption());
		// At least one item was live on the item parent at some point during the wave.
		Assert.True(prize >= 6 && dropped);
		Assert.Equal((prize + 220).ToString(), MoneyData.GetValue());
		Assert.Equal(MoneyData.GetValue(), win.txt_Point.text);
		// A win saves the next stage number, one past the displayed stage index.
		Assert.Equal("4", data.GetCurrentStage().Descryption());
		Assert.Empty(EnemyCheck.inst.listUnits);
		Assert.True(win.btn_Next.SimulateClick());
		Host.Step();
		Assert.Equal("_shop", Host.LoadedScenes.Last());
	}

	[Fact]
	public void WinningTheLastStagePaysItsPrizeAndOpensTheEnding()
	{
		// Index 49 is the last stage. Forcing the win state and showing the popup is enough to pay
		// its prize.
		Load(49);
		game.gameState = GAMESTATE.win;
		win.gameObject.SetActive(true);
		Assert.Equal(RespawnData.prize[49].Descryption(), MoneyData.GetValue());
		// The saved stage goes to 50, past the last index, and Next opens the ending instead of
		// the shop.
		Assert.Equal("50", data.GetCurrentStage().Descryption());
		Assert.True(win.btn_Next.SimulateClick());
		Host.Step();
		Assert.Equal("_ending", Host.LoadedScenes.Last());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheHerosDeathOrTheGatesFallEndsInADefeatThatPaysTheClearPrize(bool heroDies)
	{
		Load(1);
		// A known prize, stored encrypted like the game's own value, makes the defeat payout
		// checkable.
		data.clearPrize = "7".Encryption();
		if (heroDies)
		{
			// A fatal hit opens the revive offer, turns off movement input and sets lose before
			// the player declines.
			hero.Hit(10000);
			Assert.True(revive.gameObject.activeSelf);
			Assert.False(hero.MoveLeft.GetComponent<Collider>().enabled);
			Assert.Equal(GAMESTATE.lose, game.gameState);
			Assert.True(revive.btn_NO.SimulateClick());
		}
		else
		{
			// The gate starts at 1000 HP, so 999 damage leaves it standing and the last 1 point
			// ends the game.
			gate.Hit(999);
			Assert.Equal(GAMESTATE.game, game.gameState);
			gate.Hit(1);
		}
		Assert.Equal(GAMESTATE.lose, game.gameState);
		// The lose popup needs a frame to appear after the state change.
		Host.Step();
		Assert.True(blood.go_Lose.activeSelf);
		Assert.Equal("7", blood.txt_Point.text);
		Assert.Equal("7", MoneyData.GetValue());
		// A defeat pays the prize but keeps the same stage.
		Assert.Equal("1", data.GetCurrentStage().Descryption());
		Assert.True(blood.btn_Quit.SimulateClick());
		Host.Step();
		Assert.Equal("_main", Host.LoadedScenes.Last());
	}

	[Fact]
	public void PointsSummonAlliesThatFightAndHealAndDropsAreCollected()
	{
		Load(1);
		// Button order on the bar: 0 dog, 3 healer, 4 franken. Button 1 is used once below.
		RespawnButton dog = buttons[0], healer = buttons[3], franken = buttons[4];
		Host.Run(1);
		// Points build at about 3 per second, which is too few for a dog.
		Assert.InRange(PointTimer.GetPoint(), 2.9, 3.1);
		Assert.False(dog.btn_Gauge.SimulateClick());
		Assert.True(Host.RunUntil(() => PointTimer.GetPoint() > 20, 7));
		Host.Step(2);
		Assert.True(dog.btn_Gauge.SimulateClick());
		// The summon spends the points and empties the dog's gauge.
		Assert.InRange(PointTimer.GetPoint(), 0, 0.5);
		Assert.Equal(0, dog.pgb_Gauge.Value);
		var d = Live<PlayerDog>(allies.transform).Single();
		float x = d.transform.position.x;
		Host.Run(0.5f);
		Assert.True(d.transform.position.x > x);
		// Waits until some enemy loses exactly 15 HP, the size of the dog's hit.
		Damage(l => l.Contains(15), 15);
		d.Hit(1000);
		Assert.True(Host.RunUntil(() => !d.gameObject.activeSelf, 5));
		// a pool of two: the fallen dog is the first free, the third summon grows the pool by one
		for (int i = 0; i < 3; i++) PlayerRespawner.DogRespawn();
		Assert.True(d.gameObject.activeSelf);
		Assert.Equal(3, Live<PlayerDog>(allies.transform).Count);
		// Counting inactive children too shows that the pool now holds three dogs in all.
		Assert.Equal(3, allies.GetComponentsInChildren<PlayerDog>(true).Length);

		// Takes the next free item from the money pool rather than waiting for a real drop.
		var money = enemies.rc_Money.nextFree.GetComponent<ItemManager>();
		money.DropItem(Vector3.zero, "15");
		int prize = int.Parse(data.clearPrize.Descryption());
		// Clicking money adds its value to the stage prize and returns the item to the pool.
		Assert.True(money.btn_Item.SimulateClick());
		Assert.Equal(prize + 15, int.Parse(data.clearPrize.Descryption()));
		Assert.False(money.gameObject.activeSelf);
		var point = enemies.rc_Point.nextFree.GetComponent<ItemManager>();
		point.DropItem(Vector3.zero, "150");
		// A point item is collected without a click. Its 150 is clamped to the 125 cap.
		Host.Run(3.1f);
		Assert.False(point.gameObject.activeSelf);
		Assert.Equal(125, PointTimer.GetPoint());

		// Single & runs both clicks even if the first fails. Both summons succeed and clear their
		// availability flags.
		Assert.True(healer.btn_Gauge.SimulateClick() & franken.btn_Gauge.SimulateClick());
		Assert.False(game.isPossibleHealer || game.isPossibleFranken);
		// A negative use refills points back to the cap.
		PointTimer.UsePoint(-125);
		Host.Run(2.1f);
		// Both summons are refused with full points, so the refusal comes from the flags cleared
		// above, not from cost.
		Assert.False(healer.btn_Gauge.SimulateClick() | franken.btn_Gauge.SimulateClick());
		Assert.True(buttons[1].btn_Gauge.SimulateClick());
		// A product of 1 means exactly one healer and one franken exist.
		Assert.Equal(1, PlayerRespawner.GetHealerCount() * PlayerRespawner.GetFrankenCount());
		hero.Hit(300);
		int hp = int.Parse(hero.iHP);
		Host.Run(2);
		// With the hero left at 200 of 500, two seconds of healing add at least 24 and show the
		// heal effect.
		Assert.True(int.Parse(hero.iHP) >= hp + 20 + 4 && hero.go_HealEffect.activeSelf);
	}

	[Fact]
	public void TheTutorialRunsItsStepsInOrderThenTheStagePlaysOn()
	{
		Load(0);
		Assert.True(tuto0.gameObject.activeSelf);
		// A Next click after 2.5 seconds keeps the first step open. Only a click after a further
		// 0.6 seconds advances it.
		Host.Run(2.5f);
		tuto0.btn_Next.SimulateClick();
		Assert.True(tuto0.gameObject.activeSelf);
		Assert.Empty(Live<SkeletonData>(enemies.parent_Enemy));
		Host.Run(0.6f);
		tuto0.btn_Next.SimulateClick();
		Assert.True(tuto1.gameObject.activeSelf && tuto1.go_Left.activeSelf && !tuto0.gameObject.activeSelf);
		hero.MoveRight.Press();
		Host.Run(0.6f);
		Assert.True(tuto1.go_Right.activeSelf && !tuto1.go_Left.activeSelf);
		// After moving right, the right button is disabled so the step can only finish by moving
		// left.
		Assert.False(hero.MoveRight.GetComponent<Collider>().enabled);
		hero.MoveLeft.Press();
		Host.Run(0.6f);
		hero.MoveLeft.Release();
		Host.Step(8);
		Assert.False(tuto1.gameObject.activeSelf);
		// Closing the movement step turns the point timer and both move buttons back on.
		Assert.True(points.enabled && hero.MoveRight.GetComponent<Collider>().enabled);

		Assert.True(Host.RunUntil(() => tuto2.gameObject.activeSelf, 6));
		Assert.NotEmpty(hero.tTracker.targets);
		Assert.True(Host.RunUntil(() => tuto3.gameObject.activeSelf, 2.1f));
		// The skill step pauses time until its button is clicked, and the unit step does the same.
		Assert.Equal(0, Time.timeScale);
		Assert.True(tuto3.btn_Skill.SimulateClick());
		Assert.Equal(1, Time.timeScale);
		Assert.True(Host.RunUntil(() => tuto3.go_Unit.activeSelf, 2.1f));
		Assert.Equal(0, Time.timeScale);
		Assert.True(tuto3.btn_Unit.SimulateClick());
		Host.Step();
		// When the tutorial finishes, its object is destroyed, which Unity reports as == null.
		Assert.True(tuto == null && Time.timeScale == 1);
		Assert.True(Host.RunUntil(() => game.gameState == GAMESTATE.win, 30));
		// Winning the tutorial stage saves stage 1.
		Assert.Equal("1", data.GetCurrentStage().Descryption());
	}

	[Fact]
	public void SceneHelpersFollowTheHeroAndTheStage()
	{
		Prepare();
		// The stage key and value are both stored encrypted. A saved stage of 1 makes the loading
		// screen show 2 with the first clear mark lit.
		PlayerPrefs.SetString("stage".Encryption(), "1".Encryption());
		data.pf_Loading.SetActive(true);
		var loading = data.pf_Loading.GetComponent<LoadingManager>();
		Assert.Equal("2", loading.txt_Stage.text);
		Assert.Equal(new[] { true, false }, loading.go_Clear.Take(2).Select(g => g.activeSelf));
		// UI input stays off while loading is shown, and Load hides the screen and turns input
		// back on.
		Assert.False(tk2dUIManager.Instance.enabled);
		Load(1);
		Assert.False(data.pf_Loading.activeSelf);
		Assert.True(tk2dUIManager.Instance.enabled);
		Host.Run(0.5f);

		float z = spin.transform.eulerAngles.z;
		Host.Step(30);
		// Over 30 frames the spinner turns 25 degrees with z decreasing. Adding 360 before % keeps
		// the difference positive across the 0/360 wrap.
		Assert.Equal(25, (z - spin.transform.eulerAngles.z + 360) % 360, 2);
		// Samples the scale over 45 frames to catch the pulse's full range, 1 to 1.2.
		var pulse = Enumerable.Range(0, 45).Select(_ => { Host.Step(); return shake.transform.localScale.x; }).ToList();
		Assert.Equal(1.2f, pulse.Max(), 3);
		Assert.Equal(1, pulse.Min(), 3);
		Assert.Equal(new Vector3(1 / 60f, 1 / 60f, 1), font.transform.localScale);
		hero.MoveRight.Press();
		Host.Step(40);
		hero.MoveRight.Release();
		Host.Step();
		Assert.Equal(10, hero.transform.position.x, 3);
		// The camera follows the hero's x exactly, and each background layer ends at its own
		// offset.
		Assert.Equal(10, cam.transform.position.x, 3);
		Assert.Equal(new[] { 8.0, 5, 3, 2, -13 }, new[] { cam.backImage, cam.back2Image, cam.back3Image, cam.back4Image, cam.frontImage }
			.Select(t => Math.Round(t.position.x, 3)));

		// A cloud just short of -200 wraps to the far right within two frames.
		clouds.cloud[0].position = new Vector3(-199.99f, 0, 0);
		Host.Step(2);
		Assert.InRange(clouds.cloud[0].position.x, 358, 359);

		gate.Hit(10);
		Assert.True(gate.pgb_HP.gameObject.activeSelf);
		// 10 damage of 1000 gives 0.99. The bar hides itself about two seconds after the hit.
		Assert.Equal(0.99f, gate.pgb_HP.Value, 3);
		Host.Run(2.1f);
		Assert.False(gate.pgb_HP.gameObject.activeSelf);

		Assert.True(Host.RunUntil(() => Live<SkeletonData>(enemies.parent_Enemy).Count > 0, 3));
		Live<SkeletonData>(enemies.parent_Enemy)[0].Hit(1000);
		Host.Run(1.1f);
		// One killed skeleton moves the wave gauge to a quarter.
		Assert.Equal(0.25f, wave.pgb_Gauge.Value, 3);

		Assert.Equal("", Sprite(back.sprRoad));
		// The last stage swaps every background sprite to its "_f" set. Stage 1's road has no
		// names at all.
		Load(49, run: false);
		Assert.Equal(new[] { "bg_f", "road_f", "out-side_f", "static_f", "tree0_f" },
			new tk2dBaseSprite[] { back.sprBack, back.sprRoad, back.sprOutSide, back.sprStatic[0], back.sprTree0[0] }.Select(Sprite));
	}

	[Fact]
	public void HitDamagesHealsUpToTheMaximumAndADeathCountsOnce()
	{
		Load(1);
		var skel = Spawn<Skeleton_00>();
		var archer = Spawn<SkelArcher_00>();
		Host.Step();
		skel.transform.position = archer.transform.position = new Vector3(5, -6, 0);
		Assert.Equal(2, EnemyCheck.inst.listUnits.Count);
		skel.Hit(30);
		// The skeleton's max HP is 80: a hit of 30 leaves 50, and 50/80 = 0.625.
		Assert.Equal("50", skel.iHP);
		Assert.Equal(0.625f, skel.pgb_HP.Value);
		// A negative hit heals but stops at the maximum.
		skel.Hit(-100);
		Assert.Equal("80", skel.iHP);
		Assert.True(skel.go_HealEffect.activeSelf);
		// The second pass hits units that are already dead. The prize staying at 3 shows each
		// death pays only once.
		for (int i = 0; i < 2; i++)
		{
			skel.Hit(80);
			archer.Hit(50);
			Assert.Equal("3", data.clearPrize.Descryption());
			Assert.Empty(EnemyCheck.inst.listUnits);
		}
		Assert.Equal(SkeletonData.ANIMSTATE.die, skel._state);
		Host.Step();
		// After a frame, the dead units are gone from the hero's target tracker.
		Assert.DoesNotContain(hero.tTracker.targets, t => t.gameObject == skel.gameObject || t.gameObject == archer.gameObject);

		hero.Hit(100);
		Assert.Equal("400", hero.iHP);
		// The hero's maximum is 500, so an oversized heal leaves the HP ratio at exactly 1.
		hero.Hit(-1000);
		Assert.Equal("500", hero.iHP);
		Assert.Equal(1, hero.fHpPercent);
	}

	[Fact]
	public void ADragonOffScreenStillHitsWhatItTracks()
	{
		Load(1);
		var dragon = Spawn<Skeleton_Dragon>();
		dragon.fMoveSpeed = 0;
		Host.Step();
		// One frame on screen before the move to x -100, next to the gate at -104.
		dragon.transform.position = new Vector3(0, -6, 0);
		Host.Step();
		dragon.transform.position = new Vector3(-100, -6, 0);
		gate.transform.position = new Vector3(-104, -6, 0);
		Host.Step();
		// Off screen the dragon's renderer is off, yet the gate still takes damage.
		Assert.False(dragon.GetComponent<Renderer>().enabled);
		Host.Run(1);
		Assert.True(gate.pgb_HP.Value < 1);
	}

	[Fact]
	public void SlowsDoNotStackAndEndWithTheirClipSpeeds()
	{
		Load(1);
		var e = Spawn<Skeleton_00>();
		Host.Step();
		e.SlowStart(0.5f);
		// A second slow while slowed is ignored, so fFreeze stays 0.5 and the walk clip runs at
		// half of 30 fps.
		e.SlowStart(0.2f);
		Assert.Equal(0.5f, e.fFreeze);
		Assert.Equal(15, e.boneAnim["Walk"].fps);
		float x = e.transform.position.x;
		Host.Step(10);
		// Slowed walking covers 1 unit over 10 frames.
		Assert.Equal(x - 1, e.transform.position.x, 3);
		e.SlowEnd();
		Assert.Equal(30, e.boneAnim["Walk"].fps);
		e.Hit(1000);
		// A dead enemy can't be slowed, so fFreeze stays 1.
		e.SlowStart(0.5f);
		Assert.Equal(1, e.fFreeze);
	}

	[Fact]
	public void KnockBackPushesAnEnemyFiveBackButNotABoss()
	{
		Load(1);
		var e = Spawn<Skeleton_00>();
		var king = Spawn<Skeleton_King>();
		Host.Step();
		float x = e.transform.position.x, kx = king.transform.position.x;
		e.SendMessage("KnockBack");
		king.SendMessage("KnockBack");
		Assert.Equal(SkeletonData.ANIMSTATE.knockback, e._state);
		int frame = Host.Frame;
		// A knocked-back skeleton returns to walking once pushed 5 units back. The boss ignores
		// the push and keeps walking 0.2 per frame.
		Assert.True(Host.RunUntil(() => e._state == SkeletonData.ANIMSTATE.walk, 1));
		Assert.Equal(x + 5, e.transform.position.x, 3);
		Assert.Equal(kx - 0.2f * (Host.Frame - frame), king.transform.position.x, 3);
	}

	[Fact]
	public void CheckWinWaitsForEveryPoolAndPointsStayWithinTheirGauge()
	{
		Load(1);
		// CheckWin is true before the first spawn, false while a unit is live, and true again
		// after the kill is cleared, without ending the stage.
		Assert.True(enemies.CheckWin());
		Assert.True(Host.RunUntil(() => !enemies.CheckWin(), 4));
		Host.Step();
		Live<SkeletonData>(enemies.parent_Enemy)[0].Hit(1000);
		Assert.False(enemies.CheckWin());
		Assert.True(Host.RunUntil(() => enemies.CheckWin(), 5));
		Assert.Equal(GAMESTATE.game, game.gameState);

		PointTimer.UsePoint(-1000);
		// Points clamp to 0..125 in both directions. A full gauge shows Value 1 and the text
		// "125".
		Assert.Equal(125, PointTimer.GetPoint());
		Host.Run(1);
		Assert.Equal(1, points.pgb_Point.Value);
		Assert.Equal("125", points.txt_Point.text);
		PointTimer.UsePoint(1000);
		Assert.Equal(0, PointTimer.GetPoint());
	}
}
