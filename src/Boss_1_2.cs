/*
 * Runs a three-phase boss that only acts after beginBossLogic ends the intro. While the boss is
 * not enraged, Update calls ActNormal each frame. ActNormal maps the health ratio to a phase,
 * retunes speeds and attack timings, and randomly picks an attack swap or a dash. While enraged,
 * Update waits for the enrage state to finish and then returns to idle. Slot 0 of CurrentAttack is
 * shared by SwitchAttack and the rebuilt ComboState, and AttackLock keeps swaps at least
 * AttackExchangeTime apart. On death, the other enemies and spawning are cleared once.
 */
using static Helper;
using UnityEngine;
using System.Collections;

public class Boss_1_2 : Enemy
{

    [SerializeField]
    private float AttackExchangeTime;

    [SerializeField]
    private float MinimumTimeBetweenAttacks;

    [SerializeField]
    private bool IsBossMode;

    private EnemySoundManager SoundManager;

    private Attack[] CurrentAttack;

    private float OriginalTimeBetweenAttacks;

    private bool AttackLock;

    private int CurrentPhase;

    [SerializeField]
    private int TotalPhases;

    [SerializeField]
    private AnimationClip EnrageIdleAnimation;
    [SerializeField]
    private AnimationClip EnrageAttackAnimation;

    [SerializeField]
    private GameObject RejectedStamp;

    private bool CurrentlyEnraged;

    private BossEnrageState EnrageState;

    public bool bossIntroIsOver;

    private GameObject ScreenUI;

    private bool PlayingDeadScene;

    protected override void Awake()
    {
        base.Awake();
        OriginalTimeBetweenAttacks = TimeBetweenAttacks;
        AttackLock = false;
        CurrentAttack = new Attack[AttackArray.Length];
        
        SoundManager = gameObject.GetComponent<EnemySoundManager>();

        CurrentPhase = 1;
        // Phase 1 setup indexes AttackArray[0] and AttackArray[1], so at least two attacks must be
        // configured.
        SetParamsToPhase1();

        CurrentlyEnraged = false;
        // The boss stays invulnerable until beginBossLogic clears the flag, and until then Update
        // does nothing but the death check.
        CurrentlyInvulnerable = true;
  
    }

    /// <summary>
    /// Flags the level as ended and stops the level timer.
    /// </summary>
    public void callEndOFlevel()
    {
        FindObjectOfType<Managers.LevelManager>().LevelEnded = true;
        FindObjectOfType<TimerUI>().StopTimer();

    }

    /// <summary>
    /// Ends the intro: clears invulnerability and starts chasing with the current phase's search
    /// state.
    /// </summary>
    public void beginBossLogic()
    {
        bossIntroIsOver = true;

        CurrentlyInvulnerable = false;
        StateMachineComponent.ChangeState(searchState);
    }

    /// <summary>
    /// Starts a dash toward the far side of the arena and keeps the boss invulnerable until Update
    /// sees the enrage state finish. Phase 3 passes 13.0 as the last BossEnrageState argument;
    /// every other phase passes 9.0.
    /// </summary>
    private void ExecuteDesperationMove()
    {
        CurrentlyEnraged = true;
        Vector3 dashDestination = GetDashDestination();

        // Turns the boss around first when the destination lies on the side it is not facing.
        if (dashDestination.x > gameObject.transform.position.x && !LookingRight ||
            dashDestination.x < gameObject.transform.position.x && LookingRight)
        {
            Helper.SpinObject(gameObject.transform);
        }

        switch (CurrentPhase)
        {
            case 2:
                StateMachineComponent.ChangeState(new BossEnrageState(dashDestination, AnimatorComponent, EnrageIdleAnimation, 0.55f,
                                                                      EnrageAttackAnimation, 1.5f,
                                                                      gameObject, 9.0f));
                break;
            case 3:
                StateMachineComponent.ChangeState(new BossEnrageState(dashDestination, AnimatorComponent, EnrageIdleAnimation, 0.55f,
                                                                      EnrageAttackAnimation, 1.5f,
                                                                      gameObject, 13.0f));
                break;
            default:
                StateMachineComponent.ChangeState(new BossEnrageState(dashDestination, AnimatorComponent, EnrageIdleAnimation, 0.55f,
                                                                      EnrageAttackAnimation, 1.5f,
                                                                      gameObject, 9.0f));
                break;
        }
        CurrentlyInvulnerable = true;
    }

    /// <summary>
    /// A phase change takes priority and always triggers a dash. Otherwise, when no swap is pending
    /// and the current state can be ejected, a roll above 0.6 (about 40%) picks attack 0, above
    /// 0.15 (about 45%) picks attack 1, and anything else (about 15%) dashes.
    /// </summary>
    private void ActNormal()
    {
        float NextMove = UnityEngine.Random.Range(0.0f, 1.0f);
        int NewPhase = DeterminePhase();
        if (NewPhase != CurrentPhase)
        {
            SetParamsToPhase(NewPhase);
            CurrentPhase = NewPhase;
            ExecuteDesperationMove();
        }
        else if (!AttackLock && StateMachineComponent.CanEjectCartridge())
        {
            if (NextMove > 0.6)
            {
                StartCoroutine(SwitchAttack(0));
            }
            else if (NextMove > 0.15)
            {
                StartCoroutine(SwitchAttack(1)); 
            }
            else
            {
                ExecuteDesperationMove();
            }
        }
        // Runs Enemy.Update for the regular search and attack cycle; calling the overridden Update
        // here would recurse back into ActNormal.
        base.Update();
    }

    /// <summary>
    /// Stops the spawn manager and destroys every Enemy-tagged object whose name lacks "True Boss";
    /// objects whose names contain it are kept.
    /// </summary>
    private void RemoveEncounterSpawnPoints()
    {
        Managers.SpawnManager BossSpawnManager = FindObjectOfType<Managers.SpawnManager>();
        BossSpawnManager.EndLevel();

        GameObject[] AllEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject Enemy in AllEnemies)
        {
            if (!Enemy.name.Contains("True Boss"))
            {
                Destroy(Enemy);
            }
        }
    }

    protected override void Update()
    {
        if (bossIntroIsOver)
        {
            if (!CurrentlyEnraged)
            {
                ActNormal();
            }
            else
            {
                // The enrage ends only when it is the current state and can be ejected. That
                // clears both flags and hands control back to ActNormal, through the idle state,
                // from the next frame.
                if (StateMachineComponent.GetStateName() == EnumMachineStates.BossEnrage &&
                    StateMachineComponent.CanEjectCartridge())
                {
                    CurrentlyEnraged = false;
                    CurrentlyInvulnerable = false;
                    StateMachineComponent.ChangeState(IdleState);
                }
                // Enemy.Update is skipped while enraged, so the state has to be executed here.
                StateMachineComponent.ExecuteState();

            }
        }

        // Runs even before the intro ends; PlayingDeadScene makes the cleanup happen only once.
        if (IsDead && !PlayingDeadScene)
        {
            PlayingDeadScene = true;
            RemoveEncounterSpawnPoints();
        }

    }

    /// <summary>
    /// Any phase number other than 2 or 3 gets the phase 1 settings.
    /// </summary>
    private void SetParamsToPhase(int newPhase)
    {
        switch (newPhase)
        {
            case 1:
                SetParamsToPhase1();
                break;
            case 2:
                SetParamsToPhase2();
                break;
            case 3:
                SetParamsToPhase3();
                break;
            default:
                SetParamsToPhase1();
                break;
        }
    }

    private void SetParamsToPhase1()
    {
        TimeBetweenAttacks = 2.0f;
        AnimatorComponent.speed = 1.0f;
        MoveSpeedX = 5.0f;
        MoveSpeedZ = 5f;
        AttackArray[0].InputLockDuration = 3.0f;
        AttackArray[1].InputLockDuration = 2.53f;
        // Rebuilt because SearchByTag receives the speeds as float arguments, which are copied;
        // the old state would keep the previous phase's speeds.
        searchState = new SearchByTag(AnimatorComponent,
                                      MovementAnimation,
                                      gameObject,
                                      MoveSpeedX,
                                      MoveSpeedZ,
                                      TargetTag,
                                      EnemyAI);
    }

    /// <summary>
    /// Faster than phase 1: 1.5x animation speed, move speed 7 and shorter attack lock times.
    /// </summary>
    private void SetParamsToPhase2()
    {
        TimeBetweenAttacks = 1.5f;
        AnimatorComponent.speed = 1.5f;
        MoveSpeedX = 7.0f;
        MoveSpeedZ = 7f;
        AttackArray[0].InputLockDuration = 2.0f;
        AttackArray[1].InputLockDuration = 1.45f;
        searchState = new SearchByTag(AnimatorComponent,
                                      MovementAnimation,
                                      gameObject,
                                      MoveSpeedX,
                                      MoveSpeedZ,
                                      TargetTag,
                                      EnemyAI);
    }

    /// <summary>
    /// Fastest phase: an attack every 0.33 seconds, 1.85x animation speed and move speed 8.5.
    /// </summary>
    private void SetParamsToPhase3()
    {
        TimeBetweenAttacks = 0.33f;
        AnimatorComponent.speed = 1.85f;
        MoveSpeedX = 8.5f;
        MoveSpeedZ = 8.5f;
        AttackArray[0].InputLockDuration = 1.65f;
        AttackArray[1].InputLockDuration = 1.45f;
        searchState = new SearchByTag(AnimatorComponent,
                                      MovementAnimation,
                                      gameObject,
                                      MoveSpeedX,
                                      MoveSpeedZ,
                                      TargetTag,
                                      EnemyAI);
    }
    

    /// <summary>
    /// Thresholds on the health ratio: above 0.66 is phase 1, above 0.33 is phase 2, and anything
    /// else is phase 3. For example, a ratio of 0.5 gives phase 2, and exactly 0.66 also gives
    /// phase 2.
    /// </summary>
    private int DeterminePhase()
    {
        int NumPhase;
        float CurrentHealth = Health / MaxHealth;
        if (CurrentHealth > 0.66)
        {
            NumPhase = 1;
        }
        else if(CurrentHealth > 0.33)
        {
            NumPhase = 2;
        }
        else
        {
            NumPhase = 3;
        }
        return NumPhase;
    }

    /// <summary>
    /// Puts the chosen attack into slot 0 and rebuilds the combo state around it. It then holds
    /// AttackLock for AttackExchangeTime seconds so ActNormal cannot swap again sooner.
    /// </summary>
    private IEnumerator SwitchAttack(int attackNum)
    {
        AttackLock = true;
        CurrentAttack[0] = AttackArray[attackNum];
        MeleeAttackState = new ComboState(CurrentAttack,
                                              AnimatorComponent,
                                              IdleAnimation,
                                              ComboWindow,
                                              AttackComponent);
        yield return new WaitForSeconds(AttackExchangeTime);
        AttackLock = false;
    }

    protected override void DetermineDamageState(Attack CollidedWithAttack, float HitDirection)
    {
    }

    /// <summary>
    /// In boss mode each hit removes exactly one health point and shows a yellow marker with a
    /// light-damage sound; otherwise the inherited damage rules apply.
    /// </summary>
    internal override void DamageControl(Attack CollidedWithAttack)
    {
        if (IsBossMode)
        {
            Health = Health - 1;
            DamageDisplayController.CreateDamageText("!!!", transform, Color.yellow);
            SoundManager.enemyLightDamageSFX();
        }
        else
        {
            base.DamageControl(CollidedWithAttack);
        }

    }

    /// <summary>
    /// Picks the farther side on each axis, inset from the boundary. The x comes from
    /// CameraBoundary hits inset by 2.5 and the z from ScenarioBoundary hits inset by 2, both cast
    /// up to 300 units. For example, at x 0 with walls at x 20 and x -8, the right hit is farther,
    /// so x becomes 17.5.
    /// </summary>
    private Vector3 GetDashDestination()
    {
        RaycastHit FurthestRight = Helper.GetRaycastHit(transform.position, Vector3.right,300, (1 << LayerMask.NameToLayer("CameraBoundary")));
        RaycastHit FurthestLeft = Helper.GetRaycastHit(transform.position, Vector3.left, 300, (1 << LayerMask.NameToLayer("CameraBoundary")));
        float xAxis = FurthestRight.distance > FurthestLeft.distance ?
                      FurthestRight.point.x - 2.5f :
                      FurthestLeft.point.x + 2.5f;

        RaycastHit FurthestForward = Helper.GetRaycastHit(transform.position, Vector3.forward, 300, (1 << LayerMask.NameToLayer("ScenarioBoundary")));
        RaycastHit FurthestBackward = Helper.GetRaycastHit(transform.position, Vector3.back, 300, (1 << LayerMask.NameToLayer("ScenarioBoundary")));
        float zAxis = FurthestForward.distance > FurthestBackward.distance ?
                      FurthestForward.point.z - 2f :
                      FurthestBackward.point.z + 2f;

        return new Vector3(xAxis, transform.position.y, zAxis);
    }

    /// <summary>
    /// Also locks the player's input once the boss dies.
    /// </summary>
    internal override void PlayDead(float HitDirection)
    {
        base.PlayDead(HitDirection);
        FindObjectOfType<Managers.PlayerManager>().IsInputLocked = true;
    }

    /// <summary>
    /// Spawns the stamp 5 units ahead in the facing direction at floor height 0.01 and removes it
    /// after 3 seconds.
    /// </summary>
    public void StampTheFloor()
    {
        GameObject SpawnedObject = Instantiate(RejectedStamp);
        if (LookingRight)
        {
            SpawnedObject.transform.position = new Vector3(gameObject.transform.position.x + 5f, 0.01f, transform.position.z);
        } 
        else
        {
            SpawnedObject.transform.position = new Vector3(gameObject.transform.position.x - 5f, 0.01f, transform.position.z);
        }
        Destroy(SpawnedObject, 3f);
    }
}
