using Managers;
using UnityEngine;

/// <summary>
/// Waits 7 seconds of scaled game time, then asks the scene's LevelManager for the next level.
/// </summary>
public class level_1_transition : MonoBehaviour
{
    private float cutsceneDuration = 7;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        cutsceneDuration -= 1.0f * Time.deltaTime;
        if (cutsceneDuration <= 0)
        {
            TransitionToLevel();
        }
    }

    void TransitionToLevel()
    {
        FindObjectOfType<LevelManager>().NextLevel();
    }
}
