using UnityEngine;

/// <summary>
/// A message popup with one OK button; go_Pop is the panel shown and hidden.
/// </summary>
public class AlertPopup : MonoSingleton<AlertPopup>
{
    public GameObject go_Pop;
    public tk2dTextMesh txt_Message;
    public tk2dUIItem btn_OK;

    private System.Action actionClose;

    private void OnEnable()
    {
        btn_OK.OnClick += OffPopup;
    }

    private void OnDisable()
    {
        btn_OK.OnClick -= OffPopup;
    }

    /// <summary>
    /// Shows message; OK hides the popup and then calls onClose, when one is given.
    /// </summary>
    public void OnAlertPopup(string message, System.Action onClose)
    {
        actionClose = onClose;
        txt_Message.SetText(message);
        go_Pop.SetActive(true);
    }

    private void OffPopup()
    {
        go_Pop.SetActive(false);

        System.Action action = actionClose;
        actionClose = null;
        if (action != null)
        {
            action();
        }
    }
}
