/*
 * A tutorial page pulses a hand hint and ignores the Next button for 3 seconds after each enable;
 * a later click advances TutorialManager and hides the page. The click handler is added on enable
 * and removed on disable.
 */
using UnityEngine;

public class Tutorial_0 : MonoBehaviour {
	public GameObject go_Hand;
	public float delayTime;
	public tk2dUIItem btn_Next;
	
	void OnEnable(){
		delayTime = 3;
		iTween.ScaleTo(go_Hand, iTween.Hash("x",1.1f,"y",1.1f,"time", 0.5f, "looptype", iTween.LoopType.pingPong,"easeType",iTween.EaseType.linear));
		btn_Next.OnClick += OnNext;
	}
	void OnDisable(){
		btn_Next.OnClick -= OnNext;
	}
	
	void Update(){
		delayTime -= Time.deltaTime;
	}
	
	void OnNext(){
		if(delayTime < 0){
			MonoSingleton <TutorialManager>.inst.OnTutorial();
			gameObject.SetActive(false);
		}
	}
}
