/*
 * Holds four SpecialAttack slots, set in the Inspector, for other components to read.
 */
using UnityEngine;

public class Loadout : MonoBehaviour
{

    [SerializeField]
    internal SpecialAttack Attack1;
    [SerializeField]
    internal SpecialAttack Attack2;
    [SerializeField]
    internal SpecialAttack Attack3;
    [SerializeField]
    internal SpecialAttack Attack4;
}
