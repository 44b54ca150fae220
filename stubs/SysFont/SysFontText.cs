// Stand-in for the SysFont plug-in: SysFontText, a label drawn with the device's system font.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
    public string text = "";

    public string Text
    {
        get { return text; }
        set { text = value; }
    }
}
