/*
 * Makes the object pulse for as long as it is enabled. Two coroutines take turns: one grows the
 * scale from 1 to 1.2, and the other shrinks it back to 1.
 */
using UnityEngine;
using System.Collections;

public class HandShake : MonoBehaviour {
	void OnEnable() {
		// Resetting the scale means each re-enable starts the cycle from 1.
		transform.localScale = Vector3.one;
		StartCoroutine ("Bigger");
	}

	IEnumerator Bigger() {
		float timer = 0;
		while(transform.localScale.x < 1.2f) {
			yield return null;
			// The timer steps 0.05 per frame, so each half cycle lasts about 20 frames.
			timer += 0.05f;
			transform.localScale = Vector3.Lerp (Vector3.one, Vector3.one * 1.2f, timer);
		}
		StartCoroutine ("Smaller");
	}

	IEnumerator Smaller() {
		float timer = 0;
		while(transform.localScale.x > 1f) {
			yield return null;
			timer += 0.05f;
			transform.localScale = Vector3.Lerp (Vector3.one * 1.2f, Vector3.one, timer);
		}
		StartCoroutine ("Bigger");
	}
}
