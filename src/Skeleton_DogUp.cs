/*
 * Runs a melee enemy that swaps its head texture at start. Each frame it idles outside play, fades
 * out when dead, walks when no targets are tracked, and otherwise stands or attacks the nearest
 * target after the attack delay expires.
 */
using UnityEngine;
using TargetPro;

public class Skeleton_DogUp : SkeletonData {
	public override void Start () {
		base.Start ();
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		boneAnim.SwapBoneTexture("Head", "Monster4", "Head1","Monster4","Head2");
		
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
		// While the delay is positive the frame ends here, after movement has already been chosen
		// above.
		if(fAttackdelayTime>0) {
			fAttackdelayTime-=Time.deltaTime;
			return;
		}
		if(tTracker.targets.Count>0) {
			tAttackTarget = CheckNearEnemy();
			state = ANIMSTATE.attack;
			
			// With the Renderer disabled, damage goes straight to the chosen target through
			// SendMessage, and DontRequireReceiver keeps a target without a Hit method from
			// raising an error.
			if(GetComponent<Renderer>().enabled==false) {
				tAttackTarget.SendMessage("Hit",int.Parse(this.mData.dataAttackDamage.Descryption()),SendMessageOptions.DontRequireReceiver);
				
			}
			
			
			
		}
	}
}
