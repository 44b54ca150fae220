/*
 * Shows an HP bar and hides it again EnergeBarViewTime seconds after the most recent OnView call.
 */
using UnityEngine;
using System.Collections;

public class HpViewer : MonoBehaviour
{
    public float EnergeBarViewTime = 2.0f;
    public void OnView()
    {
        // The coroutine is started by name so StopCoroutine can cancel the previous countdown;
        // repeated calls restart the delay instead of running several.
        StopCoroutine("OffView");
        StartCoroutine("OffView");
    }

    IEnumerator OffView()
    {
        // -1 turns off auto-hide and leaves the bar visible.
        if (EnergeBarViewTime == -1)
        {
            yield break;
        }
        yield return new WaitForSeconds(EnergeBarViewTime);
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        StopCoroutine("OffView");
    }
}
