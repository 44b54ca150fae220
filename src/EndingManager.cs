/*
 * Scrolls a text from a start to an end position over looping background music, faster while the
 * mouse button is held, then shows a touch prompt and loads the "_main" scene on the next click.
 */
using UnityEngine;

public class EndingManager : MonoBehaviour
{
	public Transform tText;
	public Vector3 vStartPosition;
	public Vector3 vEndPosition;

	public float fSpeed;
	public GameObject go_TouchScreen;

	float timer;
	private AudioSource source_BGM;

	public AudioClip clip_BGM;

	private void OnEnable ()
	{
		// Set Background Music Audio Source
		if (this.source_BGM == null) {
			// The source is added only on the first enable, so later enables reuse it.
			this.source_BGM = this.gameObject.AddComponent<AudioSource>();
		}
		this.source_BGM.playOnAwake = false;
		this.source_BGM.loop = true;

		SoundPlayManager.playClip(this.source_BGM, this.clip_BGM);
		timer = 0f;
	}
	
	void Update ()
	{
		if (timer < 1f)
		{
			if (Input.GetMouseButton (0))
				fSpeed = 0.15f;
			else
				fSpeed = 0.03f;
			
			// At 0.03 per second the scroll takes about 33 seconds, and holding the button (0.15)
			// cuts this to about 6.7 seconds.
			timer += Time.deltaTime * fSpeed;
			tText.position = Vector3.Lerp (vStartPosition, vEndPosition, timer);
			
			if (timer >= 1f)
			{
				go_TouchScreen.SetActive (true);
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				Application.LoadLevel("_main");
				
			}
		}
	}
	
}
