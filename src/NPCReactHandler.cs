/*
 * Base for objects that react to player hits. Each Attack on the PlayerAttackColliders layer that
 * is not of Loadout type removes one HP when it enters the trigger. Hits before HP runs out call
 * DisplayWarningTrigger, and the hit that reaches zero calls DoReactAction once. Both are empty
 * here for subclasses to override. After the reaction, all further hits are ignored.
 */
using Managers;
using UnityEngine;

public class NPCReactHandler : MonoBehaviour
{
    internal int HP;
    [SerializeField]
    internal int MaxHP;
    internal bool HasReacted;

    [SerializeField]
    internal Animator ParentAnimator;
    [SerializeField]
    internal AnimationClip ReactClip;
    [SerializeField]
    internal AnimationClip WarningClip;
    [SerializeField]
    internal AudioSource ParentAudioSource;
    [SerializeField] internal AudioClip AudioClipDestroyObject;


    internal virtual void Start()
    {
        HP = MaxHP;
    }

    internal virtual void OnTriggerEnter(Collider other)
    {
        // HasReacted stops any counting after the reaction.
        if (!HasReacted && other.gameObject.layer == LayerMask.NameToLayer("PlayerAttackColliders"))
        {
            Attack collidedWithAttack = other.GetComponent<Attack>();
            if (collidedWithAttack != null)
            {
                if (collidedWithAttack.AttackType != Helper.AttackType.Loadout)
                {
                    TreatHP();
                }
            }
        }
    }

    private void TreatHP()
    {
        // Each hit costs exactly 1 HP, whatever its damage. With MaxHP 3, two warnings come before
        // the reaction.
        HP--;
        if (HP <= 0)
        {
            HasReacted = true;
            DoReactAction();
        }
        else
        {
            DisplayWarningTrigger();
        }
    }

    public void PlayDestroySound()
    {
      ParentAudioSource.PlayOneShot(AudioClipDestroyObject, 1f);
    }

    internal virtual void DoReactAction()
    {
    }

    internal virtual void DisplayWarningTrigger()
    {

    }
}
