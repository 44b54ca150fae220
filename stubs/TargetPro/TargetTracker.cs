// Stand-in for the TargetPro targeting plug-in: TargetTracker and Targetable.
using System.Collections.Generic;
using UnityEngine;

namespace TargetPro
{
    // What a tracker holds: its current targets.
    public class TargetList : List<Targetable>
    {
    }
}

public class Targetable : MonoBehaviour
{
}

public class TargetTracker : MonoBehaviour
{
    public float range = 10;
    public LayerMask targetLayers;
    readonly TargetPro.TargetList found = new TargetPro.TargetList();

    // The active, enabled Targetables on the tracked layers within range, as of this frame.
    public TargetPro.TargetList targets { get { return found; } }

    void Update()
    {
        found.Clear();
        foreach (Targetable t in FindObjectsOfType<Targetable>())
            if (t.enabled && t.gameObject.activeInHierarchy && (targetLayers.value & (1 << t.gameObject.layer)) != 0
                && Vector3.Distance(t.transform.position, transform.position) <= range)
                found.Add(t);
    }

    void OnDisable()
    {
        found.Clear();
    }
}
