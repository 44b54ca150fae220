/*
 * Scrolls each cloud to the left every physics step, scaled by fSpeed, the game's moveSpeed and
 * Time.timeScale. When a cloud passes x = -200 it jumps right by vStartPosition to loop the
 * scroll.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

    public Transform[] cloud;
    public float fSpeed = 0;

    Vector3 vStartPosition = new Vector3(558.3334f, 0, 0);

    void FixedUpdate()
    {
        for (int i = 0; i < cloud.Length; i++)
        {
            cloud[i].Translate(Vector3.left * fSpeed * MonoSingleton<GameDataManager>.inst.Fps.moveSpeed * Time.timeScale);

            // A cloud at x = -201 moves to about 357.3, not to a fixed start point, so the spacing
            // between clouds is kept.
            if (cloud[i].position.x < -200)
            {
                cloud[i].position += vStartPosition;
            }
        }
    }
}
