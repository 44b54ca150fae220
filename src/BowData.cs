/*
 * Two arrow components fly from a shooter to a target along a curved arc and report damage when
 * they arrive. EnemyArrow and PlayerArrow use the same logic with mirrored offsets and spin. Shot
 * launches an arrow: it places it at a fixed offset, detaches it and records the start and end
 * points. Update advances a 0..1 progress value each frame; at 1 it sends Hit with the parsed
 * iDamage to the target, reattaches the arrow under tParent and deactivates it for reuse.
 */
using UnityEngine;

public class EnemyArrow : MonoBehaviour {
	public tk2dSprite sprite;

	public Vector3 shotLocalPosition = new Vector3(-7,5,-1);
	Quaternion qStartRotation = new Quaternion(0, 0, -0.3f, 1);
	public string iDamage;
	public enum STATE{
		none,
		move,
	}
	STATE state = STATE.move;

	public Transform tParent;
	public float fSpeed;
	float fFrame = 1 ;
	void Start () {
	
	}

	void OnEnable(){
		// A re-enabled arrow stays idle until Shot sets the state back to move.
		state = STATE.none;
		}

	public void Shot(Transform _tTarget){
		if(_tTarget == null) {gameObject.SetActive(false); return;}

		tTarget	 = _tTarget;

		transform.rotation = qStartRotation;
		transform.localPosition = shotLocalPosition;
		transform.localScale = Vector3.one; 
		transform.parent = null;

		vStartPosition = transform.position;	
		vEndPosition = tTarget.position + Vector3.up * 10 + Vector3.right*10;

		// Makes the flight time grow with the horizontal span, taking |dx|/(28*fSpeed) seconds: dx
		// 56 with fSpeed 1 gives 0.5 progress per second, so 2 seconds.
		fDistance = (28f)/ Mathf.Abs(vStartPosition.x - vEndPosition.x);
	 	
		fStartTime = 0;
		
		state = STATE.move;
	}

	Transform tTarget;
	Vector3 vEndPosition, vStartPosition, vCenter;
	float fStartTime;
	float fDistance;
	void Update () {
		if(state == STATE.move){
			fStartTime += Time.deltaTime * fSpeed * fDistance;
			vCenter = (vStartPosition + vEndPosition) * 0.5f;
			// The center sits 30 units below the midpoint, so slerping the offsets from it bends
			// the path into an upward arc.
			vCenter += Vector3.down*30;

			Vector3 riseRelCenter = vStartPosition - vCenter;
			Vector3 setRelCenter = vEndPosition - vCenter;
			
			transform.position = Vector3.Slerp( riseRelCenter, setRelCenter, fStartTime);
			transform.position += vCenter;
			
			// The spin rate is tied to fDistance so the arrow turns at the same pace as its flight
			// progresses.
			transform.Rotate(Vector3.back* -2 * fDistance * fFrame);

			if(fStartTime >= 1){
				tTarget.SendMessage("Hit",int.Parse(iDamage), SendMessageOptions.DontRequireReceiver);
				transform.parent = tParent;
				gameObject.SetActive(false);
			}
		}
	}
}

public class PlayerArrow : MonoBehaviour {
	public tk2dSprite sprite;

	public Vector3 shotLocalPosition = new Vector3(7,5,-1);
	Quaternion qStartRotation = new Quaternion(0, 0, 0.3f, 1);
	public string iDamage;
	public enum STATE{
		none,
		move,
	}
	STATE state = STATE.move;

	public Transform tParent;
	public float fSpeed;

	float fFrame = 1 ;

	void OnEnable(){
		state = STATE.none;
	}

	public void Shot(Transform _tTarget){
		tTarget	 = _tTarget;

		// Parenting to tParent first makes shotLocalPosition relative to tParent before the arrow
		// is detached.
		transform.parent = tParent;
		transform.rotation = qStartRotation;
		transform.localPosition = shotLocalPosition;
		transform.localScale = Vector3.one; 
		transform.parent = null;
		
		vStartPosition = transform.position;	
		vEndPosition = tTarget.position + Vector3.up * 5 + Vector3.right * 7;
		
		fDistance = (28f)/ Mathf.Abs(vStartPosition.x - vEndPosition.x);
		
		fStartTime = 0;
		
		state = STATE.move;
	}

	Transform tTarget;
	Vector3 vEndPosition, vStartPosition, vCenter;
	float fStartTime;
	float fDistance;

	void Update () {
		if(state == STATE.move){
			fStartTime += Time.deltaTime * fSpeed * fDistance;
			vCenter = (vStartPosition + vEndPosition) * 0.5f;
			vCenter += Vector3.down*30;

			Vector3 riseRelCenter = vStartPosition - vCenter;
			Vector3 setRelCenter = vEndPosition - vCenter;
			
			transform.position = Vector3.Slerp( riseRelCenter, setRelCenter, fStartTime);
			transform.position += vCenter;
			
			transform.Rotate(Vector3.back * 2* fDistance * fFrame);

			if(fStartTime >= 1){
				tTarget.SendMessage("Hit", int.Parse(iDamage), SendMessageOptions.DontRequireReceiver);
				transform.parent = tParent;
				gameObject.SetActive(false);
			}
		}
	}
}
