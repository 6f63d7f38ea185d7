using UnityEngine;

/// <summary>
/// Opens while an "Enemy"-tagged collider stays in its trigger, and closes once the countdown runs
/// out after the last such contact. Players never open it.
/// </summary>
public class Door : MonoBehaviour
{
    private Animator animatorComponent;
    [SerializeField]
    private AnimationClip OpenClip;
    [SerializeField]
    private AnimationClip CloseClip;
    [SerializeField]
    private float CurrentOpenTime;
    private float RemainingOpenTime;

    //Whether or not the door is currently open
    private bool isOpen;
    // Start is called before the first frame update
    void Start()
    {
        animatorComponent = GetComponent<Animator>();
        isOpen = false;
        // RemainingOpenTime keeps the inspector's full duration, while CurrentOpenTime is then
        // used as the live countdown.
        RemainingOpenTime = CurrentOpenTime;
    }

    // Update is called once per frame
    void Update()
    {
        //Check current duration till close
        if (isOpen)
        {
            CurrentOpenTime -= 1.0f * Time.deltaTime;
            if (CurrentOpenTime <= 0)
            {
                //close the door if it is currently open
                animatorComponent.StopPlayback();
                // The clip's name must match an Animator state name. Layer -1 plays the first
                // state with that name, and time 0 starts it from the beginning.
                animatorComponent.Play(CloseClip.name, -1, 0.0f);
                isOpen = false;
            }
        }
    }

    //While an enemy is in the collider area the door will remain open
    private void OnTriggerStay(Collider other)
    {
        //if the door is closed and an enemy enters it the door will open and current duration till close is set to total duration
        if (!isOpen && other.transform.tag == "Enemy")
        {
            animatorComponent.Play(OpenClip.name, -1, 0f);
            isOpen = true;
            // Each frame with an enemy inside resets the countdown to full. With a 3 second
            // duration, the door closes 3 seconds after the last enemy leaves.
            CurrentOpenTime = RemainingOpenTime;
        }else if(isOpen && other.transform.tag == "Enemy")
        /*if the door is open and an enemy is still in close path, current duration till close is set to total duration
          path of the door open path(enemy is still in the way)*/
        {
            CurrentOpenTime = RemainingOpenTime;
        }
    }

}
