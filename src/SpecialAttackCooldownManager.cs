/*
 * Tracks four independent special-attack cooldown slots. ExecuteAttackN starts slot N's countdown
 * at its configured length and locks the slot. UpdateCooldowns, called once per frame, ticks each
 * countdown by Time.deltaTime and unlocks a slot once its countdown is done.
 * CalculateAbilityGaugeN reports the remaining fraction, and ReduceCooldowns shortens every
 * countdown at once. The parameterless constructor leaves every length at zero.
 */
using UnityEngine;

public class SpecialAttackCooldownManager
{
    /// <summary>
    /// Seconds left per slot; these are what the gauges and ReduceCooldowns read and change.
    /// </summary>
    private float attackCooldownCountdown1, attackCooldownCountdown2, attackCooldownCountdown3, attackCooldownCountdown4;
    private float attackCooldownValue1, attackCooldownValue2, attackCooldownValue3, attackCooldownValue4;
    /// <summary>
    /// The lock that CanExecuteAttackN reports; only UpdateTimers clears it.
    /// </summary>
    private bool OnCooldown1, OnCooldown2, OnCooldown3, OnCooldown4;

    private float APPercentageValue1, APPercentageValue2, APPercentageValue3, APPercentageValue4;

    public SpecialAttackCooldownManager(float cooldown1, float cooldown2, float cooldown3, float cooldown4)
    {
        attackCooldownValue1 = cooldown1;
        attackCooldownValue2 = cooldown2;
        attackCooldownValue3 = cooldown3;
        attackCooldownValue4 = cooldown4;
        // Starts every slot ready to fire.
        resetAllCooldowns();
    }
    /// <summary>
    /// With zero lengths, ExecuteAttackN locks a slot that unlocks on the next UpdateCooldowns, and
    /// each gauge turns 0/0 into 0.
    /// </summary>
    public SpecialAttackCooldownManager()
    {
        
    }

    public float CalculateAbilityGaugeOne()
    {
        // The *100 / 100 cancels out, so the result is the fraction of cooldown still left: 1
        // right after firing, falling to 0. Length 4 with 1 s left gives 0.25. The clamp covers a
        // countdown that overshoots below zero in its last frame, and a zero length's 0/0.
        APPercentageValue1 = (attackCooldownCountdown1 / attackCooldownValue1) * 100 / 100;

        if (APPercentageValue1 < 0 || float.IsNaN(APPercentageValue1))
        {
            APPercentageValue1 = 0;
        }

        return APPercentageValue1;
    }

    public float CalculateAbilityGaugeTwo()
    {
        APPercentageValue2 = (attackCooldownCountdown2 / attackCooldownValue2) * 100 / 100;

        if (APPercentageValue2 < 0 || float.IsNaN(APPercentageValue2))
        {
            APPercentageValue2 = 0;
        }

        return APPercentageValue2;
    }

    public float CalculateAbilityGaugeThree()
    {
        APPercentageValue3 = (attackCooldownCountdown3 / attackCooldownValue3) * 100 / 100;

        if (APPercentageValue3 < 0 || float.IsNaN(APPercentageValue3))
        {
            APPercentageValue3 = 0;
        }

        return APPercentageValue3;
    }

    public float CalculateAbilityGaugeFour()
    {
        APPercentageValue4 = (attackCooldownCountdown4 / attackCooldownValue4) * 100 / 100;

        if (APPercentageValue4 < 0 || float.IsNaN(APPercentageValue4))
        {
            APPercentageValue4 = 0;
        }

        return APPercentageValue4;
    }

    public bool CanExecuteAttack1()
    {
        // False from ExecuteAttack1 until UpdateCooldowns sees the countdown at or below zero.
        return !OnCooldown1;
    }

    public bool CanExecuteAttack2()
    {
        return !OnCooldown2;
    }
    public bool CanExecuteAttack3()
    {
        return !OnCooldown3;
    }
    public bool CanExecuteAttack4()
    {
        return !OnCooldown4;
    }

    private void resetAllCooldowns()
    {
        attackCooldownCountdown1 = 0.0f;
        attackCooldownCountdown2 = 0.0f;
        attackCooldownCountdown3 = 0.0f;
        attackCooldownCountdown4 = 0.0f;
        OnCooldown1 = false;
        OnCooldown2 = false;
        OnCooldown3 = false;
        OnCooldown4 = false;
    }

    public void UpdateCooldowns()
    {
        UpdateTimers();
    }

    private void UpdateTimers()
    {

        // Unlocking happens one call after the countdown crosses zero. For example, length 1 with
        // deltaTime 0.4 goes 1, 0.6, 0.2, -0.2, and the next call sets it to 0 and unlocks.
        if (attackCooldownCountdown1 > 0)
        {
            attackCooldownCountdown1 -= Time.deltaTime;
        }
        else if (attackCooldownCountdown1 <= 0 && OnCooldown1)
        {
            attackCooldownCountdown1 = 0;
            OnCooldown1 = false;
        }

        if (attackCooldownCountdown2 > 0)
        {
            attackCooldownCountdown2 -= Time.deltaTime;
        }
        else if (attackCooldownCountdown2 <= 0 && OnCooldown2)
        {
            attackCooldownCountdown2 = 0;
            OnCooldown2 = false;
        }

        if (attackCooldownCountdown3 > 0)
        {
            attackCooldownCountdown3 -= Time.deltaTime;
        }
        else if (attackCooldownCountdown3 <= 0 && OnCooldown3)
        {
            attackCooldownCountdown3 = 0;
            OnCooldown3 = false;
        }
        if (attackCooldownCountdown4 > 0)
        {
            attackCooldownCountdown4 -= Time.deltaTime;
        }
        else if (attackCooldownCountdown4 <= 0 && OnCooldown4)
        {
            attackCooldownCountdown4 = 0;
            OnCooldown4 = false;
        }
    }

    /// <summary>
    /// Firing again while locked restarts the countdown at full length.
    /// </summary>
    internal void ExecuteAttack1()
    {
        OnCooldown1 = true;
        attackCooldownCountdown1 = attackCooldownValue1;
    }
    internal void ExecuteAttack2()
    {
        OnCooldown2 = true;
        attackCooldownCountdown2 = attackCooldownValue2;
    }
    internal void ExecuteAttack3()
    {
        OnCooldown3 = true;
        attackCooldownCountdown3 = attackCooldownValue3;
    }
    internal void ExecuteAttack4()
    {
        OnCooldown4 = true;
        attackCooldownCountdown4 = attackCooldownValue4;
    }

    internal void ReduceCooldowns(float reduceValue)
    {
        // Clamped at 0, so a countdown of 3 reduced by 5 ends at 0. The lock still clears only on
        // the next UpdateCooldowns.
        attackCooldownCountdown1 = System.Math.Max(attackCooldownCountdown1 - reduceValue, 0);
        attackCooldownCountdown2 = System.Math.Max(attackCooldownCountdown2 - reduceValue, 0);
        attackCooldownCountdown3 = System.Math.Max(attackCooldownCountdown3 - reduceValue, 0);
        attackCooldownCountdown4 = System.Math.Max(attackCooldownCountdown4 - reduceValue, 0);
    }
}
