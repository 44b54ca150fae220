/*
 * Fills a shared point pool while the game is in play. The pool is stored as a 0 to 1 fraction,
 * where 1 equals 125 points, and is shown on pgb_Point and as a whole number in txt_Point.
 * GetPoint and UsePoint let other code read and spend points in 0 to 125 units.
 */
using UnityEngine;

public class PointTimer : MonoBehaviour {

    public tk2dUIProgressBar pgb_Point;
    public tk2dTextMesh txt_Point;

    /// <summary>
    /// Static, so every instance and the static methods share one pool; Start resets it for a new
    /// game.
    /// </summary>
    private static float point = 0;

    public float pointSpeed = 3f;

    void Start()
    {
        point = 0;
    }

    void FixedUpdate()
    {
        if (MonoSingleton<GameInterface>.inst.gameState != GAMESTATE.game)
        {
            return;
        }

        // Inside FixedUpdate, deltaTime is the fixed step. With pointSpeed 3 the pool gains 3
        // points a second and fills from 0 in about 41.7 seconds.
        point += Time.deltaTime / 125f * pointSpeed;  

        if(point > 1)
        {
            point = 1;
        }

        pgb_Point.Value = point;
        txt_Point.SetText(Mathf.FloorToInt(pgb_Point.Value * 125f).ToString());
    }

    public static float GetPoint()
    {
        return point * 125;
    }

    public static void UsePoint(float p)
    {
        // Spending 25 points removes 0.2 of the bar, and the result is clamped to 0 to 1.
        point -= p / 125f;

        if(point < 0)
        {
            point = 0;
        }
        else if(point > 1)
        {
            point = 1;
        }
    }
}
