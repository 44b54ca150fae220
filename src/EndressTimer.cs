/*
 * Keeps a score for the endless stage, identified by the stored stage "50", in the static string
 * time. It adds 10 every second of play and shows the total in txt_Timer. On any other stage the
 * object turns itself off when enabled.
 */
using UnityEngine;

public class EndressTimer : MonoBehaviour {

    public tk2dTextMesh txt_Timer;
    /// <summary>
    /// The score is held as a decimal string so other code can read it directly, for example
    /// IDMaker when it posts the score.
    /// </summary>
    public static string time;
    private float timer;

    private void OnEnable()
    {
        timer = 0;

        // The stored stage is encrypted, so the literal is encrypted before the two are compared.
        if (MonoSingleton<GameDataManager>.inst.GetCurrentStage() != "50".Encryption())
        {
            gameObject.SetActive(false);
        }
        else
        {
            time = "0";
        }
    }

    /// <summary>
    /// Adds to the score without updating txt_Timer; the new total appears on the next one-second
    /// tick.
    /// </summary>
    public static void SetScore(string score)
    {
        time = (int.Parse(time) + int.Parse(score)).ToString();
    }

    void Update()
    {
        if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game)
        {
            return;
        }

        timer += Time.deltaTime;

        if (timer > 1)
        {
            time = (int.Parse(time) + 10).ToString();

            txt_Timer.SetText(time);

            // Resetting to zero instead of subtracting 1 drops the leftover fraction, so each tick
            // takes slightly more than a second.
            timer = 0f;
        }
    }
}
