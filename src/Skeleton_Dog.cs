/*
 * Drives a melee enemy each frame: it idles outside play, fades out and deactivates once dead,
 * walks while its tracker has no targets, and attacks the nearest target once the attack delay has
 * run out. Start only queues the Attack play, and Update holds the whole per-frame state machine.
 */
using UnityEngine;
using TargetPro;

public class Skeleton_Dog : SkeletonData {
	public override void Start () {
		base.Start ();
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		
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
			// Only x and y follow the transform, so the body stays at the z already stored in
			// diePosition.
			diePosition.x = tMyTrans.position.x;
			diePosition.y = tMyTrans.position.y;
			tMyTrans.position = diePosition;
			
			
			
			if(GetComponent<Renderer>().enabled==false) {
				pgb_HP.gameObject.SetActive( false);
				gameObject.SetActive( false);
			}
			if(!boneAnim.isPlaying) {
				boneAnim.updateColors = true;
				// The blend factor grows by 0.1 per second, so it reaches 1 after 10 seconds, and
				// at that point Lerp returns outColor.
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
}
