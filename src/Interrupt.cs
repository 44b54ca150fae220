/*
 * A skill object placed ahead of the player at offset (+7, +2, -5). Its gauge starts full and
 * shrinks with each Hit until the object deactivates itself.
 */
using UnityEngine;

public class Interrupt : MonoBehaviour {

	public Player player;
	public tk2dUIProgressBar pgb_Gauge;
	public string _damage;
	
	Transform	tMyTrans;
	
	Vector3 vOnPosition;

	void OnEnable()
	{
		if(tMyTrans == null)
		{
			tMyTrans = transform;
		}
		
		pgb_Gauge.Value = 1;
		
		vOnPosition = player.tMyTrans.position;
		vOnPosition.x += 7;
		vOnPosition.y += 2f;
		vOnPosition.z -= 5;
		tMyTrans.position = vOnPosition;
		
		player.state = CharacterData.ANIMSTATE.skill;
	}
	
	public void Hit(int damage)
	{
		int damageMax = int.Parse(_damage.Descryption());
		// Each hit removes damage/damageMax of the bar: with damageMax 100, a hit of 25 leaves
		// 0.75, and four such hits reach 0.
		pgb_Gauge.Value -= (float)damage / (float)damageMax;
		if(pgb_Gauge.Value <= 0)
		{
			gameObject.SetActive(false);	
		}
	}
}
