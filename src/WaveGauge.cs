/*
 * Shows how much of the current wave has been defeated. Start sets the target count from the
 * stage's wave data, and each static GaugeDown call raises the target by one enemy's share.
 * FixedUpdate eases the bar toward the target. In endless mode the gauge hides itself and ignores
 * GaugeDown.
 */
using UnityEngine;

public class WaveGauge : MonoBehaviour
{
    public tk2dUIProgressBar pgb_Gauge;

    /// <summary>
    /// All fields except the bar are static so GaugeDown can be called without a reference; only
    /// one gauge is expected to be active.
    /// </summary>
    static float fTimer;    
    static float fTargetValue;
    static float fStartValue;
    public static float fTotalCount = 0;
    static bool isLastStage;    

    void Start ()
    {
        isLastStage = false;        

        if (MonoSingleton<GameDataManager>.inst.GetCurrentStage() == "50".Encryption())
        {            
            isLastStage = true;

            gameObject.SetActive(false);
            return;
        }

        fTargetValue = 0;        
        pgb_Gauge.Value = 0;        
        // The decrypted stage number indexes dataWaves directly, so the wave data is zero-based
        // like the stage.
        fTotalCount = RespawnData.dataWaves[int.Parse(MonoSingleton<GameDataManager>.inst.GetCurrentStage().Descryption())].iEnemyCount;        
    }

    public static void GaugeDown()
    {
        if (!isLastStage)
        {
            fTimer = 0;            
            // With 20 enemies each call adds 0.05, and the bar reaches 1 after the twentieth.
            fTargetValue += 1 / fTotalCount;            
        }
    }

    void FixedUpdate()
    {
        if (pgb_Gauge.Value != fTargetValue)
        {
            fTimer += Time.deltaTime;
            // fTimer is the lerp factor and is reset by each GaugeDown, so the bar reaches the
            // target about one second after the last call.
            pgb_Gauge.Value = Mathf.Lerp(pgb_Gauge.Value, fTargetValue, fTimer);
        }
    }
}
