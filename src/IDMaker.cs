/*
 * Lets the player pick a user ID and submit the endless score in two presses of OK. The first
 * press sends the name to CheckUrl, and a reply of "0" means the name is free, which shows
 * go_Warning. A second press while go_Warning is showing saves USERID and posts the encrypted ID
 * and score through ScoreManager. Editing the text hides go_Warning, so an edited name has to be
 * checked again.
 */
using UnityEngine;
using System.Collections;

public class IDMaker : MonoBehaviour {

    public tk2dUITextInput input_Text;
    public tk2dUIItem btn_OK;

    public GameObject go_Warning;

    public string CheckUrl;

    /// <summary>
    /// Set to true only by the ScoreManager callback, after the score post completes.
    /// </summary>
    public bool isComplete;

    private void OnEnable()
    {
        isComplete = false;
        btn_OK.OnClick += SendID;
        input_Text.OnTextChange += ChangeID;
    }

    private void OnDisable()
    {
        btn_OK.OnClick -= SendID;
        input_Text.OnTextChange -= ChangeID;
    }

    void ChangeID(tk2dUITextInput text)
    {
        go_Warning.SetActive(false);
    }

    void SendID()
    {
        // go_Warning being active means the current text already passed the name check.
        if (go_Warning.activeSelf)
        {
            PlayerPrefs.SetString("USERID", input_Text.Text);
            StartCoroutine(MonoSingleton<ScoreManager>.inst.PostScore(input_Text.Text.Encryption(), EndressTimer.time.Encryption(), delegate()
            {
                isComplete = true;
                gameObject.SetActive(false);
            }));
        }

        // An empty name gets an alert and no server check.
        if (input_Text.Text == string.Empty)
        {
            MonoSingleton<AlertPopup>.inst.OnAlertPopup("Please fill in the id.", null);

            return;
        }

        StartCoroutine(CheckOverlap());
    }

    IEnumerator CheckOverlap()
    {
        WWWForm form = new WWWForm();
        form.AddField("name", input_Text.Text);

        WWW www = new WWW(CheckUrl, form);

        yield return www;

        if (www.error != null)
        {
            MonoSingleton<AlertPopup>.inst.OnAlertPopup("Network error.", null);

            yield break;
        }

        // Any reply other than "0", including an empty body, is treated as a name already in use.
        if (www.text == "0")
        {
            if (!go_Warning.activeSelf)
            {
                go_Warning.SetActive(true);

                yield break;
            }
        }
        else
        {
            MonoSingleton<AlertPopup>.inst.OnAlertPopup("This is the name of an \nexisting user.", null);
        }
    }
}
