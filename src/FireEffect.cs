/*
 * Moves a damaging projectile from a start to an end local position while doubling its scale,
 * fades it out, and deactivates it. Each enable resets position, scale and colour and starts both
 * coroutines. Disabling stops both. Touching a CapsuleCollider on the Player layer sends Hit with
 * the parsed damage.
 */
using UnityEngine;
using System.Collections;

public class FireEffect : MonoBehaviour {
	public Vector3 vStartLocalPosition;
	public Vector3 vEndLocalPosition;
	
	public string damage;
	private tk2dSprite sprite;
	Transform tMyTrans;
	
	void Awake()
	{
		tMyTrans = transform;
		sprite = GetComponent<tk2dSprite>();
	}
	void OnEnable()
	{
		transform.localPosition = vStartLocalPosition;
		transform.localScale =  Vector3.one;
		sprite.color = Color.white;
		StartCoroutine("Moving");
		StartCoroutine("FadeOut");
	}
	void OnDisable()
	{
		StopAllCoroutines();
	}
	IEnumerator Moving()
	{
		float timer = 0;
		// The loop runs only while x is above the end x, so the end must lie to the left of the
		// start. The lerp clamps at t = 1 after one second, where the scale reaches 2.
		while(transform.localPosition.x > vEndLocalPosition.x)
		{
			timer+=Time.deltaTime;
			yield return null;
			tMyTrans.localPosition = Vector3.Lerp(vStartLocalPosition,vEndLocalPosition,timer);
			tMyTrans.localScale = Vector3.Lerp(Vector3.one,Vector3.one*2,timer);
		}
	}
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(0.5f);
		
		float timer = 0;
		// The fade starts half a second after enabling and takes about one second. It stops at
		// alpha 0.05 rather than waiting for zero.
		while(sprite.color.a > 0.05f)
		{
			timer+=Time.deltaTime;
			yield return null;
			sprite.color =  Color.Lerp(Color.white,Color.clear,timer);
		}
		yield return null;
		gameObject.SetActive(false);
	}
	public void SetDamage(string _damage)
	{
		damage = _damage;
	}
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Player")
			 && other.GetType() == typeof (CapsuleCollider))
		{
			// damage must parse as an int, or this call throws.
			other.SendMessage("Hit",int.Parse(damage),SendMessageOptions.DontRequireReceiver);		
		}
	}
}
