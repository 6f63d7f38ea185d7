/*
 * Exercises StateMachine and ComboState directly, without booting a scene. Recording states write
 * every lifecycle call into one shared list, so the order of Enter, Execute, FixedExecute and Exit
 * across two states reads as a single sequence. NewCombo builds a fresh actor, three attacks and a
 * shared punch hitbox; Attack then requests a swing, reads the damage on that hitbox and steps the
 * engine until the input lock releases. The combo tests chain these calls to check which attack
 * each request lands on.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules every actor rests on: the state machine's hand-over and the melee combo.
    /// </summary>
    public class StateTests
    {
        /// <summary>
        /// Each call appends its verb and this state's name; the three query methods return fixed
        /// values that no test here inspects.
        /// </summary>
        private class Recording : IState
        {
            public readonly List<string> Calls;
            private readonly string Name;

            public Recording(string pName, List<string> pCalls)
            {
                Name = pName;
                Calls = pCalls;
            }

            public void Enter() { Calls.Add("enter " + Name); }
            public void Execute() { Calls.Add("execute " + Name); }
            public void FixedExecute() { Calls.Add("fixed " + Name); }
            public void Exit() { Calls.Add("exit " + Name); }
            public Helper.EnumMachineStates GetName() { return Helper.EnumMachineStates.Idle; }
            public bool ReadyToEjectCartridge() { return true; }
            public bool CurrentlyInputLocked() { return true; }
        }

        [Fact]
        public void ChangeStateExitsTheOldStateBeforeEnteringTheNew()
        {
            List<string> calls = new List<string>();
            StateMachine machine = new StateMachine();
            machine.ChangeState(new Recording("a", calls));
            machine.ExecuteState();
            machine.FixedExecuteState();
            machine.ChangeState(new Recording("b", calls));

            // ChangeState must call the old state's Exit before the new one's Enter, so exit a
            // precedes enter b.
            Assert.Equal(new[] { "enter a", "execute a", "fixed a", "exit a", "enter b" }, calls);
        }

        [Fact]
        public void AnEmptyMachineIsNamedNoneAndNeitherLocksNorEjects()
        {
            // With no state set, ExecuteState and FixedExecuteState must not throw, and the
            // queries fall back to None, false and null.
            StateMachine machine = new StateMachine();
            machine.ExecuteState();
            machine.FixedExecuteState();

            Assert.Equal(Helper.EnumMachineStates.None, machine.GetStateName());
            Assert.False(machine.CurrentlyInputLocked());
            Assert.False(machine.CanEjectCartridge());
            Assert.Null(machine.GetCurrentState());
        }

        private ComboState Combo;
        private Attack Punch;
        private Attack[] Attacks;

        private void NewCombo()
        {
            // Called first so the objects built below start from a reset engine and a fresh log.
            Engine.Output = new StringWriter();
            Engine.Reset();
            GameObject actor = new GameObject("Actor");
            AnimationClip idle = new AnimationClip("idle", 1f);
            Attacks = new Attack[3];
            AnimationClip[] clips = { idle, new AnimationClip("punch_1", 0.3f), new AnimationClip("punch_2", 0.3f), new AnimationClip("punch_3", 0.3f) };
            // Attack i plays punch_(i+1), deals 10, 20 and 30 damage for i = 0, 1, 2, and locks
            // input for 0.1 s.
            for (int i = 0; i < 3; i++)
            {
                Attacks[i] = new GameObject("Attack " + i).AddComponent<Attack>();
                Attacks[i].Animation = clips[i + 1];
                Attacks[i].AttackDamage = 10 * (i + 1);
                Attacks[i].InputLockDuration = 0.1f;
            }
            Animator animator = actor.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController(clips);
            GameObject punch = new GameObject("Punch");
            punch.transform.SetParent(actor.transform);
            Punch = punch.AddComponent<Attack>();
            // The punch child's Attack is the hitbox whose AttackDamage is read back after each
            // request; one test lets 0.6 s pass, more than the 0.5f given here, and expects the
            // chain to restart.
            Combo = new ComboState(Attacks, animator, idle, 0.5f, punch);
            Combo.Enter();
        }

        /// <summary>
        /// Asks for an attack, lets its lock run out and returns the damage the shared punch
        /// hitbox then carried.
        /// </summary>
        private int Attack(bool pHit)
        {
            Combo.WantsToAttack = true;
            Combo.Execute();
            // Read straight after the request, before any step, so it is the damage of the attack
            // just started.
            int damage = Punch.AttackDamage;
            // Marks whether this swing connected, which decides whether the next request continues
            // the chain.
            Combo.ComboCollidedWithTarget = pHit;
            // Eight engine steps, with Execute between them, must be enough for the 0.1 s lock to
            // expire; the assert below fails otherwise.
            for (int i = 0; i < 8; i++)
            {
                Engine.Step();
                Combo.Execute();
            }
            Assert.False(Combo.CurrentlyInputLocked());
            return damage;
        }

        [Fact]
        public void HitsInsideTheWindowChainThroughTheComboThenStartOver()
        {
            NewCombo();
            // Three connected hits give 10, 20, 30; the fourth request wraps round to the first
            // attack.
            Assert.Equal(new[] { 10, 20, 30, 10 }, new[] { Attack(true), Attack(true), Attack(true), Attack(true) });
        }

        [Fact]
        public void AMissOrALapsedWindowSendsTheNextInputBackToTheFirstAttack()
        {
            NewCombo();
            // After the miss the next request is again the first attack; then a hit followed by
            // 0.6 s of idle time also restarts at 10.
            Assert.Equal(10, Attack(false));
            Assert.Equal(10, Attack(true));
            Engine.Run(0.6f);
            Assert.Equal(10, Attack(true));
        }

        [Fact]
        public void TheComboLocksInputWhileAnAttackRuns()
        {
            NewCombo();
            // Right after an attack starts, input is locked and ReadyToEjectCartridge reports
            // false.
            Combo.WantsToAttack = true;
            Combo.Execute();
            Assert.True(Combo.CurrentlyInputLocked());
            Assert.False(Combo.ReadyToEjectCartridge());
        }
    }
}
