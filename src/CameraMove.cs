/*
 * Moves the camera along x after a target while the target is between 0 and fEndPoint, shifting
 * background and foreground layers by different factors for parallax. It also briefly resizes the
 * orthographic view while CameraScaleTween punches the main camera's scale.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {


	public float fEndPoint = 50f;

	public Transform tTarget;
	
	public Transform backImage;
	public Transform back2Image;
	public Transform back3Image;
	public Transform back4Image;
	public Transform frontImage;

	public float fBackImageSpeed = 0.8f;
	public float fBack2ImageSpeed = 0.5f;
	public float fBack3ImageSpeed = 0.3f;
	public float fBack4imageSpeed = 0.2f;
	public float fFrontImageSpeed = 1.3f;


	Vector3 vTargetPosition;
	Vector3 vTargetDirection;

	public Camera myCam;

	static bool isTween = false;
	static float fTweenTimer;
	void LateUpdate()
	{
		if (tTarget.position.x > 0f) {
			if(tTarget.position.x < fEndPoint)
			{
				// Only the x gap between camera and target is kept. With the target 1 unit ahead,
				// the gap is -1, so backImage shifts +0.8 and frontImage -1.3 before the camera
				// snaps to the target.
				vTargetDirection = (transform.position - tTarget.position);
				vTargetDirection.y=0;
				vTargetDirection.z=0;
				backImage.position-=(vTargetDirection*fBackImageSpeed);
				back2Image.position-=(vTargetDirection*fBack2ImageSpeed);
				back3Image.position-=(vTargetDirection*fBack3ImageSpeed);
				back4Image.position-=(vTargetDirection*fBack4imageSpeed);
				frontImage.position+=(vTargetDirection*fFrontImageSpeed);
				
				vTargetPosition.x = tTarget.position.x;
				vTargetPosition.y = transform.position.y;
				vTargetPosition.z = -200f;
				transform.position=vTargetPosition;
			}
		}

		if (isTween) {
			fTweenTimer+=Time.deltaTime;
			if(fTweenTimer>0.5f)
			{
				isTween=false;
				myCam.orthographicSize = 20f;
			}
		

			// Ties the view size to the punched scale: an x scale of 0.8 gives a size of 20.2.
			myCam.orthographicSize = 20f+(1f - myCam.transform.localScale.x);
		}
	}

	public static void CameraScaleTween()
	{
		fTweenTimer = 0f;
		isTween = true;
		iTween.Stop(Camera.main.gameObject);	
		iTween.PunchScale(Camera.main.gameObject,iTween.Hash("x",1f, "time",0.5f));	
	}
}
