/*
 * Drives a combat unit through a state machine. The state setter plays the matching bone animation
 * and, for action states, starts WaitForQueued, which waits out the clip, arms an attack or shot
 * cooldown and moves to a queued follow-up state. Update handles game-over poses, the dying
 * fade-out, walking to a dead line and attacking the tracked target each frame, while Hit applies
 * damage or healing to HP held as a string. Stats come from mData, loaded in Awake by type and
 * level. OnEnable registers the unit and its animation callbacks, then resets it through Init.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using SmoothMoves;

public class CharacterData : MonoBehaviour {     // 캐릭터들이 사용하는 : 플레이 캐릭터, 적군, 버그

	public CharData mData = new CharData();         //캐릭터의 레벨업 Data 테이블
	[HideInInspector]
	public Transform		tAttackTarget;          //공격할 Target의 Transform;
	[HideInInspector]
	public  float			fDisAppearTime;         //죽고 사라지기까지의 걸리는 시간

	[HideInInspector]
	public ANIMSTATE _state =	ANIMSTATE.walk;
	/// <summary>
	/// HP is kept as a decimal string and parsed with int.Parse wherever it is read or changed.
	/// </summary>
	public string			iHP;					// 현재 캐릭터의 HP		
	public float 			fHpPercent = 1f;

	public float			fMoveSpeed = 1f;	
	/// <summary>
	/// Overwritten in Init with the enemy respawner's x minus 0.5; once past it, the unit stops and
	/// idles.
	/// </summary>
	public float  			fDeadLine = -36f;	
	protected float			fAttackdelayTime;
	protected float 		fArrowdelayTime;

	public SmoothMoves.BoneAnimation boneAnim;
	public TargetTracker 	tTracker;	// 캐릭터의 TargetTracker
	public GameObject    	go_HealEffect;
	public tk2dUIProgressBar pgb_HP;	// HP게이지 Progressbar
	public Transform 		tMyTrans;   // 캐릭터 자신의 trans
	public string 			strType;	// 캐릭터의 종류 ( ESTLYN . 고블린 . 몬 )
	public Vector3 			respawnPosition = new Vector3(60f,0f,0f);	// 리스폰될 위치.
	public Targetable 		tTargetable;		// 캐릭터의 타겟팅 관리.
	public GameObject		go_HitEffect;				// 캐릭터가 맞았을때 나타날 Effect
	public Vector3			diePosition = new Vector3(0,0,30);	// 캐릭터가 죽을때 눕혀질 위치를 잡아주는 변수

	public  AudioClip[]       clip_Attack;
	public  AudioClip[]       clip_Arrow;
	public  AudioClip[]       clip_Shot;
	public  AudioClip[]       clip_Die;
	public  AudioClip[]       clip_Hit;
	protected AudioSource       source_Effect;

	public Color outColor=new Color(1f,1f,1f,0f);		// 캐릭터가 사라질때 fade out 하기위해 Color에 0을 넣어줌

	[HideInInspector]
	public bool isImmortal;		// true 일경우, 해당 캐릭터는 무적상태이며 어떤 공격이 들어와도 체력이 소모되지 않는다.


	/// <summary>
	/// Each pairs an action clip with the clip and state to switch to once it ends; the setter
	/// hands them to WaitForQueued.
	/// </summary>
	public QueuedPlay attackNext;
	public QueuedPlay skillNext;
	public QueuedPlay spearNext;
	public QueuedPlay arrowNext;
	public QueuedPlay healNext;
	public QueuedPlay shotNext;


	public ANIMSTATE state
	{
		get
		{
			return _state;
		}
		set
		{
			// Assigning the same state again does nothing, so an animation is not restarted
			// mid-clip.
			if (_state != value)
			{
				ChangeAnim(_state, value);  
				_state = value;

				// Stopping first keeps a queued transition from an earlier state from overriding
				// the new one when its wait ends.
				StopCoroutine("WaitForQueued");  

				// 캐릭터의 현재 state가 변할 시 미리 WaitForQueued 커루틴을 중지 시킨다.

				switch (_state)
				{
				case ANIMSTATE.idle:
					boneAnim.Play("Idle");
					break;
				case ANIMSTATE.walk:
					boneAnim.Play("Walk");
					break;
				case ANIMSTATE.attack:
					boneAnim.Play("Attack");
					StartCoroutine("WaitForQueued", attackNext);
					break;
				case ANIMSTATE.shot:
					boneAnim.Play("Shot");
					StartCoroutine("WaitForQueued", shotNext);
					break;
				case ANIMSTATE.skill:
					VoiceOn();
					boneAnim.Play("Skill");
					StartCoroutine("WaitForQueued", skillNext);
					break;
				case ANIMSTATE.heal:
					boneAnim.Play("Heal");
					StartCoroutine("WaitForQueued", healNext);
					break;
				case ANIMSTATE.spear:
					boneAnim.Play("Spear");
					StartCoroutine("WaitForQueued", spearNext);
					break;
				case ANIMSTATE.arrow:
					boneAnim.Play("Arrow");
					StartCoroutine("WaitForQueued", arrowNext);
					break;
				case ANIMSTATE.die:
					// The unit leaves the PlayerCheck list here, so OnDisable only removes units
					// that are still alive.
					MonoSingleton<PlayerCheck>.inst.DeleteUnit(tMyTrans);
					boneAnim.Play("Die");
					break;
				case ANIMSTATE.delay:
					boneAnim.Play("Idle");
					break;
				case ANIMSTATE.win:
					boneAnim.Play("Win");
					break;
				default:
					break;
				}
			}
		}
	}

	public virtual void OnRender()
	{
		boneAnim.enabled = true;
		boneAnim.GetComponent<Animation>().enabled = true;
		boneAnim.GetComponent<Renderer>().enabled = true; 
		StartCoroutine("OnColor");
	}

	public virtual void ChangeAnim(ANIMSTATE pre, ANIMSTATE next){}

	/// <summary>
	/// Resets the tint to white and keeps color updates on until the mesh alpha reads exactly 1.
	/// </summary>
	IEnumerator OnColor()  
	{
		boneAnim.updateColors = true;
		boneAnim.SetMeshColor(Color.white);
		yield return null;
		while (boneAnim.mMeshColor.a!=1)
		{
			yield return null;
		}
		boneAnim.updateColors = false;
	}


	public virtual void OffRender()
	{
		boneAnim.enabled = false;  
		boneAnim.GetComponent<Animation>().enabled = false;
		boneAnim.GetComponent<Renderer>().enabled = false;
	}

	public enum ANIMSTATE
	{
		idle,
		walk,
		heal,
		attack,
		shot,
		spear,
		arrow,
		skill,
		delay,
		die,
		win
	}

	public struct QueuedPlay
	{
		public string currentClipName;
		public string nextClipName;
		public ANIMSTATE nextState;
		public QueuedPlay(string _currentClipName, string _nextClipName, ANIMSTATE _nextState)
		{
			currentClipName = _currentClipName;
			nextClipName = _nextClipName;
			nextState = _nextState;
		}
	}
	
	/// <summary>
	/// Example: a 0.6 second Attack clip with a data delay of 1.5 sets fAttackdelayTime to 2.1,
	/// which Update counts down, so the next attack can start 1.5 seconds after the clip ends. Clip
	/// names other than Attack, Spear, Heal, Shot and Arrow set no cooldown.
	/// </summary>
	public virtual IEnumerator WaitForQueued(QueuedPlay next)
	{
		float time = boneAnim[next.currentClipName].length;

		if (next.currentClipName == "Attack" || next.currentClipName == "Spear" || next.currentClipName == "Heal") 
		{
			fAttackdelayTime = float.Parse(this.mData.dataAttackdelayTime.Descryption()) + time;
		}
		else if (next.currentClipName == "Shot" || next.currentClipName == "Arrow") 
		{
			fArrowdelayTime = float.Parse(this.mData.dataShotdelayTime.Descryption()) + time;
		}    

		yield return new WaitForSeconds(time);   
		boneAnim.Play(next.nextClipName);
		state = next.nextState;                       
	}

	public virtual void Awake  (){

		// 기본 설정  
		if (tMyTrans == null){ 
			tMyTrans = transform;
		}

		if (source_Effect == null) 
		{
			source_Effect = gameObject.AddComponent<AudioSource>();
			source_Effect.loop = false;
			source_Effect.playOnAwake = false;
		}

		// Needs strType set before Awake; the stored level for that type is parsed as an int and
		// used to load the stats table.
		this.mData =  CharacterStats.GetCharacterData(strType,int.Parse(CharacterStats.GetLevel( strType ).Descryption()));   
	}

	public virtual void Start () {
		int animationCount = boneAnim.GetClipCount();
		for (int i = 0;i<animationCount;i++)
		{
			boneAnim[i].fps *= MonoSingleton<GameDataManager>.inst.Fps.frameSpeed;
		}
		 
	}

	public virtual void VoiceOn()
	{
		
	}

	public virtual void OnEnable()  {
		tTargetable.enabled = true;


		VolumeManager.AddVolumeController(source_Effect, SOUNDTYPE.SOUND);
		
		// The user trigger plays attack sounds and the collider trigger delivers damage; OnDisable
		// unregisters both.
		boneAnim.RegisterUserTriggerDelegate(FindTarget);
		boneAnim.RegisterColliderTriggerDelegate(AttackEnemy);
		
		MonoSingleton<PlayerCheck>.inst.AddUnit(tMyTrans);
		Init();
		 
	}

	public virtual void Init()
	{
		// Random.Range with ints excludes the upper bound, so y is -8, -6 or -4. A y of -4 gives z
		// 0.6, -6 gives -1.6 and -8 gives -1.8.
		respawnPosition.y=UnityEngine.Random.Range(-4,-1)*2;

		if(respawnPosition.y > -6f)
			respawnPosition.z=1+0.1f*respawnPosition.y;
		else
			respawnPosition.z=-1+0.1f*respawnPosition.y;

		fDeadLine = MonoSingleton<GameInterface>.inst.managerEnemyRespawner.respawnPosition.x - 0.5f;
		tMyTrans.position=respawnPosition;
		iHP = this.mData.dataMaxHP.Descryption();

		// Passing through idle makes the walk assignment a real change, so the setter replays Walk
		// even if the unit was disabled while walking.
		state = ANIMSTATE.idle;         // 캐릭터의 state를 idle상태로 만든다음 진행 
		
		state = ANIMSTATE.walk;   // 캐릭터의 state를 walk상태로 만든다음 진행

		pgb_HP.Value = 1f;
		fHpPercent = 1f;
	}

	public virtual void OnDisable()  {


		boneAnim.UnregisterUserTriggerDelegate(FindTarget);
		boneAnim.UnregisterColliderTriggerDelegate(AttackEnemy);
		
		// Dead units were already removed in the die branch of the state setter; the null check
		// covers PlayerCheck no longer existing.
		if(int.Parse(iHP) > 0 && MonoSingleton<PlayerCheck>.inst!=null)
		{
			MonoSingleton<PlayerCheck>.inst.DeleteUnit(tMyTrans);
		}
		boneAnim.enabled = false;       
		boneAnim.GetComponent<Animation>().enabled = false;

		VolumeManager.RemoveVolumeController(source_Effect,SOUNDTYPE.SOUND);

	}

	public virtual void Update ()
	{
		

		if (Time.timeScale == 0f)
			return;
		
		// Outside the game and ready phases, a living unit stops acting: it idles on a loss and
		// plays Win otherwise.
		if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game && _state != ANIMSTATE.die && MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.ready)
		{
			if (MonoSingleton<GameInterface>.inst.gameState == GAMESTATE.lose) 
			{
				state = ANIMSTATE.idle;
			}
			else
			{
				state = ANIMSTATE.win;
			}
			return;
		}

		// While dead, the unit is pinned to the diePosition depth. Once the death clip ends, it
		// fades toward outColor: the Lerp factor grows by a tenth of elapsed time each frame and
		// is applied to the already faded color. The object is deactivated when alpha reaches
		// 0.01, or at once if its renderer is off.
		if (_state == ANIMSTATE.die)  
		{
			diePosition.x = tMyTrans.position.x;
			diePosition.y = tMyTrans.position.y;
			tMyTrans.position = diePosition;

			if (!GetComponent<Renderer>().enabled)                 
			{
				pgb_HP.gameObject.SetActive(false);
				gameObject.SetActive(false);
			}

			if (!boneAnim.isPlaying)    
			{  
				boneAnim.updateColors = true;	 
				fDisAppearTime += Time.deltaTime*0.1f;   

				boneAnim.mMeshColor = Color.Lerp(boneAnim.mMeshColor, outColor, fDisAppearTime);
				if (boneAnim.mMeshColor.a <= 0.01f)
				{
					boneAnim.updateColors = false;
					pgb_HP.gameObject.SetActive(false);
					gameObject.SetActive(false);                 
				}
			}
			return;
		}

		// With no targets, the unit walks right until it passes fDeadLine, then idles; with
		// targets, it idles between attacks.
		if (tTracker.targets.Count==0&&_state != ANIMSTATE.attack)
		{
			if (tMyTrans.position.x > fDeadLine)
			{
				state = ANIMSTATE.idle;
			}
			else 
			{
				state = ANIMSTATE.walk;
				Walk();
			} 
		} 
			else if (_state != ANIMSTATE.attack)
		{	
			state = ANIMSTATE.idle;		
		}
	
		if (fAttackdelayTime > 0)
		{
			fAttackdelayTime -= Time.deltaTime;
		}
		else if (tTracker.targets.Count>0)		// 공격 딜레이 시간이 지나고 현재 나의 타겟에 잡힌 유닛이 1이상일경우 공격을 수행한다.
		{
			tAttackTarget = CheckNearEnemy();
			state = ANIMSTATE.attack;

			// With this object's renderer off, damage goes straight to the target rather than
			// through the animation's collider trigger in AttackEnemy.
			if(!GetComponent<Renderer>().enabled)
			{
				tAttackTarget.SendMessage("Hit", int.Parse(this.mData.dataAttackDamage.Descryption()), SendMessageOptions.DontRequireReceiver);
			}
		}

	}

	public virtual void Walk()
	{
		tMyTrans.Translate(Vector3.right * fMoveSpeed *  MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale);
	}

	public virtual void FindTarget(SmoothMoves.UserTriggerEvent userTriggerEvent)
	{
		if (userTriggerEvent.tag == "Attack")
		{
			SoundPlayManager.playClip(source_Effect, clip_Attack[UnityEngine.Random.Range(0, clip_Attack.Length)]);
		}
	}
	
	/// <summary>
	/// Picks the target with the smallest signed x offset from this unit, so a target behind wins
	/// over one ahead. Callers must ensure the list is not empty, since index 0 is read when
	/// nothing beats the start value.
	/// </summary>
	public Transform CheckNearEnemy()
	{
		float fNearDistance = 100000;
		int iNearTarget = 0;
		
		for(int i = 0; i < tTracker.targets.Count; i++)
		{
			float fDis = tTracker.targets[i].transform.position.x - tMyTrans.position.x;
			if( fNearDistance > fDis )
			{
				fNearDistance = fDis;
				iNearTarget = i;
			}
		}
		return tTracker.targets[iNearTarget].transform;
	}
	
	public virtual void AttackEnemy(SmoothMoves.ColliderTriggerEvent ColliderEvent)
	{
		// Damage lands only when an Attack-tagged bone collider enters a CapsuleCollider whose
		// transform is the current attack target.
		if (ColliderEvent.tag == "Attack" && ColliderEvent.triggerType == SmoothMoves.ColliderTriggerEvent.TRIGGER_TYPE.TRIGGER_ENTER && ColliderEvent.otherCollider.GetType() == typeof(CapsuleCollider) && ColliderEvent.otherCollider.transform == tAttackTarget)
		{
			tAttackTarget.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()), SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Negative damage heals. With max HP 100, current HP 90 and damage -20, HP becomes 110 and is
	/// clamped to 100, the bar reads 1 and the heal effect plays. Reaching 0 or less stops all
	/// coroutines, including queued transitions, before switching to die.
	/// </summary>
	public virtual void Hit(int damage)
	{
		if (isImmortal)
			return;
		else if (state == ANIMSTATE.die)
			return;
		else
		{
			int iHp = int.Parse(iHP);
			iHp -= damage;
			if(iHp > int.Parse(this.mData.dataMaxHP.Descryption() ))
			{
				iHp = int.Parse(this.mData.dataMaxHP.Descryption() );
			}			
			iHP = iHp.ToString();
			pgb_HP.gameObject.SetActive(true);
			pgb_HP.GetComponent<HpViewer>().OnView();
			pgb_HP.Value = iHp / float.Parse(this.mData.dataMaxHP.Descryption() );
			fHpPercent = pgb_HP.Value; 
			if (iHp <= 0)
			{
				tTargetable.enabled = false;

				StopAllCoroutines();                             
				state = ANIMSTATE.die;
				fDisAppearTime = 0 ;   
				// Toggling off then on restarts the effect even if it is still active.
				go_HitEffect.SetActive(false);
				go_HitEffect.SetActive(true);

				SoundPlayManager.playClip(source_Effect, clip_Die[UnityEngine.Random.Range(0, clip_Die.Length)]);
			
			}
			else if(damage > 0)
			{
				go_HitEffect.SetActive(false);
				go_HitEffect.SetActive(true);
				
				SoundPlayManager.playClip(source_Effect, clip_Hit[UnityEngine.Random.Range(0, clip_Hit.Length)]);
				
				StartCoroutine("HitAction");
			}
			else
			{
				go_HealEffect.SetActive(false);
				go_HealEffect.SetActive(true);
			}
		}
	}
	
	IEnumerator HitAction()  // 캐릭터가 데미지를 입을때 / 짧은 시간 동안이지만 빨갛게 변한다.
	{
		boneAnim.updateColors = true;
		boneAnim.SetMeshColor(Color.red);

		yield return new WaitForSeconds(0.05f);
		boneAnim.SetMeshColor(Color.white);
		yield return null;  
		boneAnim.updateColors = false;
	}  
}
