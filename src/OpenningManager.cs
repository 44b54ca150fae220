using UnityEngine;

/// <summary>
/// Script of the `_openning` scene. The intro runs for fIntroTime seconds or until the screen is
/// tapped; then the "intro" pref is set to 1 (Logo then goes straight to `_main` on later boots),
/// onComplete is raised and the scene's root is destroyed.
/// </summary>
public class OpenningManager : MonoBehaviour
{
	public static System.Action onComplete;

	public float fIntroTime = 5f;

	private float timer;
	private bool isEnd;

	void OnEnable()
	{
		timer = 0f;
		isEnd = false;
	}

	void Update()
	{
		if (isEnd)
			return;

		timer += Time.deltaTime;

		if (timer >= fIntroTime || Input.GetMouseButtonDown(0))
			IntroEnd();
	}

	void IntroEnd()
	{
		isEnd = true;
		PlayerPrefs.SetInt("intro", 1);

		if (onComplete != null)
			onComplete();

		Destroy(transform.root.gameObject);
	}
}
