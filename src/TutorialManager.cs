using UnityEngine;

/// <summary>
/// Stage 0's tutorial: the steps (Tutorial_0 to Tutorial_3) in order, each shown by OnTutorial.
/// A step hides itself when it is done.
/// </summary>
public class TutorialManager : MonoSingleton<TutorialManager>
{
    public GameObject[] go_Steps;

    private int current = -1;

    /// <summary>
    /// Shows the next step; past the last one it does nothing.
    /// </summary>
    public void OnTutorial()
    {
        if (current + 1 >= go_Steps.Length)
        {
            return;
        }
        current++;
        go_Steps[current].SetActive(true);
    }

    /// <summary>
    /// Hides the step still showing and removes the tutorial.
    /// </summary>
    public void TutorialEnd()
    {
        if (current >= 0)
        {
            go_Steps[current].SetActive(false);
        }
        Destroy(gameObject);
    }
}
