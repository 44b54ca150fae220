using UnityEngine;
using System.Collections;

/// <summary>
/// The game scene's ally pools, one per RespawnButton.TYPE, filled by PreLoading.
/// </summary>
public class PlayerRespawner : MonoBehaviour
{
    // One prefab per RespawnButton.TYPE.
    public GameObject pf_Dog;
    public GameObject pf_Mummy;
    public GameObject pf_Archer;
    public GameObject pf_Healer;
    public GameObject pf_Franken;

    public int poolCount = 5;

    // Set by BackGate.
    public Vector3 endPosition;

    // Indexed by RespawnButton.TYPE; static so RespawnButton can wake allies without a reference.
    private static ObjectRecycler[] rc_Player;

    /// <summary>
    /// Builds the pools under this transform, one instance a frame, then calls onComplete.
    /// </summary>
    public IEnumerator PreLoading(System.Action onComplete)
    {
        GameObject[] prefabs = { pf_Dog, pf_Mummy, pf_Archer, pf_Healer, pf_Franken };
        rc_Player = new ObjectRecycler[prefabs.Length];

        for (int i = 0; i < prefabs.Length; i++)
        {
            rc_Player[i] = new ObjectRecycler();
            yield return StartCoroutine(rc_Player[i].ObjectRecyclerThreading(prefabs[i], poolCount, transform));
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    public static void DogRespawn() { rc_Player[(int)RespawnButton.TYPE.dog].AwakeNext(); }
    public static void MummyRespawn() { rc_Player[(int)RespawnButton.TYPE.mummy].AwakeNext(); }
    public static void ArcherRespawn() { rc_Player[(int)RespawnButton.TYPE.archer].AwakeNext(); }
    public static void HealerRespawn() { rc_Player[(int)RespawnButton.TYPE.healer].AwakeNext(); }
    public static void FrankenRespawn() { rc_Player[(int)RespawnButton.TYPE.franken].AwakeNext(); }

    public static int GetHealerCount() { return rc_Player[(int)RespawnButton.TYPE.healer].GetAliveCount(); }
    public static int GetFrankenCount() { return rc_Player[(int)RespawnButton.TYPE.franken].GetAliveCount(); }
}
