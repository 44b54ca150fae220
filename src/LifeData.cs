/*
 * Keeps a life count in PlayerPrefs, adds signed deltas to it, clamps the result at zero and then
 * notifies a listener.
 */
using UnityEngine;

/// <summary>
/// 시스템 라이프 관리 유틸
/// </summary>
public static class LifeData
{
   public delegate void OnValueChange(string mValue);
	
	public static OnValueChange OnValueChangeDelegate;
    public static void SetValue(string mValue)
    {
		
        // mValue is a signed delta. With 5 stored, SetValue("-7") gives -2, which is clamped to 0,
        // and listeners receive "0".
        string temp = (int.Parse(mValue) + int.Parse(GetValue())).ToString();
		
		if (int.Parse(temp) < 0)
			temp = "0";

        PlayerPrefs.SetString("Life".Encryption(), temp.Encryption());
        
        if (OnValueChangeDelegate != null)
            OnValueChangeDelegate(GetValue());

    }

    public static string GetValue()
    {
        return PlayerPrefs.GetString("Life".Encryption(), "5".Encryption()).Descryption();
    }
	
	
}
