/*
 * Keeps a coin total in PlayerPrefs under a fixed literal key, adds signed deltas to it and
 * notifies a listener with the new total.
 */
using UnityEngine;

/// <summary>
/// 시스템 코인 관리 유틸
/// </summary>
public static class MoneyData
{
   public delegate void OnValueChange(string mValue);
	
	public static OnValueChange OnValueChangeDelegate;
    public static void SetValue(string mValue)
    {
        // mValue is added to the decoded current total, and the sum is stored without clamping.
        string temp = (int.Parse(mValue) + int.Parse(GetValue())).ToString();

        PlayerPrefs.SetString("aBzz0PC/C7eKM5PHPV1/yg==", temp.Encryption());
        
        if (OnValueChangeDelegate != null)
            OnValueChangeDelegate(GetValue());

    }

    public static string GetValue()
    {
        return PlayerPrefs.GetString("aBzz0PC/C7eKM5PHPV1/yg==", "0".Encryption()).Descryption();
    }
	
	
}
