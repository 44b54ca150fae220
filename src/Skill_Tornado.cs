/*
 * A tornado skill sweeps 50 units right from the player's position and catches the enemies it
 * touches. Moving lerps it along the path, then SkillOff fires the static onComplete callback,
 * moves every other transform beneath it under tEnemy and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_Tornado : SkillData {
	public Player player;
	public static System.Action onComplete;
	public Transform tEnemy;
	Vector3 vStartPosition,vEndPosition;
	public float fSpeed = -0.33f;
	Transform tMyTrans;

	public override bool SkillOn(){
		if(player.isPossibleSkill() == false){
			return false;
		}
		
		gameObject.SetActive(true);
		if(tMyTrans == null) tMyTrans = transform;
		
		base.SkillOn ();
		player.state = CharacterData.ANIMSTATE.skill;

		vStartPosition = player.tMyTrans.position;
		vStartPosition.z = -5;
		vEndPosition = vStartPosition;
		vEndPosition.x += 50;

		tMyTrans.position = vStartPosition;

		StartCoroutine("Moving");
		return true;
	}

	IEnumerator Moving(){
		float timer = 0;
		while(timer < 1){
			// With an fSpeed of 0.5 the sweep takes 2 seconds, and Vector3.Lerp clamps progress
			// past 1.
			timer += Time.deltaTime * fSpeed;
			tMyTrans.position = Vector3.Lerp(vStartPosition, vEndPosition, timer);
			yield return null;
		}
		SkillOff();
	}

	void SkillOff(){
		if(onComplete != null){
			onComplete();
		}
		Transform[] skeletons = gameObject.GetComponentsInChildren<Transform>();
	
		for(int i = 0; i < skeletons.Length; i++){
			// GetComponentsInChildren also returns this object's own transform and every nested
			// descendant, so self is skipped here; the moved objects are not deactivated along
			// with the tornado below.
			if(skeletons[i] != transform){
				Debug.Log("clear");
				skeletons[i].parent = tEnemy;
			}
		}
		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider other){
		if(other.GetComponent <Collider>().GetType() == typeof(CapsuleCollider)){
			other.SendMessage("TornadoOn", tMyTrans ,SendMessageOptions.DontRequireReceiver);
			// This is sent without DontRequireReceiver, so Unity reports an error if the object
			// has no Hit method.
			other.SendMessage("Hit", int.Parse(mData.damage.Descryption()));
		}
	}
}
