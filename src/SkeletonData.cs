/*
 * Drives one enemy skeleton unit. Setting the state property cross-fades the matching clip; for
 * attack-type states it also starts a WaitForQueued coroutine, which arms the attack cooldown and
 * then moves to the queued follow-up state. Each frame, Update walks the unit left while the
 * tracker has no targets; once the cooldown is out, it picks a target and randomly chooses attack
 * or spear. HP lives as a decimal string that Hit lowers or raises, and reaching zero enters die,
 * which drops items and fades the unit out. OnEnable registers the animation callbacks and calls
 * Init to respawn, and OnDisable unregisters them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SkeletonData : MonoBehaviour
{
	/// <summary>
	/// Knockback, updown, tornado and delay all show the Idle clip, and Update returns at once
	/// while the state is knockback or tornado.
	/// </summary>
	public enum ANIMSTATE
	{
		idle,
		walk,
		heal,
		attack,
		shot,
		spear,
		skill,
		delay,
		updown,
		knockback,
		tornado,
		die
	}
	
	[HideInInspector] public Transform tAttackTarget;
	[HideInInspector] public float fDisAppearTime = 0;
		
	/// <summary>
	/// Current HP as a decimal string, parsed on every read; Init sets it from the max HP data and
	/// Hit writes it back.
	/// </summary>
	public string iHP;
	/// <summary>
	/// Seconds before Update may choose another attack; WaitForQueued sets it to the data delay
	/// plus the clip length, and Update counts it down.
	/// </summary>
	protected float fAttackdelayTime = 0;
	protected float fArrowdelayTime = 0;

	public SmoothMoves.BoneAnimation boneAnim;
	public TargetTracker tTracker;
	public GameObject go_HealEffect;
	public tk2dUIProgressBar pgb_HP;
	public Transform tMyTrans;
	
	public string strType;
	public EnemyData mData = new EnemyData();
	
	[HideInInspector] public ANIMSTATE _state = ANIMSTATE.walk;
	/// <summary>
	/// A changed value first stops any pending WaitForQueued, then cross-fades its clip. Attack,
	/// shot, skill, heal and spear also start WaitForQueued with their QueuedPlay, and die
	/// unregisters the unit from EnemyCheck, drops items and clears any slow. Assigning the current
	/// value does nothing.
	/// </summary>
	public ANIMSTATE state
	{
		get { return _state; }
		set
		{
			if(_state != value)
			{
				_state = value;
				
				StopCoroutine("WaitForQueued");

				switch(_state)
				{
				case ANIMSTATE.idle:
					boneAnim.CrossFade("Idle");
					break;
				case ANIMSTATE.walk:
					boneAnim.CrossFade("Walk");
					break;
				case ANIMSTATE.attack:
					boneAnim.CrossFade("Attack");
					StartCoroutine("WaitForQueued", attackNext);
					break;
				case ANIMSTATE.shot:
					boneAnim.CrossFade("Shot");
					StartCoroutine("WaitForQueued", shotNext);
					break;
				case ANIMSTATE.skill:
					boneAnim.CrossFade("Skill");
					StartCoroutine("WaitForQueued", skillNext);
					break;
				case ANIMSTATE.heal:
					boneAnim.CrossFade("Heal");
					StartCoroutine("WaitForQueued", healNext);
					break;
				case ANIMSTATE.spear:
					boneAnim.CrossFade("Spear");
					StartCoroutine("WaitForQueued", spearNext);
					break;
				case ANIMSTATE.die:
					//플레이어 타겟에서 빼버림.
					MonoSingleton<EnemyCheck>.inst.DeleteUnit(tMyTrans);

					WaveGauge.GaugeDown(); //wave gauge
					ItemDrop();
					SlowEnd();		
					boneAnim.CrossFade("Die");
					break;
				case ANIMSTATE.knockback:
					boneAnim.CrossFade("Idle");
					break;
				case ANIMSTATE.updown:
					boneAnim.CrossFade("Idle");
					break;
				case ANIMSTATE.tornado:
					boneAnim.CrossFade("Idle");
					break;
				case ANIMSTATE.delay:
					boneAnim.CrossFade("Idle");
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Holds the clip whose length is waited on, the clip played after it, and the state entered
	/// then; subclasses fill attackNext and spearNext in Start.
	/// </summary>
	public struct QueuedPlay
	{
		public string currentClipName;
		public string nextClipName;
		public ANIMSTATE nextState;
		
		public QueuedPlay(string _currentClipName, string _nextClipName, 
			ANIMSTATE _nextState)
		{
			currentClipName = _currentClipName;
			nextClipName = _nextClipName;
			nextState = _nextState;
		}
	}
	
	
	public float fMoveSpeed = 1f;
	/// <summary>
	/// Walk switches to idle once x falls below this.
	/// </summary>
	public float fDeadLine = -36f;
	public Vector3 respawnPosition = new Vector3(226, 0, 0);
	/// <summary>
	/// While dying, Update copies x and y into this and keeps z at 40.
	/// </summary>
	protected Vector3 diePosition = new Vector3(0, 0, 40);
		
	/// <summary>
	/// Transparent white that the mesh color lerps toward while dying.
	/// </summary>
	public Color outColor = new Color(1f, 1f, 1f, 0);
	
	public Targetable tTargetable;
	public GameObject go_HitEffect;

	public AudioClip[] clip_Attack;
	public AudioClip[] clip_Shot;	
	public AudioClip[] clip_Die;
	public AudioClip[] clip_Hit;
	
	[HideInInspector] public AudioSource source_Effect;
	
	public bool isFreezing = false;
	/// <summary>
	/// Clip fps after the frame-speed scaling in Start; SlowEnd and OnRender restore clips from it.
	/// </summary>
	public float[] fOriginFps;
	/// <summary>
	/// Movement multiplier used by Walk: 1 normally, the slow factor while slowed.
	/// </summary>
	public float fFreeze = 1.0f;
	
	//토네도 관련.
	private bool isTornado = false;						//현재 나는 토네도에 말려드는 중인가?
	private Vector3 vOriginPosition = new Vector3();	//토네도에 말려들기전 local position.
	private float fTornadoOriginY;							//토네도 작동 전 y위치. 
	
	public QueuedPlay attackNext;
	public QueuedPlay spearNext;
	public QueuedPlay healNext;
	public QueuedPlay skillNext;
	public QueuedPlay shotNext;
	
	
	/// <summary>
	/// Scales each clip's fps by the global frame speed once, then snapshots the result so slows
	/// can be undone; subclasses call this before setting their queued plays.
	/// </summary>
	public virtual void Start ()
	{
		int max = boneAnim.GetClipCount();
		
		for(int i = 0; i < max; i ++)
			boneAnim[i].fps *= MonoSingleton<GameDataManager>.inst.Fps.frameSpeed;

		fOriginFps = new float[max];

		for(int i = 0; i < fOriginFps.Length; i ++)
			fOriginFps[i] = boneAnim[i].fps;
	}

	/// <summary>
	/// Runs before OnEnable, so mData is loaded from strType before Init reads the max HP.
	/// </summary>
	public virtual void Awake()
	{
		if(null == tMyTrans) tMyTrans = transform;
		if(null == source_Effect)
		{
			source_Effect = gameObject.AddComponent<AudioSource>();
			source_Effect.loop = false;
			source_Effect.playOnAwake = false;
		}

		mData = EnemyStats.GetCharacterData(strType);
	}
	
	public virtual void OnEnable()
	{
		tTargetable.enabled = true;
		VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
		MonoSingleton<EnemyCheck>.inst.AddUnit(tMyTrans);	//플레이어 타겟에 넣음.

		// Paired with the unregistration in OnDisable, so a reused unit holds one registration per
		// enable.
		boneAnim.RegisterUserTriggerDelegate(FindTarget);
		boneAnim.RegisterColliderTriggerDelegate(AttackEnemy);

		Init();
	}
	
	public virtual void Init()
	{	
		// Random.Range(-4, -1) gives -4, -3 or -2, so y is -8, -6 or -4; y = -4 gives z = 0.6, y =
		// -6 gives z = -1.6, and y = -8 gives z = -1.8.
		respawnPosition.y = Random.Range(-4, -1) * 2;
		if(respawnPosition.y > -6)
			respawnPosition.z = 1 + 0.1f * respawnPosition.y;
		else
			respawnPosition.z = -1 + 0.1f * respawnPosition.y;

		respawnPosition.x = MonoSingleton<GameInterface>.inst.managerEnemyRespawner.respawnPosition.x;
		// Walk snaps y back to this lane each frame.
		fTornadoOriginY = respawnPosition.y;

		tMyTrans.position = respawnPosition;
			
		iHP = mData.dataMaxHP.Descryption();
		pgb_HP.Value = 1.0f;

		// Passing through idle forces the walk cross-fade, because the setter ignores an unchanged
		// state.
		state = ANIMSTATE.idle;
		state = ANIMSTATE.walk;

		isFreezing = false;
		fFreeze = 1f;

		// Resets the mesh to white for one frame, undoing any fade left from a previous death.
		StartCoroutine("OnColor");
	}
		
	
	public virtual void OnDisable()
	{
		boneAnim.UnregisterUserTriggerDelegate(FindTarget);
		boneAnim.UnregisterColliderTriggerDelegate(AttackEnemy);

		// Only a unit that is still alive is removed here; the die branch of the setter has
		// already removed a dead one.
		if(int.Parse(iHP) > 0 && MonoSingleton<EnemyCheck>.inst != null)
			MonoSingleton<EnemyCheck>.inst.DeleteUnit(tMyTrans);

		boneAnim.enabled = false;
		boneAnim.GetComponent<Animation>().enabled = false;

		VolumeManager.RemoveVolumeController(source_Effect, SOUNDTYPE.SOUND);
	}
	
	public virtual void ItemDrop()
	{
		Vector3 pos = tMyTrans.position;
		pos.y = respawnPosition.y;

		//골드량 
		int money = Mathf.RoundToInt(float.Parse(mData.dataPoint.Descryption()) * 0.05f);
		// Adds 5% of the point value, rounded, to the encrypted clear prize; for example, a point
		// value of 100 adds 5.
		MonoSingleton<GameDataManager>.inst.clearPrize = (int.Parse(MonoSingleton<GameDataManager>.inst.clearPrize.Descryption()) + money).ToString().Encryption();

		
		//내가 죽일 경우에는 w골드 확률 40%

		if(Random.Range(0, 101) < 40)
		{
		// Both rolls draw 0 to 100 inclusive, so a drop happens on 40 of 101 values, and the money
		// pool is chosen on 50 of 101, otherwise the point pool.
		if(Random.Range(0, 101) < 50)
		
			MonoSingleton<GameInterface>.inst.managerEnemyRespawner.rc_Money.nextFree.GetComponent<ItemManager>().DropItem(pos, mData.dataPoint.Descryption());
		else 
			MonoSingleton<GameInterface>.inst.managerEnemyRespawner.rc_Point.nextFree.GetComponent<ItemManager>().DropItem(pos, mData.dataPoint.Descryption());

		}


		// On stage "50", the point value is also added to EndressTimer.time, which is kept as a
		// decimal string.
		if(MonoSingleton<GameDataManager>.inst.GetCurrentStage() == "50".Encryption())
			EndressTimer.time = (int.Parse(EndressTimer.time) + int.Parse(mData.dataPoint.Descryption())).ToString();
	}


	public virtual void Update()
	{
		if(Time.timeScale == 0f || _state == ANIMSTATE.knockback || _state == ANIMSTATE.tornado) return;
		
		if(MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game && _state != ANIMSTATE.die)
		{
			state = ANIMSTATE.idle;
			return;
		}
		
		if(_state == ANIMSTATE.die)
		{
			// Keeps x and y but pushes z to 40.
			diePosition.x = tMyTrans.position.x;
			diePosition.y = tMyTrans.position.y;
			tMyTrans.position = diePosition;
				
			//이 상황에서 renderer 끄면 잘 안보이는 문제 있음. Wait상태가 오랫동안 지속되면 사라지는 듯. 
			if(!GetComponent<Renderer>().enabled)
			{
				pgb_HP.gameObject.SetActive(false);
				gameObject.SetActive(false);
			}
			
			// Once the Die clip stops, alpha lerps toward outColor with a slowly growing factor,
			// and the object is disabled at 0.01 alpha or below.
			if(!boneAnim.isPlaying)
			{
				boneAnim.updateColors = true;
				fDisAppearTime += Time.deltaTime * 0.1f;
				boneAnim.mMeshColor = Color.Lerp(boneAnim.mMeshColor, outColor, fDisAppearTime);
				
				if(boneAnim.mMeshColor.a <= 0.01f)
				{
					boneAnim.updateColors = false;
					gameObject.SetActive(false);
				}
			}
			return;
		}
					
		// Attack and spear are left alone so their clip and WaitForQueued can finish.
		if(tTracker.targets.Count == 0 && _state != ANIMSTATE.attack && _state != ANIMSTATE.spear)
		{
			state = ANIMSTATE.walk;
			Walk();
		}
		else if((_state != ANIMSTATE.attack) && (_state != ANIMSTATE.spear))
			state = ANIMSTATE.idle;

		//Attack		
		if(fAttackdelayTime > 0)
		{
			// Returning here skips target selection until the cooldown runs out.
			fAttackdelayTime -= Time.deltaTime;
			return;
		}
		else if(tTracker.targets.Count > 0)
		{
			tAttackTarget = CheckNearEnemy();
			//Random attack
			if(Random.Range(0, 2) == 0)
				state = ANIMSTATE.attack;
			else
				state = ANIMSTATE.spear;

			// With the renderer off, the hit is sent directly instead of waiting for AttackEnemy's
			// collider event.
			if(!GetComponent<Renderer>().enabled)
				tAttackTarget.SendMessage("Hit", int.Parse(mData.dataAttackDamage.Descryption()), SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The step is per frame and is multiplied by timeScale twice, so at timeScale 2 the unit moves
	/// 4 times as far each frame.
	/// </summary>
	public void Walk()
	{
		if(tMyTrans.position.y != fTornadoOriginY)
		{
			Vector3 vPos = tMyTrans.position;
			vPos.y = fTornadoOriginY;
			tMyTrans.position = vPos;
		}

		tMyTrans.Translate(Vector3.left * fMoveSpeed * fFreeze * MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale * Time.timeScale);
		if(tMyTrans.position.x < fDeadLine)
			state = ANIMSTATE.idle;
	}
	
	/// <summary>
	/// Only plays a random attack sound on Attack or Spear user triggers.
	/// </summary>
	public virtual void FindTarget(SmoothMoves.UserTriggerEvent userTriggerEvent)
	{
		if(userTriggerEvent.tag == "Attack"  || userTriggerEvent.tag == "Spear")
			SoundPlayManager.playClip(source_Effect, clip_Attack[Random.Range(0, clip_Attack.Length)]);
	}
	

	/// <summary>
	/// Picks the smallest signed value of own x minus target x, not the absolute distance: at x =
	/// 10, targets at 4 and 8 give 6 and 2, so index 1 wins. Update calls it only when at least one
	/// target exists.
	/// </summary>
	public Transform CheckNearEnemy()
	{
		float closestDistance = 100000;
		int closestIndex = 0;
		for(int k = 0; k < tTracker.targets.Count; k++)
		{
			float distance = tMyTrans.position.x - tTracker.targets[k].transform.position.x;
			if (closestDistance > distance) 
			{
				closestDistance = distance;
				closestIndex = k;
			}
		}
		
		return tTracker.targets[closestIndex].transform;
	}
	
	/// <summary>
	/// Damage lands only when an Attack or Spear collider enters a CapsuleCollider whose transform
	/// is tAttackTarget.
	/// </summary>
	public virtual void AttackEnemy(SmoothMoves.ColliderTriggerEvent ColliderEvent)
	{
		if(ColliderEvent.tag == "Attack" || ColliderEvent.tag == "Spear")
		{
			if(ColliderEvent.triggerType == SmoothMoves.ColliderTriggerEvent.TRIGGER_TYPE.TRIGGER_ENTER &&  
				ColliderEvent.otherCollider.GetType() == typeof(CapsuleCollider) && ColliderEvent.otherCollider.transform == tAttackTarget)
			{
				tAttackTarget.SendMessage("Hit", int.Parse(mData.dataAttackDamage.Descryption()), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Negative damage heals, clamped to max HP: with max 100 and HP 90, damage -20 gives 100. Zero
	/// or less HP enters die.
	/// </summary>
	public void Hit(int damage)
	{
		if(_state == ANIMSTATE.die) return;
		
		int iNewHP = int.Parse(iHP);

		iNewHP -= damage;
		//피가 full 처럼 보이는 버그가 있어서 최대 HP에서 회복이 되지 않도록 하였음.
		if (iNewHP > int.Parse(mData.dataMaxHP.Descryption()))
			iNewHP = int.Parse(mData.dataMaxHP.Descryption());
		
		iHP = iNewHP.ToString();

		pgb_HP.gameObject.SetActive(true);
		pgb_HP.GetComponent<HpViewer>().OnView();
		// The bar shows HP over max, so HP 40 of 100 gives 0.4.
		pgb_HP.Value = iNewHP / float.Parse(mData.dataMaxHP.Descryption());
		
		if(iNewHP <= 0)
		{
			// Stops tweens and this component's coroutines before die, so no pending one can
			// change the state afterwards.
			iTween.Stop(gameObject);
            StopAllCoroutines();
			state = ANIMSTATE.die;
			tTargetable.enabled = false;
			fDisAppearTime = 0;
			
			go_HitEffect.SetActive(true);
			
			SoundPlayManager.playClip(source_Effect, clip_Die[Random.Range(0, clip_Die.Length)]);
		}
		else if(damage > 0)
		{
			go_HitEffect.SetActive(true);
			SoundPlayManager.playClip(source_Effect, clip_Hit[Random.Range(0, clip_Hit.Length)]);
			StartCoroutine("HitAction");
		}
		else
		{
			// Turning the effect off and on again restarts it even if it is already active.
			go_HealEffect.SetActive(false);
			go_HealEffect.SetActive(true);
		}
	}
	
	/// <summary>
	/// Ignored while already slowed, so factors don't compound; 30 fps with slowSpeed 0.5 becomes
	/// 15 until SlowEnd.
	/// </summary>
	public void SlowStart(float slowSpeed)
	{
		if(isFreezing || _state == ANIMSTATE.die) return;
		
		isFreezing = true;
		fFreeze = slowSpeed;

		for(int i = 0; i < boneAnim.GetClipCount(); i ++)
			boneAnim[i].fps *=fFreeze;
	}
	

	/// <summary>
	/// Restores the snapshot taken in Start; the die branch of the setter also calls this.
	/// </summary>
	public void SlowEnd()
	{
		for(int i = 0; i < boneAnim.GetClipCount(); i ++)
			boneAnim[i].fps = fOriginFps[i];

		fFreeze = 1f;		
		isFreezing = false;
	}
	
	/// <summary>
	/// Flashes red for 0.05 s, then white, and turns color updates off a frame later.
	/// </summary>
	IEnumerator HitAction()
	{
		boneAnim.updateColors = true;
		boneAnim.SetMeshColor(Color.red);
		yield return new WaitForSeconds(0.05f);
		boneAnim.SetMeshColor(Color.white);
		yield return null;
		boneAnim.updateColors = false;
	}
		
	/// <summary>
	/// For Attack, Spear, Heal or Shot, the cooldown becomes the data delay plus the clip length,
	/// e.g. 1.5 + 0.5 gives 2 s. It then waits one clip length, plays the next clip and enters the
	/// next state.
	/// </summary>
	public virtual IEnumerator WaitForQueued(QueuedPlay next)
	{
		float time = boneAnim[next.currentClipName].length;			
		if(next.currentClipName == "Attack" || next.currentClipName == "Spear" || next.currentClipName == "Heal" || next.currentClipName == "Shot")
			fAttackdelayTime = float.Parse(mData.dataAttackdelayTime.Descryption()) + time;
		else if(next.currentClipName == "Arrow")
			fArrowdelayTime = float.Parse(mData.dataAttackdelayTime.Descryption()) + time;

		yield return new WaitForSeconds(time);

		boneAnim.Play(next.nextClipName);
		state = next.nextState;
	}
	
	/// <summary>
	/// Re-enables animation and renderer, restores fps unless slowed, and restarts OnColor.
	/// </summary>
	public void OnRender()
	{
		boneAnim.enabled = true;
		boneAnim.GetComponent<Animation>().enabled = true;
		boneAnim.GetComponent<Renderer>().enabled = true;
		
		if(!isFreezing)
			for(int i = 0; i < boneAnim.GetClipCount(); i ++)
				boneAnim[i].fps = fOriginFps[i];
		
		StopCoroutine("OnColor");
		StartCoroutine("OnColor");
	}
	
	IEnumerator OnColor()
	{
		boneAnim.updateColors = true;
		boneAnim.SetMeshColor(Color.white);
		yield return null;
		boneAnim.updateColors = false;
	}
	
	/// <summary>
	/// With the renderer off, Update sends damage directly and disables a dying unit at once.
	/// </summary>
	public void OffRender()
	{
		boneAnim.enabled = false;
		boneAnim.GetComponent<Animation>().enabled = false;
		boneAnim.GetComponent<Renderer>().enabled = false;

	}

	/// <summary>
	/// Two phases of 0.25 s each (timer grows by 4 per second): up and right by 2.5 and 2, then
	/// down to the starting y at 5 to the right of the start. A tornado ends either phase early.
	/// </summary>
	public virtual IEnumerator KnockBack()
	{
		if(_state == ANIMSTATE.die ||
		   isTornado)			//토네도에 말려들었을때는 넉백이 말려들지 않도록 한다. 
			yield break;
		
		state = ANIMSTATE.knockback;

		float timer = 0f;
		Vector3 startPos = tMyTrans.position;
		Vector3 endPos = startPos;
		endPos.x += 2.5f;
		endPos.y += 2f;

		Vector3 xMoving = new Vector3();

		while(timer < 1f && !isTornado)
		{
			yield return null;
			timer += Time.deltaTime * 4f;
			xMoving.x = Mathf.Lerp (startPos.x, endPos.x, timer);
			xMoving.y = Mathf.Lerp (startPos.y, endPos.y, timer);
			xMoving.z = tMyTrans.position.z;
			
			tMyTrans.position = xMoving;
		}
		
		timer = 0f;
		while(timer < 1f && !isTornado)
		{
			yield return null;
			timer += Time.deltaTime * 4f;
			xMoving.x = Mathf.Lerp (endPos.x, startPos.x + 5f, timer);
			xMoving.y = Mathf.Lerp (endPos.y, startPos.y, timer);
			xMoving.z = tMyTrans.position.z;
			
			tMyTrans.position = xMoving;
		}
		
		// A tornado that caught the unit keeps it until TornadoOff.
		if(_state != ANIMSTATE.die && !isTornado)
			state = ANIMSTATE.walk;
	}
	
	public virtual IEnumerator TornadoOn(Transform tor)
	{
		if(_state == ANIMSTATE.die || isTornado)
			yield break;
		
		state = ANIMSTATE.tornado;
		isTornado = true;

		// TornadoOff removes this subscription again.
		Skill_Tornado.onComplete += TornadoOff;

		tMyTrans.parent = tor;		//토네도의 자식으로 들어간다. 
		Vector3 vTornadoPoint = new Vector3(0, 8, -1);
		Vector3 vKeepPosition = tMyTrans.localPosition;

		// Read after parenting, so this is the position relative to the tornado. TornadoOff restores
		// it before the parent is set back, dropping the unit where the tornado has carried it.
		vOriginPosition = vKeepPosition;	//원 위치를 기억해 본다. 

		// Sits 8 above the tornado's origin while the RotateAdd tween spins it 360 degrees every
		// 0.2 s.
		tMyTrans.localPosition = vTornadoPoint;

		//여기서 iTween을 이용하여 회전을 한다. 
		iTween.RotateAdd(gameObject, iTween.Hash("y", 360f, "time", 0.2f, 
		                                         "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
	}

	/// <summary>
	/// Stops the spin and resets rotation before restoring the local position under the tornado,
	/// then reparents the unit to the enemy container.
	/// </summary>
	public virtual void TornadoOff()
	{
		isTornado = false;
		iTween.Stop(gameObject);
		tMyTrans.rotation = Quaternion.identity;
		tMyTrans.localPosition = vOriginPosition;
		tMyTrans.parent = MonoSingleton<GameInterface>.inst.managerEnemyRespawner.parent_Enemy;

		if(_state != ANIMSTATE.die)
			state = ANIMSTATE.walk;

		// Unsubscribing keeps a later tornado from calling this again.
		Skill_Tornado.onComplete -= TornadoOff;
	}

	/// <summary>
	/// Rises 8 in 0.2 s linearly, falls back over 0.4 s with ease-out, then walks unless dead; it
	/// does not set the updown state itself.
	/// </summary>
	public virtual IEnumerator Updown()
	{
		if(_state == ANIMSTATE.die)
			yield break;

		float oldPositionY = tMyTrans.position.y;

		iTween.MoveTo(gameObject, iTween.Hash("y", oldPositionY + 8f, "time", 0.2f, 
		                                      "easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.2f);

		iTween.MoveTo(gameObject, iTween.Hash("y", oldPositionY, "time", 0.4f, 
		                                      "easeType", iTween.EaseType.easeOutCubic));
		yield return new WaitForSeconds(0.4f);

		if(_state != ANIMSTATE.die)
			state = ANIMSTATE.walk;
	}

	/// <summary>
	/// Method form of the state setter, with the same no-op on an unchanged state.
	/// </summary>
	public void SetState(ANIMSTATE _s) { state = _s;}
	
}
