// Stand-in for the 2D Toolkit plug-in (tk2d): tk2dButton, a held button with down, up and auto-fire events.
using System;
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public event Action<tk2dButton> ButtonDownEvent;
    public event Action<tk2dButton> ButtonUpEvent;
    public event Action<tk2dButton> ButtonAutoFireEvent;
    bool held;

    bool Pressable()
    {
        Collider col = GetComponent<Collider>();
        return gameObject.activeInHierarchy && enabled && (col == null || col.enabled);
    }

    // Host side: a finger goes down on the button.
    public bool Press()
    {
        if (held || !Pressable()) return false;
        held = true;
        if (ButtonDownEvent != null) ButtonDownEvent(this);
        return true;
    }

    // Host side: the finger lifts.
    public void Release()
    {
        if (!held) return;
        held = false;
        if (ButtonUpEvent != null) ButtonUpEvent(this);
    }

    void Update()
    {
        if (!held) return;
        if (!Pressable())
            Release();
        else if (ButtonAutoFireEvent != null)
            ButtonAutoFireEvent(this);
    }
}
