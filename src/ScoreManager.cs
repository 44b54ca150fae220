using UnityEngine;
using System.Collections;

/// <summary>
/// Posts an endless-mode score to PostUrl; the server answers "done" when it is saved.
/// </summary>
public class ScoreManager : MonoSingleton<ScoreManager>
{
    public string PostUrl = string.Empty;

    /// <summary>
    /// id and score come already encrypted (IDMaker encrypts both) and are posted as they are.
    /// </summary>
    public IEnumerator PostScore(string id, string score, System.Action onComplete)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", id);
        form.AddField("score", score);

        WWW www = new WWW(PostUrl, form);

        yield return www;

        if (www.error != null)
        {
            MonoSingleton<AlertPopup>.inst.OnAlertPopup("Network error.", null);

            yield break;
        }

        if (www.text == "done")
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            Debug.Log("Score post fail : " + www.text);
        }
    }
}
