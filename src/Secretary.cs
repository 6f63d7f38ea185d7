/*
 * Secretary reactions that turn the NPC toward the side a player attack came from before playing
 * the react clip and sound. The NPC then restores HP and clears HasReacted, so it can react again.
 */
using static Helper;
using UnityEngine;

public class Secretary : NPCReactHandler
{
    [SerializeField]
    private bool LookingRight;

    private bool HitOnRightSide;

    internal override void DoReactAction()
    {
        if(LookingRight != HitOnRightSide)
        {
            SpinObject(gameObject.transform);
            LookingRight = !LookingRight;
        }
        ParentAnimator.StopPlayback();
        ParentAnimator.Play(ReactClip.name, -1, 0f);
        PlayDestroySound();
        HP = MaxHP;
        HasReacted = false;
    }

    internal override void DisplayWarningTrigger()
    {
        ParentAnimator.StopPlayback();
        ParentAnimator.Play(WarningClip.name, -1, 0f);
        ParentAudioSource.Play();
    }

    internal override void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("PlayerAttackColliders"))
        {
            // A player facing left stands to the right, so the hit counts as right-side; this is
            // recorded before the base handler runs.
            HitOnRightSide = !other.gameObject.GetComponentInParent<Player>().LookingRight;
        }
        base.OnTriggerEnter(other);
    }
}
