/*
 * A movement tutorial needs a move button held for 0.5 seconds in total, twice. The first
 * completion switches the hint from go_Left to go_Right and disables the right button, so the
 * second hold must use the left one. The second completion restores both buttons, starts enemy
 * respawns, enables the point manager and hides the page.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_1 : MonoBehaviour {
	public tk2dButton btn_Left, btn_Right;
	public GameObject go_Right, go_Left;
	public GameObject go_LeftHand;
	float timer;
	float droptime;
	void OnEnable(){
		btn_Left.ButtonDownEvent +=ClickedLeftMove;
		btn_Left.ButtonUpEvent +=ClickedLeftMoveEnd;
		
		btn_Right.ButtonDownEvent +=ClickedRightMove;
		btn_Right.ButtonUpEvent +=ClickedRightMoveEnd;
		iTween.RotateTo(go_LeftHand, iTween.Hash("z",0.5f,"time",0.5f, "easeType",iTween.EaseType.linear,"looptype",iTween.LoopType.loop));
		
		go_Right.SetActive(false);
		go_Left.SetActive(true);
	}
	
	void OnDisable(){
		btn_Left.ButtonDownEvent -=ClickedLeftMove;
		btn_Left.ButtonUpEvent -=ClickedLeftMoveEnd;
		
		btn_Right.ButtonDownEvent -=ClickedRightMove;
		btn_Right.ButtonUpEvent -=ClickedRightMoveEnd;
	}
	
	void Update(){
		// A timer of 0 means no button is held.
		if(timer == 0) return;
		
		if(Time.time - timer > 0.5f){
			StartCoroutine(CompleteMove());
		}else{
			droptime += Time.deltaTime;
		}
	}
	
	void ClickedRightMove(tk2dButton source){
		// Back-dating the press by droptime keeps earlier holds counted: after a 0.3 s hold and
		// release, a new press completes after about 0.2 s more.
		timer = Time.time - droptime;
	}
	void ClickedRightMoveEnd(tk2dButton source){
		timer = 0;
	}
	
	IEnumerator CompleteMove(){
		if(go_Left.activeSelf == true)
		{
			btn_Right.GetComponent <Collider>().enabled = false;
			go_Right.SetActive(true);
			go_Left.SetActive(false);
			// These are cleared before any yield, so the next Update does not start this step
			// again.
			timer = 0;
			droptime = 0;
		}
		else if(go_Right.activeSelf == true){
			btn_Left.GetComponent <Collider>().enabled = false;
			go_Right.SetActive(false);
			yield return new WaitForSeconds(0.1f);
			btn_Left.GetComponent<Collider>().enabled = true;
			btn_Right.GetComponent<Collider>().enabled = true;
			MonoSingleton <GameInterface >.inst.managerEnemyRespawner.StartRespawn();
			MonoSingleton <GameInterface >.inst.managerPoint.enabled = true;
			gameObject.SetActive(false);
		}
	}
	
	void ClickedLeftMove(tk2dButton source){
		timer = Time.time - droptime;
	}
	void ClickedLeftMoveEnd(tk2dButton source){
		timer = 0;
	}
}
