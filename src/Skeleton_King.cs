/*
 * Configures a melee enemy with queued Attack and Spear plays and deals attack damage from
 * collider events tagged Attack or Spear. It keeps the base Update and replaces knockback, tornado
 * and updown with empty overrides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TargetPro;
using SmoothMoves;

public class Skeleton_King : SkeletonData {

	public override void Start () {
		base.Start ();
		
		attackNext = new QueuedPlay("Attack","Idle",ANIMSTATE.delay);
		spearNext = new QueuedPlay("Spear","Idle",ANIMSTATE.delay);

		
		
	}
	
	public override void AttackEnemy(SmoothMoves.ColliderTriggerEvent ColliderEvent) {
		if(ColliderEvent.tag=="Attack" || ColliderEvent.tag=="Spear") {
			// Only STAY contacts against capsule colliders receive Hit.
			if(ColliderEvent.triggerType==ColliderTriggerEvent.TRIGGER_TYPE.STAY && ColliderEvent.otherCollider.GetType()==typeof(CapsuleCollider)) {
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
