/*
 * Keeps txt_Blood showing the current LifeData value. It writes the value once on enable, then
 * updates the text whenever LifeData raises its change event while this object is active.
 */
using UnityEngine;

public class BloodUI : MonoBehaviour {

    public tk2dTextMesh txt_Blood;

    private void OnEnable()
    {
        LifeData.OnValueChangeDelegate += ChangeValue;

        txt_Blood.SetText(LifeData.GetValue());
    }

    private void OnDisable()
    {
        LifeData.OnValueChangeDelegate -= ChangeValue;
    }

    void ChangeValue(string val)
    {
        txt_Blood.SetText(val);
    }
}
