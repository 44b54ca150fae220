/*
 * A one-shot mine dropped where the player stands. When a capsule collider stays in its trigger,
 * it explodes once and sends Hit with the parsed damage to every target held by tTracker. SkillOff
 * then removes it seven seconds later. isSkillOn is the flag shared by OnEnable, OnTriggerStay and
 * SkillOff.
 */
using UnityEngine;

public class Claymore : MonoBehaviour {

	public Player player;
	public GameObject go_ExplorerEffect;
	
	public string _damage;
	
	Transform	tMyTrans;
	public TargetTracker tTracker;
	
	Vector3 vOnPosition;
	
	public AudioClip	clip_Explosion;
	
	AudioSource source_Effect;
	
	bool isSkillOn;
	
	void OnEnable()
	{
		if(source_Effect == null)
			source_Effect = gameObject.AddComponent<AudioSource>();
		source_Effect.playOnAwake = false;
		
		// Registered at each enable and removed at each disable, and in SkillOff before the object
		// is destroyed.
		source_Effect.AddVolumeController(SOUNDTYPE.SOUND);
		
        gameObject.SetActive(true);
		if(tMyTrans == null)
		{
			tMyTrans = gameObject.transform;
		}
		
		tMyTrans.GetComponent<Collider>().enabled = true;
		gameObject.GetComponent<Renderer>().enabled = true;
		tTracker.enabled = true;
		
		// The mine takes the player's current position, and the player is put into the skill
		// animation state.
		vOnPosition = player.tMyTrans.position;
		tMyTrans.position = vOnPosition;
		player.state = CharacterData.ANIMSTATE.skill;
		
		isSkillOn = false;
	}
	
	void OnDisable()
	{
		source_Effect.RemoveVolumeController(SOUNDTYPE.SOUND);
	}
	
	void SkillOff()
	{	
		source_Effect.RemoveVolumeController(SOUNDTYPE.SOUND);
		
		
		isSkillOn = false;
		go_ExplorerEffect.SetActive(false);
		Destroy(gameObject);
	}
	
	void OnTriggerStay(Collider other)
	{
		// Only a collider whose runtime type is exactly CapsuleCollider sets the mine off; box,
		// sphere or mesh colliders are ignored.
		if(other.GetType() == typeof(CapsuleCollider))
		{
			// OnTriggerStay fires on every physics step while the colliders overlap, so this flag
			// keeps it to a single explosion.
			if(isSkillOn)
				return;
				
			isSkillOn = true;
			
			tMyTrans.GetComponent<Collider>().enabled = false;
			go_ExplorerEffect.SetActive(true);

			source_Effect.playClip(clip_Explosion);

			int intDamage = int.Parse(_damage.Descryption());
			for(int i = 0; i < tTracker.targets.Count; ++i)
			{
				// DontRequireReceiver lets targets that have no Hit method be passed over without
				// an error.
				tTracker.targets[i].transform.SendMessage("Hit",intDamage,SendMessageOptions.DontRequireReceiver);
			}
			
			gameObject.GetComponent<Renderer>().enabled = false;
			// The seven-second delay lets the explosion effect and sound run before SkillOff hides
			// the effect and destroys the mine.
			Invoke("SkillOff", 7.0f);			
		}
	}
}
