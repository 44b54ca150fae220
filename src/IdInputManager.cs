/*
 * Clears the ID input and shows an alert whenever the text contains a word from checkString. The
 * same happens if it contains a backslash, a single quote, a double quote or a semicolon.
 */
using UnityEngine;

public class IdInputManager : MonoBehaviour {

    public tk2dUITextInput input_Text;
    public string[] checkString = new string[]
    {
        "fuck" , "beach" , "dick"
    };

    private void OnEnable()
    {
        input_Text.OnTextChange += Changed;
    }

    private void OnDisable()
    {
        input_Text.OnTextChange -= Changed;
    }

    void Changed(tk2dUITextInput text)
    {
        // The character tests don't depend on i, so they run again on each pass through the loop.
        for (int i = 0; i < checkString.Length; i++)
        {
            // Contains is case-sensitive, so only exact-case matches are caught; Split(c).Length >
            // 1 is true when the character appears at least once.
            if (text.inputLabel.text.Contains(checkString[i]) || 
                text.inputLabel.text.Split('\\').Length > 1 ||
                text.inputLabel.text.Split('\'').Length > 1 ||
                text.inputLabel.text.Split('\"').Length > 1 ||
                text.inputLabel.text.Split(';').Length > 1)
            {
                MonoSingleton<AlertPopup>.inst.OnAlertPopup("words that can not be \nincluded is included.", null);
                text.Text = string.Empty;            
            }
        }
    }
}
