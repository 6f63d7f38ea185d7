/*
 * An AI state that plays a search animation and hands each physics step to an AIState object, then
 * becomes ready to leave once that object reports it is done. The constructor writes the owner,
 * target tag and speeds into the given AIState, then builds a new object of the same runtime type
 * from it, which this state keeps.
 */
using UnityEngine;

public class SearchByTag : IState
{
    private Animator CharacterAnimator = null;

    private AIState aIState = null;
    private bool readyToLeave = false;

    private AnimationClip CharacterAnimation = null;

    public SearchByTag(Animator characterAnimator, AnimationClip characterAnimation, GameObject pOwnerGameObject,
        float speedX, float speedZ, string pTargetTag, AIState pAIState)
    {
        CharacterAnimator = characterAnimator;

        CharacterAnimation = characterAnimation;

        pAIState.OwnerGameObject = pOwnerGameObject;

        pAIState.TargetTag = pTargetTag;

        pAIState.SpeedX = speedX;
        pAIState.SpeedZ = speedZ;

        // Activator.CreateInstance needs the concrete AIState type to have a public constructor
        // that takes one argument matching pAIState; otherwise it throws.
        aIState = (AIState)System.Activator.CreateInstance(pAIState.GetType(), new object[] { pAIState });
    }

    public bool CurrentlyInputLocked() {
        return false;
    }

    public void Enter()
    {
        readyToLeave = false;
        // Both flags are cleared so a true left over from an earlier run does not end the state
        // again as soon as it is entered.
        aIState.ReadyToLeave = false;
        CharacterAnimator.Play(CharacterAnimation.name, -1, 0);
    }

    public void Execute()
    {

    }

    public void FixedExecute()
    {
        // The flag is only updated here, so ReadyToEjectCartridge reflects the most recent physics
        // step.
        readyToLeave = aIState.FixedAIExecute();
    }

    public void Exit()
    {
        CharacterAnimator.StopPlayback();
    }

    public Helper.EnumMachineStates GetName()
    {
        return Helper.EnumMachineStates.SearchByTag;
    }

    public bool ReadyToEjectCartridge()
    {
        return readyToLeave;
    }
}
