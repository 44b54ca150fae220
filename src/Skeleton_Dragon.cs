/*
 * Controls a dragon enemy that alternates melee and fire attacks. Update idles outside play, fades
 * out after death, walks when no targets are tracked, and, once the attack delay has expired,
 * picks Attack or Shot by AttackCount. Animation user events play an attack sound and switch on
 * fireEffect for Shot, while collider events deal melee damage. fireEffect takes its damage from
 * the arrow damage data at start. The knockback, tornado and updown overrides do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TargetPro;
using SmoothMoves;


public class Skeleton_Dragon : SkeletonData {
	/// <summary>
	/// Counts the melee attacks since the last Shot and cycles from 0 to 2.
	/// </summary>
	public int AttackCount;
	public GameObject fireEffect;
	public override void Start () {
		base.Start ();
		
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		shotNext = new QueuedPlay("Shot","Idle",ANIMSTATE.delay);
		fireEffect.GetComponent<FireEffect>().damage = mData.dataArrowDamage.Descryption();
		
	}
	
	public override void Update () {
		if(Time.timeScale==0) {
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
					gameObject.SetActive(false);
				}
			}
			return;
			
		}
		
		// Shot counts as busy just like attack, so neither walking nor idling overrides it.
		if(tTracker.targets.Count==0 && _state!=ANIMSTATE.attack && _state!=ANIMSTATE.shot) {
			state = ANIMSTATE.walk;
			Walk();
		}
		else if(_state!=ANIMSTATE.attack && _state!=ANIMSTATE.shot) {
			state = ANIMSTATE.idle;
		}
		if(fAttackdelayTime>0) {
			fAttackdelayTime-=Time.deltaTime;
			return;
		}
		if(tTracker.targets.Count>0) {
			// The pattern is two melee attacks, then a shot: count 0 gives an attack and becomes
			// 1, count 1 gives an attack and becomes 2, and count 2 resets to 0 and shoots.
			if(AttackCount<2) {
				AttackCount++;
				state = ANIMSTATE.attack;
				
				
				if(GetComponent<Renderer>().enabled==false) {
					// With the Renderer disabled, every tracked target is hit at once with melee
					// damage.
					for(int i = 0;i<tTracker.targets.Count;i++) {
						tTracker.targets[i].transform.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()),SendMessageOptions.DontRequireReceiver);
					}
				}				
			} else {
				AttackCount = 0;
				state = ANIMSTATE.shot;
				// The shot branch hits every tracked target with arrow damage rather than attack
				// damage.
				if(GetComponent<Renderer>().enabled==false) {
					for(int i = 0;i<tTracker.targets.Count;i++) {
						tTracker.targets[i].transform.SendMessage("Hit",int.Parse(this.mData.dataArrowDamage.Descryption()),SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			
			
			
			
		}
	}
	
	public override void FindTarget(SmoothMoves.UserTriggerEvent userTriggerEvent){
		if(userTriggerEvent.tag=="Attack" || userTriggerEvent.tag=="Shot") {
			SoundPlayManager.playClip(source_Effect,clip_Attack[Random.Range(0,clip_Attack.Length)]);
		}
		
		if(userTriggerEvent.tag=="Shot") {
			fireEffect.SetActive( true);	
		}
	}
	
	public override void AttackEnemy(SmoothMoves.ColliderTriggerEvent ColliderEvent) {
		if(ColliderEvent.tag=="Attack") {
			
		// Only STAY contacts on capsule colliders other than this dragon's own transform take
		// melee damage.
		if(ColliderEvent.triggerType==ColliderTriggerEvent.TRIGGER_TYPE.STAY && ColliderEvent.otherCollider.GetType()==typeof(CapsuleCollider) && ColliderEvent.otherCollider.transform!=tMyTrans) {
			ColliderEvent.otherCollider.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()),SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public override IEnumerator KnockBack() {
		yield break;
	}
	
	
	public override IEnumerator TornadoOn(Transform tor){yield break;}
		
	public override void TornadoOff(){}
	
	public override IEnumerator Updown(){yield break;}
}
