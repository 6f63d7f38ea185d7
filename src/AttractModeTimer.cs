/*
 * Counts down staticTime seconds while neither Rewired player 0 nor player 1 presses any button,
 * and resets on any press. When the count reaches zero it asks LevelManager to load attract mode.
 */
using Managers;
using UnityEngine;

public class AttractModeTimer : MonoBehaviour
{
    private float timeRemaining;
    [SerializeField]
    private float staticTime;
    // Start is called before the first frame update
    void Awake()
    {
        timeRemaining = staticTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (!InputDetected())
        {
            timeRemaining -= 1f * Time.deltaTime;
            // Past zero the count is not reset, so LoadAttract is called again every idle frame.
            if (timeRemaining <= 0f)
            {
                FindObjectOfType<LevelManager>().LoadAttract();
            }
        }
        else
        {
            timeRemaining = staticTime;
        }
    }

    private bool InputDetected()
    {
        return Rewired.ReInput.players.GetPlayer(0).GetAnyButton() || Rewired.ReInput.players.GetPlayer(1).GetAnyButton();
    }
}
