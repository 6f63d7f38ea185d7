using UnityEngine;

/// <summary>
/// Helper class for damage calculation.
/// </summary>
public static class DamageCalculation
{
    /// <summary>
    /// Given an attack, return it's damage.
    /// Modular logic for future iterations, such as:
    /// Damage boosters/shields
    /// </summary>
    /// <param name="AttackRecieved">The Attack that will deal damage.</param>
    /// <returns>The attack's damage value.</returns>
    public static int CalculateDamageDelt(Attack AttackRecieved)
    {
        // The damage is returned unchanged. ActorCore.DamageControl goes through here, so
        // modifiers belong here.
        return AttackRecieved.AttackDamage;
    }
}
