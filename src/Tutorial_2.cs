/*
 * Waits two seconds of scaled time after being enabled, moves the tutorial to its next step and
 * hides itself.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_2 : MonoBehaviour {

    private void OnEnable()
    {
        StartCoroutine("NextTuto");
    }

    IEnumerator NextTuto()
    {
        // WaitForSeconds uses scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(2f);
        MonoSingleton<TutorialManager>.inst.OnTutorial();
        gameObject.SetActive(false);
    }
}
