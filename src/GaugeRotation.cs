/*
 * Spins this object by one degree about the z axis on every physics step.
 */
using UnityEngine;

public class GaugeRotation : MonoBehaviour {

    Transform myTrans;

    void Start()
    {
        myTrans = transform;
    }

    void FixedUpdate()
    {
        myTrans.Rotate(Vector3.back);
    }
}
