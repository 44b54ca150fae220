/*
 * Drives a healer that follows the unit returned by EnemyCheck.GetFirstUnit and sends it Hit with
 * its attack damage value when close enough. Update handles pause, knockback, idling outside play
 * and the death fade, then measures the squared distance to that unit. The HealEnd animation event
 * also sends Hit to the same target.
 */
using UnityEngine;
using System.Collections.Generic;
using TargetPro;

public class Skeleton_Healer : SkeletonData {
	private Transform tHealTarget;
	private Vector3 vDistanceTarget;
	/// <summary>
	/// This value is compared against the squared distance, so 200 allows a range of about 14.1
	/// units; a unit 10 away gives 100 and is healed.
	/// </summary>
	public float fHealDistance = 200;
	private List<Transform> listTargeted = new List<Transform>();
	private List<CharacterData> listHealTarget = new List<CharacterData>();
	
	public override void Start () {
		base.Start ();
		healNext = new QueuedPlay("Heal","Idle",ANIMSTATE.delay);
		
	}
	
	/// <summary>
	/// Both lists are emptied each time the object is re-enabled.
	/// </summary>
	public override void OnEnable () {
		base.OnEnable ();
		listTargeted.Clear();
		listHealTarget.Clear();
	}
	
	public override void Update () {
		if(Time.timeScale==0) {
			return;
		}
		if(_state==ANIMSTATE.knockback || _state==ANIMSTATE.tornado) {
			return;
		}
		if(MonoSingleton<GameInterface>.inst.gameState!=GAMESTATE.game && _state!=ANIMSTATE.die) {
			state = ANIMSTATE.idle;
			return;
		}
		if(_state==ANIMSTATE.die) {
			diePosition.x = tMyTrans.position.x;
			diePosition.y = tMyTrans.position.y;
			tMyTrans.position = diePosition;
			
			
			if(GetComponent<Renderer>().enabled==false) {
				pgb_HP.gameObject.SetActive( false);
				gameObject.SetActive( false);
			}
			if(!boneAnim.isPlaying) {
				boneAnim.updateColors = true;
				fDisAppearTime += Time.deltaTime*0.1f;
				Color mColor;
				mColor = Color.Lerp(boneAnim.mMeshColor,outColor,fDisAppearTime);
				boneAnim.mMeshColor = mColor;
				if(boneAnim.mMeshColor.a<=0.01f) {
					boneAnim.updateColors = false;
					pgb_HP.gameObject.SetActive( false);				
					
					gameObject.SetActive(false);
				}
			}
			return;
			
		}
		
		tHealTarget = MonoSingleton<EnemyCheck>.inst.GetFirstUnit();
		vDistanceTarget = tHealTarget.position-tMyTrans.position;
		
		// This check never switches to walking from idle or heal, even when the target is out of
		// range.
		if(vDistanceTarget.sqrMagnitude>fHealDistance && _state!=ANIMSTATE.idle && _state!=ANIMSTATE.heal) {
			state = ANIMSTATE.walk;
			Walk();
		}
		if(fAttackdelayTime>0) {
			fAttackdelayTime-=Time.deltaTime;
			return;
		}
		
		if(vDistanceTarget.sqrMagnitude<=fHealDistance) {
			state = ANIMSTATE.heal;
			if(GetComponent<Renderer>().enabled==false) {
				tHealTarget.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()),SendMessageOptions.DontRequireReceiver);
			}
			
		}
		
	}
	
	/// <summary>
	/// This runs on animation user events, and tHealTarget is the target stored by the latest
	/// Update.
	/// </summary>
	public override void FindTarget(SmoothMoves.UserTriggerEvent userTriggerEvent){
		if(userTriggerEvent.tag=="HealEnd") {
			tHealTarget.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()),SendMessageOptions.DontRequireReceiver);
		}
	}
	

}
