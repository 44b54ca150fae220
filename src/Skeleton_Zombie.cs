/*
 * Runs a melee enemy that ignores knockback, tornado and updown, because those overrides are empty
 * and Update has no knockback or tornado check. Each frame it idles outside play, fades out after
 * death, walks while no targets are tracked, and attacks the nearest target once the attack delay
 * has expired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TargetPro;

public class Skeleton_Zombie : SkeletonData {
	public override void Start () {
		base.Start ();
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		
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
			// The fade starts only after boneAnim stops playing, and the object is deactivated
			// once alpha falls to 0.01 or lower.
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
		
		// When the state is attack and there are no targets, neither branch runs and the attack
		// state is left as it is.
		if(tTracker.targets.Count==0 && _state!=ANIMSTATE.attack) {
			state = ANIMSTATE.walk;
			Walk();
		}
		else if(_state!=ANIMSTATE.attack) {
			state = ANIMSTATE.idle;
		}
		if(fAttackdelayTime>0) {
			fAttackdelayTime-=Time.deltaTime;
			return;
		}
		if(tTracker.targets.Count>0) {
			tAttackTarget = CheckNearEnemy();
			state = ANIMSTATE.attack;
			
			
			if(GetComponent<Renderer>().enabled==false) {
				tAttackTarget.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()),SendMessageOptions.DontRequireReceiver);				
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
