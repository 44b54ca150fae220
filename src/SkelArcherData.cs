/*
 * Runs one skeleton archer enemy from spawn to fade-out. Unity calls Awake, OnEnable and Start,
 * and then Update walks the unit left, switches to shooting while TargetTracker has targets, and
 * fades and deactivates it after death. The state property is the only place that crossfades
 * clips. For Arrow it also starts WaitForQueued, which returns the unit to delay after the clip
 * and sets the cooldown that Update reads. Hit, KnockBack, TornadoOn, Updown, SlowStart and the
 * render toggles respond to outside effects. They share _state, fFreeze/isFreezing and fOriginFps,
 * the per-clip frame rates that slows scale and later restore.
 */
using UnityEngine;
using System.Collections;

public class SkelArcherData : MonoBehaviour {

    public enum ANIMSTATE{
		idle, walk, arrow, delay, updown, knockback , tornado, die
	};

    /// <summary>
    /// Follow-up for WaitForQueued: once currentClipName has played, nextClipName is played and the
    /// state moves to nextState.
    /// </summary>
    public struct QueuedPlay
    {
        public string currentClipName;
        public string nextClipName;
        public ANIMSTATE nextState;
        public QueuedPlay(string _currentClipName,string _nextClipName ,ANIMSTATE _nextState)
        {
            currentClipName = _currentClipName;
            nextClipName = _nextClipName;
            nextState = _nextState;
        }
    }

    /// <summary>
    /// Filled in Awake from EnemyStats by strType; its values are passed through
    /// TextMeshExtension.Descryption and parsed wherever they are used.
    /// </summary>
    public EnemyData mData;

    [HideInInspector]
    public Transform tAttackTarget;
    [HideInInspector]
    public float fDisAppearTime;
    /// <summary>
    /// Current hit points held as a string; Hit and OnDisable read it with int.Parse, so it must
    /// stay numeric.
    /// </summary>
    public string iHP;
    /// <summary>
    /// Seconds left before the next shot; set by WaitForQueued and counted down in Update.
    /// </summary>
    protected float fArrowdelayTime;

    public SmoothMoves.BoneAnimation boneAnim;
    public TargetTracker tTracker;
    public GameObject go_HealEffect;
    public tk2dUIProgressBar pgb_HP;

    [HideInInspector]
    public ANIMSTATE _state = ANIMSTATE.walk;
	public Transform tMyTrans;
    public string strType;
    public Targetable tTargetable;
    public GameObject go_HitEffect;

    public EnemyArrow weapawn_Arrow;
    public float fMoveSpeed = 1f;
    public float fDeadLine = -36f;
    public Vector3 respawnPosition = new Vector3(260, 0, 0);

    public AudioClip[] clip_Arrow;
    public AudioClip[] clip_Hit;
    public AudioClip[] clip_Die;
    [HideInInspector]
    public AudioSource source_Effect;

    public bool isFreezing;
    /// <summary>
    /// Per-clip frame rates saved in Start after the frameSpeed scaling; SlowEnd and OnRender
    /// restore from them.
    /// </summary>
    public float[] fOriginFps;

    private bool isTornado;
    private Vector3 vOriginPosition;


    protected Vector3 diePosition = new Vector3(0, 0, 40);
    public Color outColor = new Color(1,1,1,0);
    
	public QueuedPlay arrowNext;
    /// <summary>
    /// Walk speed multiplier: 1 normally, or the slowSpeed given to SlowStart while slowed.
    /// </summary>
    public float fFreeze = 1f;

    /// <summary>
    /// Assigning the current state does nothing, so the per-frame assignments in Update do not
    /// restart clips. Any real change stops WaitForQueued, so leaving Arrow early cancels its
    /// queued switch to delay.
    /// </summary>
    public ANIMSTATE state {
        set {
            if (_state != value) {
                _state = value;
                StopCoroutine("WaitForQueued");
                switch (_state) {
                    case ANIMSTATE.idle :
                        boneAnim.CrossFade("Idle");
                        break;
                    case ANIMSTATE.walk :
                        boneAnim.CrossFade("Walk");
                        break;
                    case ANIMSTATE.arrow :
                        boneAnim.CrossFade("Arrow");
                        StartCoroutine("WaitForQueued", arrowNext);
                        break;
                    // Removes the unit from EnemyCheck, lowers the wave gauge, rolls drops and
                    // restores normal clip speed before Die plays.
                    case ANIMSTATE.die :
                        MonoSingleton<EnemyCheck>.inst.DeleteUnit(tMyTrans);
                        WaveGauge.GaugeDown();
                        ItemDrop();
                        SlowEnd();
                        boneAnim.CrossFade("Die");
                        break;
                    case ANIMSTATE.knockback :
                        boneAnim.CrossFade("Idle");
                        break;
                    case ANIMSTATE.updown :
                        boneAnim.CrossFade("Idle");
                        break;
                    case ANIMSTATE.tornado :
                        boneAnim.CrossFade("Idle");
                        break;
                    case ANIMSTATE.delay :
                        boneAnim.CrossFade("Idle");
                        break;
                }
            }
        }
        get {
            return _state;
        }
    }



    /// <summary>
    /// The fps multiplication must run before fOriginFps is filled, so the saved rates already
    /// include GameDataManager's frameSpeed.
    /// </summary>
    public virtual void Start() {
        int iCount = boneAnim.GetClipCount();

        for(int i = 0; i < iCount; i++) {
            boneAnim[i].fps *= MonoSingleton<GameDataManager>.inst.Fps.frameSpeed;
        }

        fOriginFps = new float[iCount];

        for(int i = 0; i < fOriginFps.Length; i++) {
            fOriginFps[i] = boneAnim[i].fps;
        }

        // After the Arrow clip ends, WaitForQueued plays Idle and moves the state to delay.
        arrowNext = new QueuedPlay("Arrow","Idle",ANIMSTATE.delay);
    }

    /// <summary>
    /// Runs before OnEnable, so mData is ready when Init reads dataMaxHP on the first enable.
    /// </summary>
    public virtual void Awake() {
        if(tMyTrans == null) {
            tMyTrans = transform;
        }
        if(source_Effect == null) {
            source_Effect = gameObject.AddComponent<AudioSource>();
            source_Effect.loop = false;
            source_Effect.playOnAwake = false;
        }

        mData = EnemyStats.GetCharacterData(strType);
    }

    /// <summary>
    /// On each enable this registers the unit and FindTarget, and OnDisable undoes both. Init then
    /// resets position, HP and state, so a re-enabled object starts over.
    /// </summary>
    public virtual void OnEnable() {
        tTargetable.enabled = true;
        VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
        MonoSingleton<EnemyCheck>.inst.AddUnit(tMyTrans);
        boneAnim.RegisterUserTriggerDelegate(FindTarget);
        Init();
    }
    public virtual void Init() {
        // Integer Random.Range excludes the upper bound, so y is -8, -6 or -4. This gives z = 1 +
        // 0.1 × -4 = 0.6 for -4, and -1.6 or -1.8 for the other two.
        respawnPosition.y = Random.Range(-4, -1) * 2f;

        if(respawnPosition.y > -6)
            respawnPosition.z = 1 + 0.1f * respawnPosition.y;
        else
            respawnPosition.z = -1 + 0.1f * respawnPosition.y;
        


        respawnPosition.x = MonoSingleton<GameInterface>.inst.managerEnemyRespawner.respawnPosition.x;
        tMyTrans.position = respawnPosition;
        iHP = TextMeshExtension.Descryption(mData.dataMaxHP);

        pgb_HP.Value = 1f;
        // Passing through idle forces a real change, so Walk is crossfaded even when _state was
        // already walk from an earlier life.
        state = ANIMSTATE.idle;
        state = ANIMSTATE.walk;

        isFreezing = false;
        fFreeze = 1;
        StartCoroutine("OnColor");
    }

    public virtual void OnDisable() {
        boneAnim.UnregisterUserTriggerDelegate(FindTarget);
        // A unit disabled while still alive never went through the die case, so it is removed from
        // EnemyCheck here.
        if(int.Parse(iHP) > 0 && MonoSingleton<EnemyCheck>.inst != null) {
            MonoSingleton<EnemyCheck>.inst.DeleteUnit(tMyTrans);
        }
        boneAnim.enabled = false;
        boneAnim.GetComponent<Animation>().enabled = false;
        VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);
    }


    public virtual void ItemDrop() {
        Vector3 v3Temp = tMyTrans.position;
        v3Temp.y = respawnPosition.y;

        // Each death adds 2 to clearPrize, which is read through TextMeshExtension.Descryption and
        // written back through Encryption.
        MonoSingleton<GameDataManager>.inst.clearPrize = TextMeshExtension.Encryption(((int.Parse(TextMeshExtension.Descryption(MonoSingleton<GameDataManager>.inst.clearPrize)) + 2)).ToString());

        // Range(0, 101) yields 0 to 100. A drop happens for 40 of 101 values, about 40%. Money
        // then comes for 50 of 101 values and a point item for the other 51.
        if(Random.Range(0, 101) < 40) {
            if(Random.Range(0, 101) < 50) {
                MonoSingleton<GameInterface>.inst.managerEnemyRespawner.rc_Money.nextFree.GetComponent<ItemManager>().DropItem(v3Temp, TextMeshExtension.Descryption(mData.dataPoint));
            }
            else {
                MonoSingleton<GameInterface>.inst.managerEnemyRespawner.rc_Point.nextFree.GetComponent<ItemManager>().DropItem(v3Temp, TextMeshExtension.Descryption(mData.dataPoint));
            }
        }

        // When the current stage equals TextMeshExtension.Encryption of "50", the enemy's
        // dataPoint is added to EndressTimer.time.
        if(MonoSingleton<GameDataManager>.inst.GetCurrentStage() == TextMeshExtension.Encryption(50.ToString())) {
            EndressTimer.time = ((int.Parse(EndressTimer.time) + int.Parse(TextMeshExtension.Descryption(mData.dataPoint)))).ToString();
        }
    }



    public virtual void Update() {

        if(Time.timeScale == 0) {
            return;
        }

        // Knockback and tornado positions are driven by their coroutines, so Update leaves the
        // unit alone.
        if(_state == ANIMSTATE.knockback || _state == ANIMSTATE.tornado) {
            return;
        }

        // Outside GAMESTATE.game, living units stand idle while dying units keep fading.
        if(MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game && _state != ANIMSTATE.die) {
            state = ANIMSTATE.idle;
            return;
        }

        if(_state == ANIMSTATE.die) {
            // Keeps x and y but forces z to diePosition.z, 40, on every frame.
            diePosition.x = tMyTrans.position.x;
            diePosition.y = tMyTrans.position.y;

            tMyTrans.position = diePosition;
            // With the renderer off, a fade would not be seen, so the object is hidden at once.
            if(!GetComponent<Renderer>().enabled) {
                pgb_HP.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
            }
            if(!boneAnim.isPlaying) {
                boneAnim.updateColors = true;
                // t grows by 0.1 per second and is fed into Lerp from the current colour, so the
                // fade speeds up; at 60 fps, t is about 0.1 after one second.
                fDisAppearTime += Time.deltaTime * 0.1f;
                boneAnim.mMeshColor = Color.Lerp(boneAnim.mMeshColor, outColor, fDisAppearTime);
                if(boneAnim.mMeshColor.a <= 0.01f) {
                    pgb_HP.gameObject.SetActive(false);
                    boneAnim.updateColors = false;
                    this.gameObject.SetActive(false);
                }
            }
            return;
        }

        // The unit walks only with no targets and no shot in progress; with targets, it idles
        // until the cooldown allows a shot.
        if(tTracker.targets.Count == 0 && _state != ANIMSTATE.arrow) {
            state = ANIMSTATE.walk;
            Walk();
        }
        else if(_state != ANIMSTATE.arrow) {
            state = ANIMSTATE.idle;
        }

        // During cooldown the unit may still walk or idle, but it cannot fire.
        if(fArrowdelayTime > 0) {
            fArrowdelayTime -= Time.deltaTime;
            return;
        }

        // StartCoroutine runs WaitForQueued up to its first yield at once, so fArrowdelayTime is
        // set this same frame and later frames stop at the cooldown check.
        if(tTracker.targets.Count > 0) {
            tAttackTarget = CheckNearEnemy();
            state = ANIMSTATE.arrow;
            // With the renderer off, damage goes straight to the target once per cooldown instead
            // of through the arrow fired in FindTarget.
            if(!GetComponent<Renderer>().enabled) {
                tAttackTarget.SendMessage("Hit", int.Parse(TextMeshExtension.Descryption(mData.dataArrowDamage)), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void Walk() {
        // Moves a fixed step per frame, scaled by fFreeze, the global moveSpeed and timeScale
        // rather than by deltaTime.
        tMyTrans.Translate(Vector3.left * fMoveSpeed * fFreeze * MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale);
        // Past fDeadLine, -36 by default, the unit switches to idle.
        if(tMyTrans.position.x < fDeadLine) {
            state = ANIMSTATE.idle;
        }
    }

    /// <summary>
    /// boneAnim calls this for user triggers; only the trigger tagged Arrow fires, aimed at the
    /// tAttackTarget that Update chose.
    /// </summary>
    public virtual void FindTarget(SmoothMoves.UserTriggerEvent userTriggerEvent) {
        if(userTriggerEvent.tag == "Arrow") {
            SoundPlayManager.playClip(source_Effect, clip_Arrow[Random.Range(0,clip_Arrow.Length)]);
            weapawn_Arrow.gameObject.SetActive(true);
            weapawn_Arrow.iDamage = TextMeshExtension.Descryption(mData.dataArrowDamage);
            weapawn_Arrow.Shot(tAttackTarget);
        }
    }

    /// <summary>
    /// Keeps the smallest own x minus target x, which is the target with the greatest x. Seen from
    /// x 20, targets at 5 and 10 give 15 and 10, so the one at 10 wins. Update calls this only when
    /// targets is non-empty.
    /// </summary>
    public Transform CheckNearEnemy() {
        float fTemp = 100000;
        int iNum = 0;
        for(int i=0; i<tTracker.targets.Count; i++) {
            float fDis = tMyTrans.position.x - tTracker.targets[i].transform.position.x;
            if(fTemp > fDis) {
                fTemp = fDis;
                iNum = i;
            }
        }
        return tTracker.targets[iNum].transform;
    }

    /// <summary>
    /// Negative damage heals, capped at max HP: at 90 of 100, Hit(-20) gives 110, clamped to 100.
    /// The bar shows the ratio, so 70 of 100 shows 0.7.
    /// </summary>
    public void Hit(int damage) {
        int iTempDamage = int.Parse(iHP);
        iTempDamage -= damage;
        
        if(iTempDamage > int.Parse(TextMeshExtension.Descryption(mData.dataMaxHP))) {
            iTempDamage = int.Parse(TextMeshExtension.Descryption(mData.dataMaxHP));
        }
        iHP = iTempDamage.ToString();
        pgb_HP.gameObject.SetActive(true);
        pgb_HP.GetComponent<HpViewer>().OnView();

        pgb_HP.Value = iTempDamage/float.Parse(TextMeshExtension.Descryption(mData.dataMaxHP));

        // StopAllCoroutines ends any running KnockBack, Updown, hit flash or queued clip before
        // the die state takes over.
        if(iTempDamage <= 0) {
            iTween.Stop(this.gameObject);
            StopAllCoroutines();
            state = ANIMSTATE.die;
            tTargetable.enabled = false;
            fDisAppearTime = 0;
            go_HitEffect.SetActive(true);
            SoundPlayManager.playClip(source_Effect, clip_Die[Random.Range(0,clip_Die.Length)]);
        }
        else if(damage>0) {
            go_HitEffect.SetActive(true);
            SoundPlayManager.playClip(source_Effect, clip_Hit[Random.Range(0,clip_Hit.Length)]);
            StartCoroutine("HitAction");
        }
        else {
            go_HealEffect.SetActive(false);
            go_HealEffect.SetActive(true);
        }
    }



    /// <summary>
    /// Ignored while already slowed, so slows never stack. A slowSpeed of 0.5 halves every clip's
    /// fps and the walking speed until SlowEnd.
    /// </summary>
    public void SlowStart(float slowSpeed) {
        if(isFreezing || _state == ANIMSTATE.die)
            return;
        isFreezing = true;
        fFreeze = slowSpeed;
        for(int i = 0; i < boneAnim.GetClipCount(); i++) {
            boneAnim[i].fps *= fFreeze;
        }
    }
    /// <summary>
    /// Restores the saved rates instead of dividing by fFreeze, so the exact original fps returns.
    /// </summary>
    public void SlowEnd() {
        for(int i = 0; i < boneAnim.GetClipCount(); i++) {
            boneAnim[i].fps = fOriginFps[i];
        }
        fFreeze = 1;
        isFreezing = false;
    }




    /// <summary>
    /// Red flash for 0.05 s; updateColors stays on for one more frame so the white colour is
    /// applied.
    /// </summary>
    IEnumerator HitAction() {
        boneAnim.updateColors = true;
        boneAnim.SetMeshColor(Color.red);
        yield return new WaitForSeconds(0.05f);
        boneAnim.SetMeshColor(Color.white);
        yield return null;
        boneAnim.updateColors = false;
    }

    /// <summary>
    /// For Arrow, the cooldown counts from the shot: a clip of 0.8 s with a dataAttackdelayTime of
    /// 1.5 gives 2.3 s, which leaves 1.5 s after the clip ends.
    /// </summary>
    public virtual IEnumerator WaitForQueued(QueuedPlay next) {
        float fTempTime = boneAnim[next.currentClipName].length;
        if(next.currentClipName == "Arrow") {
            fArrowdelayTime = float.Parse(TextMeshExtension.Descryption(mData.dataAttackdelayTime)) + fTempTime;
        }
        yield return new WaitForSeconds(fTempTime);
        boneAnim.Play(next.nextClipName);
        state = next.nextState;
    }

    /// <summary>
    /// Fps is restored only when the unit is not slowed, so an active slow survives the render
    /// toggle.
    /// </summary>
    public void OnRender() {
        boneAnim.enabled = true;
        boneAnim.GetComponent<Animation>().enabled = true;
        boneAnim.GetComponent<Renderer>().enabled = true;
        if(!isFreezing) {
            for(int i = 0; i < boneAnim.GetClipCount(); i++) {
                boneAnim[i].fps = fOriginFps[i];
            }
        }
        StopCoroutine("OnColor");
        StartCoroutine("OnColor");
    }

    IEnumerator OnColor() {
        boneAnim.updateColors = true;
        boneAnim.SetMeshColor(Color.white);
        yield return null;
        boneAnim.updateColors = false;
    }

    public void OffRender() {
        boneAnim.enabled = false;
        boneAnim.GetComponent<Animation>().enabled = false;
        boneAnim.GetComponent<Renderer>().enabled = false;

    }

    /// <summary>
    /// Two quarter-second legs, with timer growing 4 per second. The first goes up and right by
    /// (2.5, 2); the second drops to the start height 5 units right of the start, a net push of 5
    /// in x. Both legs stop early if a tornado grabs the unit.
    /// </summary>
    public virtual IEnumerator KnockBack() {
        if(_state == ANIMSTATE.die || isTornado) {
            yield break;
        }
        state = ANIMSTATE.knockback;
        float timer = 0f;
        Vector3 startPos = tMyTrans.position;
        Vector3 endPos = startPos;
        endPos.x += 2.5f;
        endPos.y += 2f;
        Vector3 xMoving;
        while(timer < 1f && !isTornado) {
            yield return null;
            timer += Time.deltaTime * 4;
            xMoving.x = Mathf.Lerp(startPos.x, endPos.x, timer);
            xMoving.y = Mathf.Lerp(startPos.y, endPos.y, timer);
            xMoving.z = tMyTrans.position.z;
            tMyTrans.position = xMoving;
        }

        timer = 0;

        while(timer < 1f && !isTornado) {
            yield return null;
            timer += Time.deltaTime * 4;
            xMoving.x = Mathf.Lerp(endPos.x, startPos.x + 5f, timer);
            xMoving.y = Mathf.Lerp(endPos.y, startPos.y, timer);
            xMoving.z = tMyTrans.position.z;
            tMyTrans.position = xMoving;
        }

        // A tornado that caught the unit keeps it until TornadoOff.
        if(_state != ANIMSTATE.die && !isTornado) {
            state = ANIMSTATE.walk;
        }
    }

    /// <summary>
    /// Parents the unit to the tornado at local (0, 8, -1) and saves its previous local position
    /// for TornadoOff. It then spins the unit 360 degrees every 0.2 s until
    /// Skill_Tornado.onComplete calls TornadoOff.
    /// </summary>
    public virtual IEnumerator TornadoOn(Transform tor) {
        if(_state == ANIMSTATE.die || isTornado) {
            yield break;
        }
        state = ANIMSTATE.tornado;
        isTornado = true;
        Skill_Tornado.onComplete += TornadoOff;

        tMyTrans.parent = tor;
        Vector3 v3Temp = new Vector3(0, 8, -1);
        vOriginPosition = tMyTrans.localPosition;
        tMyTrans.localPosition = v3Temp;

        iTween.RotateAdd(gameObject, iTween.Hash("y", 360, "time", 0.2f, "easeType", iTween.EaseType.linear,
            "looptype", iTween.LoopType.loop));
    }

    /// <summary>
    /// Unsubscribes itself at the end, so each TornadoOn leaves only one pending call.
    /// </summary>
    public virtual void TornadoOff() {
        isTornado = false;
        iTween.Stop(this.gameObject);
        tMyTrans.rotation = Quaternion.identity;
        tMyTrans.localPosition = vOriginPosition;
        tMyTrans.parent = MonoSingleton<GameInterface>.inst.managerEnemyRespawner.parent_Enemy;
        if(_state != ANIMSTATE.die) {
            state = ANIMSTATE.walk;
        }
        Skill_Tornado.onComplete -= TornadoOff;
    }


    /// <summary>
    /// Rises 8 units in 0.2 s, then falls back over 0.4 s with easeOutCubic. It does not set updown
    /// itself, and it returns to walk unless the unit died meanwhile.
    /// </summary>
    public IEnumerator Updown() {
        if(_state == ANIMSTATE.die) {
            yield break;
        }
        float fPosY = tMyTrans.position.y;
        iTween.MoveTo(gameObject, iTween.Hash("y", fPosY + 8f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.MoveTo(gameObject, iTween.Hash("y", fPosY, "time", 0.4f, "easeType", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(0.4f);

        if(_state != ANIMSTATE.die) {
            state = ANIMSTATE.walk;
        }
    }

    /// <summary>
    /// Goes through the state property, so the same clips and side effects apply.
    /// </summary>
    public void SetState(ANIMSTATE _s) {
        state = _s;
    }

}
