/*
 * Pairs an Attack with a cooldown length for a special move.
 */
using UnityEngine;

public class SpecialAttack : MonoBehaviour
{
    [SerializeField]
    public Attack ItemAttack;
    [SerializeField]
    public float CooldownValue;
}
