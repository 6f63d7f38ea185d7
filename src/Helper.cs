/*
 * Holds shared enums for state machine states, loadouts, difficulty, attack and damage types and
 * attack buttons, plus two static physics helpers usable without an instance.
 */
using UnityEngine;

public class Helper
{
    public enum EnumMachineStates
    {
        None,
        ComboReady, 
        JumpAttack, 
        Death, 
        LandingAttack, 
        PhysicalAttack, 
        Idle, 
        Movement, 
        SearchByTag,
        TakingDamage,
        KnockDown,
        BossEnrage,
        IntroAnimation,
        AutoMove,
        DodgeRoll,
        LevelWin
    }

    public enum EnumLoadouts
    {
        Keyboard,
        Stapler
    }

    public enum EnumDifficulty
    {
        VeryEasy,
        Easy,
        Normal,
        Hard,
        VeryHard,
        BossMode
    }

    public enum AttackType
    {
        Melee,
        Range,
        Air,
        Landing,
        Loadout,
        Light
    }

    public enum DamageType
    {
        Normal,
        Piercing
    }

    public enum EnumAttackButtons
    {
        Fire1,
        Fire2,
        Fire3,
        Fire4
    }

    public static void SpinObject(Transform objectToSpin)
    {
        // Half-turns the object about world up through its own position, so it faces the other way
        // without moving.
        objectToSpin.RotateAround(objectToSpin.position, Vector3.up, 180);
    }

    public static RaycastHit GetRaycastHit(Vector3 position, Vector3 direction, float distance, int layerMask)
    {
        RaycastHit hit;
        Ray ray = new Ray(position, direction);
        // The bool result is discarded; on a miss the hit stays default, with a null collider.
        Physics.Raycast(ray, out hit, distance, layerMask);
        return hit;
    }

}
