using UnityEngine;

public class FlipperChgEfc : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    string[] stateName = new string[] { "Wide", "Hyper", "Question", "Small" };
    string preStateName = string.Empty;

    public void Begin(int itemId)
    {
        // Remembers the chosen state so BeginReset can replay it; itemId must be 0 to 3 or the
        // array lookup throws.
        preStateName = stateName[itemId];
        anim.Play(stateName[itemId]);
    }

    public void BeginMinimam()
    {
        // Index 3 plays the "Small" state.
        Begin(3);
    }

    public void BeginReset()
    {
        // Replays whichever state the latest Begin call played.
        anim.Play(preStateName);
    }
}
