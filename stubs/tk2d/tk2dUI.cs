// Stand-in for the 2D Toolkit UI plug-in (tk2d): buttons, progress bars, scrollbars, toggles, text input.
using System;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<tk2dUIManager>();
            return instance;
        }
    }
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    // Host side: a tap on the item. It counts only while the item, its collider (if any) and the UI manager are on.
    public bool SimulateClick()
    {
        Collider col = GetComponent<Collider>();
        tk2dUIManager manager = tk2dUIManager.Instance;
        if (!gameObject.activeInHierarchy || !enabled || (col != null && !col.enabled) || manager == null || !manager.enabled)
            return false;
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

// What the progress bar, scrollbar and scrollable area share: a value kept in [0, 1].
public class tk2dUIPercent : MonoBehaviour
{
    public float percent;

    public float Value
    {
        get { return percent; }
        set
        {
            percent = Mathf.Clamp01(value);
            Changed();
        }
    }

    protected virtual void Changed() { }
}

public class tk2dUIProgressBar : tk2dUIPercent
{
    public tk2dClippedSprite clippedSpriteBar;
}

public class tk2dUIScrollbar : tk2dUIPercent
{
    public event Action<tk2dUIScrollbar> OnScroll;

    protected override void Changed()
    {
        if (OnScroll != null) OnScroll(this);
    }
}

public class tk2dUIScrollableArea : tk2dUIPercent { }

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    public int selectedIndex;
    public event Action<tk2dUIToggleButtonGroup> OnChange;

    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            if (selectedIndex == value) return;
            selectedIndex = value;
            if (OnChange != null) OnChange(this);
        }
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    public tk2dTextMesh inputLabel;
    public string text = "";
    public event Action<tk2dUITextInput> OnTextChange;

    // Host side: typing sets Text; the label shows it.
    public string Text
    {
        get { return text; }
        set
        {
            if (text == value) return;
            text = value;
            if (inputLabel != null)
            {
                inputLabel.text = value;
                inputLabel.Commit();
            }
            if (OnTextChange != null) OnTextChange(this);
        }
    }
}
