/*
 * A car skill drives a vehicle rightward and damages each enemy it touches until it runs out of
 * hit points or passes a deadline. SkillOn checks the player, resets the car through Init and
 * starts looping wing and body tweens, and Update moves the car in the run state. A hit that drops
 * hp below zero, or crossing fDeadLine, disables the collider and starts DestroyObject, which
 * plays the crash, fades the sprites and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Skill_Car : SkillData {
	public GameObject go_Body, go_Wing;
	public Transform[] tWheel;
	public tk2dSprite[] colorDown;
	public Vector3 initBodyLocalPosition, initWingLocalPosition, initTireLocalPosition;
	public AudioClip clip_Destroy;

	public Player player;
	public enum state {
		run,
		destroy
	}
	state _state;
	int hp;
	public float fDeadLine = 260, fSpeed = 0.2f;

	public override bool SkillOn(){
		if(player.isPossibleSkill() == false){
			return false;
		}
		gameObject.SetActive (true);
		player.state = CharacterData.ANIMSTATE.skill;
		// The car breaks up 5 units before the enemy respawn x.
		fDeadLine = MonoSingleton <GameInterface >.inst.managerEnemyRespawner.respawnPosition.x - 5;
		base.SkillOn ();
		source_Effect.loop = true;

		Init ();
		iTween.RotateTo (go_Wing,iTween.Hash("x",-70,"looptype",iTween.LoopType.pingPong,"easeType",iTween.EaseType.easeOutExpo));
		iTween.MoveTo(go_Body,iTween.Hash("y",0.5f, "islocal",true,"looptype",iTween.LoopType.pingPong, "easeType",iTween.EaseType.easeOutElastic));

		return true;
	}

	void Update(){
		if(Time.timeScale == 0)return;
		switch(_state){
		case state.run:
			for(int i = 0; i <tWheel.Length; i++){
				tWheel[i].Rotate(Vector3.back * 5);
			}
		
			// Movement is per frame rather than scaled by deltaTime, and multiplying by timeScale
			// makes slowed time slow the car.
			transform.Translate(Vector3.right * fSpeed * MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale);
			
			if(transform.position.x > fDeadLine){
				GetComponent<Collider>().enabled = false;
		
				// The coroutine runs up to its first yield before the next line sets _state to
				// destroy, so its guard passes this time; any later start returns at once.
				StartCoroutine("DestroyObject");
				_state = state.destroy;
			}
			
			break;
		}
	}

	IEnumerator DestroyObject(){
		if(_state == state.destroy) yield break;
		yield return null;
		source_Effect.Stop();
		SoundPlayManager.playClip(source_Effect, clip_Destroy );
		source_Effect.loop = false;

		iTween.MoveTo(go_Body,iTween.Hash("y",-1.2f,"isLocal",true,"time",1.5f,"easeType",iTween.EaseType.easeOutBack));

		go_Wing.transform.rotation = Quaternion.identity;
		iTween.Stop(go_Wing);

		iTween.RotateAdd(go_Wing,iTween.Hash("z",-1200,"time",1.5f,"easeType",iTween.EaseType.linear));
		iTween.MoveTo(tWheel[0].gameObject,iTween.Hash("x",30,"time",1.5f,"islocal",true,"easeType",iTween.EaseType.linear));
		iTween.RotateAdd(tWheel[0].gameObject,iTween.Hash("z",-720,"time",1.5f,"looptype",iTween.LoopType.loop,"easeType",iTween.EaseType.linear));

		yield return new WaitForSeconds(1.5f);
		iTween.Stop(gameObject, true);

		float timer = 0;
		// The inner loop yields once per sprite while timer rises only once per pass, so the fade
		// lasts longer with more sprites. At 60 fps timer gains about 0.083 per pass and needs 12
		// passes, which is 48 frames with 4 sprites. Color.Lerp clamps, so alpha reaches exactly 0
		// when timer reaches 1.
		while(colorDown[0].color.a != 0){
			timer += Time.deltaTime*5;
			for(int i = 0 ; i < colorDown.Length; i++){
				yield return null;
				colorDown[i].color = Color.Lerp(Color.white,Color.clear, timer);
			}
		}
		
		gameObject.SetActive(false);
	}

	void Init(){
		_state = state.run;
		iTween.Stop(go_Wing);
		iTween.Stop(go_Body);
		transform.position = new Vector3(-30,0,-0.5f);
		// The car's hit points start at its own damage value.
		hp = int.Parse(mData.damage.Descryption());

		transform.GetComponent<Collider>().enabled = true;

		go_Body.transform.localPosition = initBodyLocalPosition;
		go_Wing.transform.localPosition = initWingLocalPosition;
		go_Wing.transform.rotation = Quaternion.identity;
		tWheel[0].localPosition = initTireLocalPosition;

		for(int i = 0 ; i < colorDown.Length; i++){
			colorDown[i].color = Color.white;
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.GetType() == typeof(CapsuleCollider)){
			SkeletonData sd = other.GetComponent <SkeletonData>();
			if(sd == null){
				SkelArcherData sad = other.GetComponent <SkelArcherData>();
				hp -= int.Parse(sad.iHP);
				sad.Hit(int.Parse(mData.damage.Descryption()));
			}else{
				hp -= int.Parse(sd.iHP);
				
				if(other.tag == "boss"){
					// Bosses take a third of the damage, rounded, so 100 becomes 33.
					sd.Hit(Mathf.RoundToInt(float.Parse(mData.damage.Descryption())/3));
				}else{
					sd.Hit(int.Parse(mData.damage.Descryption()));
				}
			}

			// Only going below zero ends the run. With 100 hp, enemies with 60 and 40 iHP leave
			// the car at 0 and still running.
			if(hp < 0){
				transform.GetComponent<Collider>().enabled = false;
				
				
				StartCoroutine("DestroyObject");
				_state = state.destroy;
			}
		}
	}
}
