/*
 * When a Player-tagged collider first enters its trigger, it plays the help clip at 0.6 speed,
 * then destroys this component so it fires only once.
 */
using UnityEngine;

public class HelpTextbox : MonoBehaviour {

    [SerializeField]
    private Animator AnimatorComponent = null;

    [SerializeField]
    private AnimationClip HelpClip = null;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            AnimatorComponent.speed = 0.6f;
            AnimatorComponent.Play(HelpClip.name, -1, 0);
            Destroy(this);
        }
    }
}
