/*
 * Drives the user-controlled hero. Start scales HP regeneration by level and adds the equipped
 * sword and gun damage to the base stats; OnEnable resets HP, hooks up the move buttons, audio and
 * animation callbacks, and starts regeneration. Each frame, Update picks melee within 13 units or
 * a shot beyond that, each behind its own cooldown, while the animation callbacks FindTarget and
 * AttackEnemy deliver the damage. SkillShotGun arms a flag that the next Shot trigger spends on
 * every tracked target. Hit handles low-HP feedback and the switch to the lose state.
 */
using System.Collections;
using UnityEngine;
using SmoothMoves;


public class Player : CharacterData
{

    /// <summary>
    /// Movement lock: a walk handler only acts when the state is idle or already its own direction,
    /// so holding one button blocks the other until WalkEnd resets the state to idle.
    /// </summary>
    public enum movestate : int
    {
        left = 0,
        right = 1,
        idle = 2
    }

    public tk2dButton MoveLeft;
    public tk2dButton MoveRight;

    public Camera UICamera;

    public GameObject go_ShotEffect;

    public GameObject go_SkillShotGunEffect;

    /// <summary>
    /// Extra damage of the armed shotgun skill. SkillShotGun copies it from the skill data, and the
    /// next Shot trigger reads it through Descryption.
    /// </summary>
    private string ShotgunDamage;

    public TargetTracker tSkillTracker;

    private movestate moveState = movestate.idle;

    public BloodEffect eff_Blood;

    public GameObject go_bloodPopup;

    public Transform go_ImmortalTimer;

    public AudioClip[] clipSkill;

    public AudioClip clip_Dying;

    public int iHpRegenPerSecondsInitValue;

    public float fHPGrownValue;

    private AudioSource source_Skill;

    private AudioSource source_Dying;

    /// <summary>
    /// Set by SkillShotGun and cleared when the Shot trigger consumes it. While it is set, walking
    /// is blocked, isPossibleSkill returns false, and the next shot hits every tracked target.
    /// </summary>
    private bool isShotGun;

    private string currentSwordWeapon;

    public override void Start()
    {
        base.Start();

        // Multiplies the inspector value by fHPGrownValue once per level above 1. With 10, 1.1 and
        // level 3, 10 × 1.1² = 12.1 rounds to 12; at level 1 the value stays 10.
        iHpRegenPerSecondsInitValue = (int)System.Math.Round(iHpRegenPerSecondsInitValue * System.Math.Pow(fHPGrownValue, System.Double.Parse(mData.dataLevel.Descryption()) - 1));

        // Follow-ups for the Attack, Shot and Skill clips, each naming Idle and the delay state,
        // which WaitForQueued applies after the current clip's length.
        attackNext = new QueuedPlay("Attack", "Idle", ANIMSTATE.delay);
        shotNext = new QueuedPlay("Shot", "Idle", ANIMSTATE.delay);
        skillNext = new QueuedPlay("Skill", "Idle", ANIMSTATE.delay);

        // Kept so that AttackStart, AttackEnd and ChangeAnim can swap between this sword texture
        // and its "_effect" variant.
        currentSwordWeapon = CharacterItem.GetSwordData().Descryption();

        boneAnim.SwapBoneTexture("Gun", "Ch", "gun01", "Ch", CharacterItem.GetGunData().Descryption());
        boneAnim.SwapBoneTexture("Sword", "Ch", "none", "Ch", currentSwordWeapon);

        // Custom Weapon Check
        WeaponDataArr weapon_gun = WeaponData.GetWeaponData(CharacterItem.GetGunData(),
            int.Parse(PlayerPrefs.GetString(CharacterItem.GetGunData(), "0".Encryption()).Descryption()));
        // Each weapon's upgrade level is read from PlayerPrefs under the weapon's key, with the
        // Encryption of "0" as the default. Its Descryption is parsed with int.Parse, which throws
        // on a non-numeric value.
        WeaponDataArr weapon_sword = WeaponData.GetWeaponData(CharacterItem.GetSwordData(),
            int.Parse(PlayerPrefs.GetString(CharacterItem.GetSwordData(), "0".Encryption()).Descryption()));

        // Weapon damage is added on top of the base stats, sword to melee and gun to shots. For
        // example, base 20 plus sword 5 is stored back as the Encryption of "25". Start runs once
        // per component, so the sum is not added again on re-enable.
        mData.dataAttackDamage = (int.Parse(mData.dataAttackDamage.Descryption()) + int.Parse(weapon_sword.damage.Descryption())).ToString().Encryption();
        mData.dataArrowDamage = (int.Parse(mData.dataArrowDamage.Descryption()) + int.Parse(weapon_gun.damage.Descryption())).ToString().Encryption();

        // Stage "0" starts TutorialOn, which polls once per frame until an enemy is tracked and
        // then opens the tutorial once.
        if (MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption() == "0")
        {
            StartCoroutine("TutorialOn");
        }
    }

    public override void VoiceOn()
    {
        if (MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.game)
        {
            SoundPlayManager.playClip(source_Skill, clipSkill[Random.Range(0, clipSkill.Length)]);
        }
    }

    public override void OnEnable()
    {
        tTargetable.enabled = true;

        // The audio sources are added once and reused on later enables. Only the dying source
        // loops, so it keeps playing while HP stays low.
        if (source_Skill == null)
        {
            source_Skill = gameObject.AddComponent<AudioSource>();
        }
        if (source_Dying == null)
        {
            source_Dying = gameObject.AddComponent<AudioSource>();
        }

        source_Dying.loop = true;
        source_Dying.playOnAwake = false;

        VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
        VolumeManager.AddVolumeController(source_Skill, SOUNDTYPE.SOUND);
        VolumeManager.AddVolumeController(source_Dying, SOUNDTYPE.SOUND);

        // Respawn Position
        respawnPosition.x = tMyTrans.position.x;
        respawnPosition.y = tMyTrans.position.y;
        // The current x and y are kept, but z is forced to 0.
        respawnPosition.z = 0;
        tMyTrans.position = respawnPosition;

        // Animation user triggers go to FindTarget and collider triggers go to AttackEnemy; these
        // two callbacks are where this class deals damage.
        boneAnim.RegisterUserTriggerDelegate(FindTarget);
        boneAnim.RegisterColliderTriggerDelegate(AttackEnemy);

        MonoSingleton<PlayerCheck>.inst.AddUnit(tMyTrans);

        MoveLeft.GetComponent<Collider>().enabled = true;
        MoveRight.GetComponent<Collider>().enabled = true;

        // Each auto-fire event moves the player one step, and releasing either button calls
        // WalkEnd.
        MoveLeft.ButtonAutoFireEvent += WalkingLeft;
        MoveRight.ButtonAutoFireEvent += WalkingRight;

        MoveLeft.ButtonUpEvent += WalkEnd;
        MoveRight.ButtonUpEvent += WalkEnd;

        // HP and the bar are restored to full on every enable, so a reused object comes back
        // healthy.
        iHP = mData.dataMaxHP.Descryption();

        state = ANIMSTATE.idle;

        isShotGun = false;

        pgb_HP.Value = 1;

        tSkillTracker.gameObject.SetActive(false);

        // The enemy respawn point's x is the right-hand limit for WalkingRight.
        fDeadLine = MonoSingleton<GameInterface>.inst.managerEnemyRespawner.respawnPosition.x;

        StartCoroutine("HpRegeneration");
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MoveLeft.ButtonAutoFireEvent -= WalkingLeft;
        MoveRight.ButtonAutoFireEvent -= WalkingRight;
        MoveLeft.ButtonUpEvent -= WalkEnd;
        MoveRight.ButtonUpEvent -= WalkEnd;
        VolumeManager.RemoveVolumeController(source_Dying, SOUNDTYPE.SOUND);
        VolumeManager.RemoveVolumeController(source_Skill, SOUNDTYPE.SOUND);
    }

    public override IEnumerator WaitForQueued(QueuedPlay next)
    {
        float time = boneAnim[next.currentClipName].length;
        yield return new WaitForSeconds(time);
        boneAnim.Play(next.nextClipName);
        state = next.nextState;
    }

    public override void Update()
    {
        if (Time.timeScale == 0)
            return;

        // Outside play and the tutorial, a living player idles after a loss and otherwise holds
        // the skill state.
        if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game && _state != ANIMSTATE.die && MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.tutorial)
        {
            if (MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.lose)
                state = ANIMSTATE.idle;
            else
                state = ANIMSTATE.skill;
            
            return;
        }

        if (_state == ANIMSTATE.die)
        {
            // A dead player is pinned to its x and y. Once the death clip ends, the mesh lerps
            // toward outColor by a factor that grows by 0.1 per second, and the object is
            // deactivated when alpha reaches 0.01 or below.
            diePosition.x = tMyTrans.position.x;
            diePosition.y = tMyTrans.position.y;
            tMyTrans.position = diePosition;
            if (!boneAnim.isPlaying)
            {
                boneAnim.updateColors = true;
                fDisAppearTime += Time.deltaTime * 0.1f;
                boneAnim.mMeshColor = Color.Lerp(boneAnim.mMeshColor, outColor, fDisAppearTime);
                if (boneAnim.mMeshColor.a <= 0.01f)
                {
                    boneAnim.updateColors = false;
                    this.gameObject.SetActive(false);
                }
            }
            return;
        }

        // Both cooldowns tick down every frame, even while walking, because the walk check comes
        // after this step.
        fAttackdelayTime -= Time.deltaTime;
        fArrowdelayTime -= Time.deltaTime;

        if (_state == ANIMSTATE.walk)
            return;

        if (fAttackdelayTime > 0 && fArrowdelayTime > 0)
            return;


        // Auto-combat starts only when no attack or shot is in progress, and enemies to the left
        // of the player are ignored.
        if (tTracker.targets.Count > 0 && _state != ANIMSTATE.attack && _state != ANIMSTATE.shot)
        {
            tAttackTarget = CheckNearEnemy();

            if (tAttackTarget.position.x < tMyTrans.position.x)
                return;

            // An enemy 10 units away is meleed and one 20 units away is shot. A running melee
            // cooldown also blocks the shot, so a near enemy is never shot.
            if (CheckNearCount())
            {
                if (fAttackdelayTime > 0)
                    return;
                state = ANIMSTATE.attack;
            }
            else
            {
                if (fArrowdelayTime > 0)
                    return;
                state = ANIMSTATE.shot;
            }
        }
    }

    public void WalkingLeft(tk2dButton source)
    {
        // Walking is refused during the skill or death state, while the game is paused, while the
        // shotgun is armed, and in any game state other than game, including the tutorial.
        if (_state == ANIMSTATE.skill || _state == ANIMSTATE.die || Time.timeScale == 0 || isShotGun || MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game)
            return;

        // The left-hand limit is 5 units past the stage's starting point.
        if (tMyTrans.position.x < MonoSingleton<GameInterface>.inst.startingPoint + 5.0f)
            return;

        if (moveState == movestate.idle || moveState == movestate.left)
        {
            moveState = movestate.left;
            // A -1 x scale mirrors the character to face left, and the immortal timer gets the
            // same scale while it is shown.
            tMyTrans.localScale = new Vector3(-1, 1, 1);

            // Step size is per event, not per second: fMoveSpeed 0.5 with Fps.moveSpeed 1 and a
            // time scale of 1 moves 0.5 units on each call.
            tMyTrans.Translate(Vector3.left * fMoveSpeed * MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale);

            if (go_ImmortalTimer.gameObject.activeSelf)
                go_ImmortalTimer.localScale = tMyTrans.localScale;

            state = ANIMSTATE.walk;
        }
    }

    public void WalkingRight(tk2dButton source)
    {
        if (_state == ANIMSTATE.skill || _state == ANIMSTATE.die || Time.timeScale == 0 || isShotGun || MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game)
            return;

        if (tMyTrans.position.x > fDeadLine)
            return;

        if (moveState == movestate.idle || moveState == movestate.right)
        {
            moveState = movestate.right;
            tMyTrans.localScale = Vector3.one;

            tMyTrans.Translate(Vector3.right * fMoveSpeed * MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale);

            if (go_ImmortalTimer.gameObject.activeSelf)
                go_ImmortalTimer.localScale = Vector3.one;

            state = ANIMSTATE.walk;
        }
    }

    private void WalkEnd(tk2dButton source)
    {
        // The direction lock is released even when the rest of the method is skipped, so a walk
        // can start again once the blocking state ends.
        moveState = movestate.idle;

        if (_state == ANIMSTATE.skill || _state == ANIMSTATE.die || isShotGun)
            return;

        tMyTrans.localScale = Vector3.one;

        if (go_ImmortalTimer.gameObject.activeSelf)
            go_ImmortalTimer.localScale = Vector3.one;

        state = ANIMSTATE.idle;
    }

    private bool CheckNearCount()
    {
        // Melee range is a horizontal gap under 13 units, so a gap of 12.9 counts as near and a
        // gap of 13 does not.
        if (Mathf.Abs(tAttackTarget.position.x - tMyTrans.position.x) < 13f)
            return true;

        return false;
    }

    public override void FindTarget(UserTriggerEvent userTriggerEvent)
    {
        if (userTriggerEvent.tag == "Shot")
        {
            // A normal shot hits only tAttackTarget and starts the shot cooldown. Turning the
            // effect object off and on restarts it even if it was still active.
            if (!isShotGun)
            {
                SoundPlayManager.playClip(source_Effect, clip_Shot[Random.Range(0, clip_Shot.Length)]);

                go_ShotEffect.SetActive(false);
                go_ShotEffect.SetActive(true);

                tAttackTarget.transform.SendMessage("Hit", int.Parse(mData.dataArrowDamage.Descryption()), SendMessageOptions.DontRequireReceiver);
                fArrowdelayTime = System.Single.Parse(mData.dataShotdelayTime.Descryption());
            }
            else
            {
                CameraMove.CameraScaleTween();

                go_SkillShotGunEffect.SetActive(false);
                go_SkillShotGunEffect.SetActive(true);

                // The armed shotgun hits every tracked target for shot damage plus the skill's
                // extra damage (25 + 40 = 65 each, for example) and then disarms. This branch
                // leaves the shot cooldown unchanged.
                for (int i = 0; i < tTracker.targets.Count; i++)
                {
                    tTracker.targets[i].transform.SendMessage("Hit",
                        int.Parse(mData.dataArrowDamage.Descryption()) + int.Parse(ShotgunDamage.Descryption()),
                        SendMessageOptions.DontRequireReceiver);
                }
                isShotGun = false;
            }
        }
        else if (userTriggerEvent.tag == "Attack")
        {
            SoundPlayManager.playClip(source_Effect, clip_Attack[Random.Range(0, clip_Attack.Length)]);
        }
        else if (userTriggerEvent.tag == "AttackStart")
        {
            // AttackStart shows the "_effect" variant of the sword texture, and AttackEnd restores
            // the plain one.
            boneAnim.SwapBoneTexture("Sword", "Ch", "none", "Ch", currentSwordWeapon + "_effect");
        }
        else if (userTriggerEvent.tag == "AttackEnd")
        {
            boneAnim.SwapBoneTexture("Sword", "Ch", "none", "Ch", currentSwordWeapon);
        }
    }

    public override void ChangeAnim(CharacterData.ANIMSTATE pre, CharacterData.ANIMSTATE next)
    {
        // Leaving the attack state restores the plain sword texture, so an attack cut off before
        // AttackEnd does not keep the effect texture.
        switch (pre)
        {
            case ANIMSTATE.attack:
                boneAnim.SwapBoneTexture("Sword", "Ch", "none", "Ch", currentSwordWeapon);
                break;
        }
    }

    public override void AttackEnemy(ColliderTriggerEvent ColliderEvent)
    {
        // Damage lands only on trigger enter of the Attack collider against a capsule collider
        // whose transform is the current target. The melee cooldown starts only on such a hit.
        if (ColliderEvent.tag == "Attack" && ColliderEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.TRIGGER_ENTER
            && ColliderEvent.otherCollider.GetType() == typeof(CapsuleCollider)
            && ColliderEvent.otherCollider.transform == tAttackTarget)
        {
            ColliderEvent.otherCollider.SendMessage("Hit", int.Parse(mData.dataAttackDamage.Descryption()), SendMessageOptions.DontRequireReceiver);
            ColliderEvent.otherCollider.SendMessage("KnockBack", SendMessageOptions.DontRequireReceiver);

            fAttackdelayTime = System.Single.Parse(mData.dataAttackdelayTime.Descryption());
        }
    }

    public bool isPossibleSkill()
    {
        if (isShotGun)
            return false;

        return true;
    }

    public void SkillShotGun(ref SkillDataArr data)
    {
        // Facing is set to the right, and the state passes through idle before shot, so the shot
        // starts from idle whatever the state was before. The Shot trigger then fires the shotgun.
        isShotGun = true;

        tMyTrans.localScale = Vector3.one;

        state = ANIMSTATE.idle;
        state = ANIMSTATE.shot;
        ShotgunDamage = data.damage;
    }

    public override void Hit(int damage)
    {
        base.Hit(damage);

        // Below 30% HP but above 0, the blood effect is shown with the HP fraction and the looping
        // dying sound starts. At 30% or more, or at exactly 0, the sound stops.
        if (pgb_HP.Value < 0.3f && pgb_HP.Value != 0)
        {
            eff_Blood.gameObject.SetActive(true);
            eff_Blood.OnEffect(pgb_HP.Value);

            if (!source_Dying.isPlaying)
            {
                SoundPlayManager.playClip(source_Dying, clip_Dying);
            }
        }
        else if (source_Dying.isPlaying)
        {
            source_Dying.Stop();
        }

        // A death during play disables both move buttons, sets the game to lose and shows the
        // blood popup. Because the state then leaves game, this runs only once.
        if (_state == ANIMSTATE.die && MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.game)
        {
            MoveLeft.GetComponent<Collider>().enabled = false;
            MoveRight.GetComponent<Collider>().enabled = false;
            MonoSingleton<GameInterface>.inst.gameState = GAMESTATE.lose;
            go_bloodPopup.SetActive(true);
        }
    }

    private IEnumerator HpRegeneration()
    {
        // Every second, adds iHpRegenPerSecondsInitValue to HP, capped at max: 95 + 12 with a max
        // of 100 gives 100 and a full bar. The die check after the wait keeps a death during that
        // wait from being healed.
        while (_state != ANIMSTATE.die)
        {
            yield return new WaitForSeconds(1f);
            if (_state == ANIMSTATE.die)
                yield break;
            int hp = int.Parse(iHP);
            int max = int.Parse(mData.dataMaxHP.Descryption());

            hp += iHpRegenPerSecondsInitValue;
            if (hp > max)
            {
                hp = max;
            }
            iHP = hp.ToString();
            pgb_HP.Value = (float)hp / (float)max;
            if (pgb_HP.Value >= 0.3f && source_Dying.isPlaying)
            {
                source_Dying.Stop();
            }
        }
    }

    private IEnumerator TutorialOn()
    {
        while (tTracker.targets.Count < 1)
        {
            yield return null;
        }

        MonoSingleton<TutorialManager>.inst.OnTutorial();
    }
}
