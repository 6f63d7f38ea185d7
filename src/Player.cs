using static Helper;
using Managers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

// This is the Player script, the script that holds all the Player's logic state, behavior and stats.
public class Player : ActorCore
{
    #region STATES
    private PlayerMovement movementState;
    private LandingAttack superHeroLandingState;
    private ComboState LoadoutAttackState;


    [SerializeField]
    private Loadout LoadoutAttacks;         //Loadout Attacks
    #endregion

    [SerializeField]
    public int LifeCounter;           //Total Amount of Lifes Left

    [SerializeField]
    float cutsceneSpeed = 3f;       // Used for Setting the cutsceneSpeed in the inspector.

    internal int PlayerId;
    public AudioClip landingClip;
    public AudioSource playerAudio;

    [SerializeField]
    private float DodgeRollSpeed;
    [SerializeField]
    private AnimationClip LevelWinAnimation;    //The Animation Clip for when the Player wins the Level.

    [SerializeField]
    private float DodgeRollInvulDuration;       //Determines how long the player will have invulnerbilty after a dodge roll.

    [SerializeField]
    private float OnHitReduceCoolDownsBy;    //The Amount of Cooldowns that will be reduced by when the Player takes a Hit

    Rewired.Player RewiredPlayer;

    public AudioClip cooldownFailClip;

    LevelManager levelManager;
    PlayerManager playMan;

    #region STAMINA
    // Stamina Section
    public float CurrentStamina;

    [SerializeField]
    internal float MaxStamina;

    [SerializeField]
    float DodgeStaminaCost;

    [SerializeField]
    float StaminaRecoveryRate;

    [SerializeField]
    float StaminaIncrease;
    #endregion

    [SerializeField]
    private AnimationClip DodgeRollClip;

    [SerializeField]
    float duration = 0.5f;

    float spriteBlinkTime = 0.01f;

    private SpriteRenderer PlayerSpriteRenderer;
    private Color NormalColor;
    [SerializeField]
    private Color DamageColor;

    [SerializeField]
    private Image playerStaminaUI;

    [SerializeField]
    private GameObject LivesUI;

    private int collisionProcessed = 0;

    #region INIT
    protected override void Awake()
    {
        base.Awake();
        // Setting Up looking right
        LookingRight = true;
        // Looks up a child named "SpriteRender"; Awake throws if the prefab lacks that child or
        // its SpriteRenderer.
        PlayerSpriteRenderer = this.gameObject.transform.Find("SpriteRender").GetComponent<SpriteRenderer>();
        // Captures the starting tint so the low-health pulse can lerp from it and restore it
        // exactly.
        NormalColor = PlayerSpriteRenderer.material.color;

        //Equip Loadout Sets the first attack slot of aour display loadout
        if (LoadoutAttacks != null)
        {
            // Builds LoadoutAttackState before any input arrives, so ProcessLoadoutAttack never
            // sees it null when a loadout is assigned.
            EquipLoadout(LoadoutAttacks.Attack1);
        }

        // State objects must exist before the first ChangeState, which enters IdleState.
        initStateMachines();
        StateMachineComponent.ChangeState(IdleState);

        levelManager = FindObjectOfType<LevelManager>();
        playMan = FindObjectOfType<PlayerManager>();
        // Unlocks input for all players whenever any player awakens.
        playMan.IsInputLocked = false;

        // Starts every life at full stamina; MaxStamina must be above zero or the stamina bar
        // divides by zero.
        CurrentStamina = MaxStamina;
    }

    void Start()
    {
        checkLives();

        // Tints the health bar only for the player bound to controller slot 1, so the second
        // player is told apart.
        if (playMan.PlayerControllerID[1] != null && playMan.PlayerControllerID[1].Value == PlayerId) 
        {
           HealthUI.color = new Color(0.15f, 0f, 1f, 1f);
        }
        
        // Input is bound in Start, so PlayerId must be assigned before the first frame; Update
        // reads RewiredPlayer.
        RewiredPlayer = ReInput.players.GetPlayer(PlayerId);
    }

    private void initStateMachines()
    {
        //Attack Initializations
        movementState = new PlayerMovement(gameObject, MoveSpeedX, MoveSpeedZ, AnimatorComponent, MovementAnimation, !PlayerIsAirborn);

        // AttackArray must hold at least one attack, or this throws during Awake.
        Attack MeleeAttack1 = AttackArray[0];
        superHeroLandingState = new LandingAttack(AnimatorComponent, MeleeAttack1,
            AttackComponent);
    }
    #endregion

    #region PLAYER LIVES LOGIC
    // Check Lives Counter and update the UI with remaining Lives
    public void checkLives()
    {
        // Pads to two digits, e.g. 3 lives shows "x03".
        LivesUI.GetComponentInChildren<TextMesh>().text = "x" + (LifeCounter).ToString("00");
        LivesUI.SetActive(true);
        // The counter hides itself two seconds after each refresh.
        StartCoroutine(DeactivateLivesCounter(2));
    }

    // This is called when Player Dies and removes a Life from Total Number of Lifes
    public override void ClearActorBody()
    {
        // The count is taken first, so respawn happens while it stays at zero or above; losing the
        // last life reaches -1 and removes the player.
        LifeCounter--;
        this.gameObject.SetActive(false);

        if (LifeCounter >= 0)
        {
            PlayerRespawn();
            checkLives();
        }else if(LifeCounter < 0)
        {
            // Destroys the parent of the health bar, i.e. this player's whole HUD block.
            Destroy(HealthUI.transform.parent.gameObject);
            PlayerManager.RemovePlayer(PlayerId);
        }
    }

    public void PlayerRespawn()
    {
        // Active first, so the idle and jump clips below can play.
        this.gameObject.SetActive(true);
        Health = MaxHealth;
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        this.gameObject.GetComponent<BoxCollider>().enabled = true;
        IsDead = false;

        if (!LookingRight)
        {
            SpinObject(transform);
        }

        StateMachineComponent.ChangeState(this.IdleState);
        // Respawns in place but lifted to height 2, then marked airborne with the jump clip so the
        // normal landing check returns it to Idle.
        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, 2, this.gameObject.transform.position.z);
        PlayerIsAirborn = true;
        this.AnimatorComponent.Play(JumpAnimation.name);
        // Gives 0.8 s of protection after respawn; this coroutine only clears the flag, it never
        // sets it.
        StartCoroutine(InvulnerabilityFrames(0.8f));

        UpdateHealthUI();
    }
    #endregion

    #region INVULNERABILITY LOGIC
    private IEnumerator InvulnerabilityFrames(float time)
    {
        // Ends invulnerability and forces the sprite visible, in case a blink left it hidden.
        yield return new WaitForSeconds(time);
        CurrentlyInvulnerable = false;
        PlayerSpriteRenderer.enabled = true;
    }
    #endregion

    #region UI
    private IEnumerator DeactivateLivesCounter(float time)
    {
        yield return new WaitForSeconds(time);
        LivesUI.SetActive(false);
    }
    #endregion

    #region STATE VALIDATION
    void ValidateCartridgeStatus()
    {
        // Player's State Validation Pipeline - Evals whether if the cartridge at any moment can be ejected based on the external variable it can also eject it.
        bool eject = false;
        // A cartridge is a state that reports when it may be left; even when the player is
        // otherwise locked, ComboReady and AutoMove may still be ejected.
        if (!IsPlayerStateLocked() && StateMachineComponent.CanEjectCartridge())
            eject = true;
        else if (StateMachineComponent.GetStateName() == EnumMachineStates.ComboReady && StateMachineComponent.CanEjectCartridge())
            eject = true;
        else if (StateMachineComponent.GetStateName() == EnumMachineStates.AutoMove && StateMachineComponent.CanEjectCartridge())
            eject = true;

        if (eject)
        {
            // Idle and Movement are never forced back to Idle here, so ongoing movement is not
            // interrupted.
            if (StateMachineComponent.GetStateName() != EnumMachineStates.Idle &&
                StateMachineComponent.GetStateName() != EnumMachineStates.Movement)
            {
                if(StateMachineComponent.GetStateName() == EnumMachineStates.KnockDown)
                {
                    // Getting up from a knockdown grants 0.5 s of invulnerability; other states
                    // drop it at once.
                    CurrentlyInvulnerable = true;
                    StartCoroutine(InvulnerabilityFrames(0.5f));
                    StateMachineComponent.ChangeState(this.IdleState);
                }
                else
                {
                    StateMachineComponent.ChangeState(this.IdleState);
                    CurrentlyInvulnerable = false;
                }
            }
        }
    }
    #endregion

    #region VISUAL
    private void ChangeToLowHealthShader()
    {
        // Pulses only at or below 20% health, e.g. 20 or less when MaxHealth is 100.
        if(Health <= MaxHealth * 0.2f)
        {
            //Lerp between two colors back and forth when Health is low.
            float t = Mathf.PingPong(Time.time, duration) / duration;
            PlayerSpriteRenderer.material.color = Color.Lerp(NormalColor, DamageColor, t);
        }
        else if(PlayerSpriteRenderer.material.color != NormalColor)
        {
            PlayerSpriteRenderer.material.color = NormalColor;
        }
    }

    private void InvulnerabilityRepresentation()
    {
        // Blinking is suppressed in dodge, hurt and knockdown states, which have their own
        // visuals.
        if (CurrentlyInvulnerable &&
            StateMachineComponent.GetStateName() != EnumMachineStates.DodgeRoll &&
            StateMachineComponent.GetStateName() != EnumMachineStates.TakingDamage &&
            StateMachineComponent.GetStateName() != EnumMachineStates.KnockDown)
        {
            //Blink to show invulnerability
            spriteBlinkTime -= (1 * Time.deltaTime);
            if (spriteBlinkTime <= 0)
            {
                PlayerSpriteRenderer.enabled = !PlayerSpriteRenderer.enabled;
                // Resets to 0.01 s, so the sprite toggles about every frame at normal frame rates.
                spriteBlinkTime = 0.01f;
            }
        }
        else if(!CurrentlyInvulnerable && PlayerSpriteRenderer.enabled == false)
        {
            PlayerSpriteRenderer.enabled = true;
        }
    }
    #endregion

    void Update()
    {
        ChangeToLowHealthShader();
        // After the level ends, input is ignored and the player plays the win animation once, then
        // moves on when it can be ejected.
        if (!levelManager.LevelEnded)
        {
            if (playMan.IsInputLocked == false && IsDead == false)
            {
                //Updates the invulnerability representation
                InvulnerabilityRepresentation();

                if (PlayerIsAirborn)
                {
                    CheckIfGrounded();
                }

                // Evals State Validation and changes the subsequent State.
                ValidateCartridgeStatus();
                UpdateCurrentStamina();

                // Checks if Player has landed and still in an airborne attack. If so, perform the landing attack.
                if (PlayerIsAirborn == false && StateMachineComponent.GetCurrentState() == AirAttackState)
                {
                    // Picks the first Landing attack; if none exists the air attack state simply
                    // continues.
                    Attack landingAttack = AttackArray.Where(s => s.AttackType == AttackType.Landing).FirstOrDefault();
                    if (landingAttack != null)
                    {
                        StateMachineComponent.ChangeState(new LandingAttack(AnimatorComponent, landingAttack, AttackComponent));
                    }
                }
                else if (CanAct())
                {
                    ProcessInputPriority();
                }
            }
        }
        else
        {
            if(StateMachineComponent.GetStateName() != EnumMachineStates.LevelWin)
            {
                StateMachineComponent.ChangeState(new LevelWinState(AnimatorComponent, LevelWinAnimation));
            }
            else
            {
                if (StateMachineComponent.CanEjectCartridge())
                {
                    levelManager.NextLevel();
                }
            }
        }

        // Player State Machine Update Call
        StateMachineComponent.ExecuteState();
    }

    #region STAMINA CONTROLLER
    private void UpdateCurrentStamina()
    {
        if (StateMachineComponent.GetStateName() != EnumMachineStates.DodgeRoll &&
            StateMachineComponent.GetStateName() != EnumMachineStates.ComboReady)
        {
            // Recovery counts frames, not seconds: StaminaIncrease is granted every 61 Update
            // calls outside dodge and combo, so the rate depends on frame rate.
            if (StaminaRecoveryRate >= 60)
            {
                CurrentStamina += StaminaIncrease;
                CurrentStamina = CurrentStamina > MaxStamina ? MaxStamina : CurrentStamina;
                // StaminaRecoveryRate is reused as the frame counter, so the inspector value only
                // sets the first delay.
                StaminaRecoveryRate = 0;
            }
            else
            {
                StaminaRecoveryRate += 1;
            }
        }

        // The ×100 and /100 cancel; fill is CurrentStamina / MaxStamina, e.g. 15 of 30 gives 0.5.
        playerStaminaUI.fillAmount = ((CurrentStamina / MaxStamina) * 100) / 100;
    }

    bool GoingToDodgeRoll()
    {
        // The dodge shares the Attack3 button; it is reached only without Loadout held and with
        // movement input.
        return RewiredPlayer.GetButtonDown("Attack3") && CanDodgeRoll(StateMachineComponent.GetStateName());
    }

    bool SufficientStamina(float staminaCost)
    {
        return CurrentStamina >= staminaCost;
    }

    bool CanDodgeRoll(Helper.EnumMachineStates stateMachineName)
    {
        return (stateMachineName == Helper.EnumMachineStates.PhysicalAttack ||
                   stateMachineName == Helper.EnumMachineStates.ComboReady ||
                   stateMachineName == Helper.EnumMachineStates.Idle ||
                   stateMachineName == Helper.EnumMachineStates.Movement) &&
                   SufficientStamina(DodgeStaminaCost);
    }
    #endregion

    //FixedUpdate is used for Physics-releated calls such as RigidBody manipulations and state execution.
    void FixedUpdate()
    {
        // Facing is derived from rotation: exactly 0° on Y is right, anything else counts as left.
        LookingRight = this.gameObject.transform.eulerAngles.y == 0;
        ApplyFallMultiplier();
        StateMachineComponent.FixedExecuteState();
    }

    #region ATTACK STATES
    private void ProcessAttackVariation()
    {
        // Flags the request even during ComboReady, so the running combo can chain into its next
        // hit.
        MeleeAttackState.WantsToAttack = true;

        //If Player is in the air, go search for the correct airborn state
        if (PlayerIsAirborn && StateMachineComponent.GetStateName() != EnumMachineStates.ComboReady)
        {
            AirAttackState.WantsToAttack = true;
            int modifier = LookingRight ? 1 : -1;
            // An air attack dives forward and down with an instant velocity change of 15 units
            // each way.
            RigidBodyComponent.AddForce(new Vector3((15 * modifier), -15, 0), ForceMode.VelocityChange);
            StateMachineComponent.ChangeState(AirAttackState);
        }
        else if (StateMachineComponent.GetStateName() != EnumMachineStates.ComboReady) //Player is not in the air, proceed as usual.
        {
            StateMachineComponent.ChangeState(MeleeAttackState);
        }
    }

    private void ProcessLoadoutAttack()
    {
        LoadoutAttackState.WantsToAttack = true;

        if (StateMachineComponent.GetStateName() != EnumMachineStates.ComboReady)
        {
            StateMachineComponent.ChangeState(LoadoutAttackState);
        }
    }
    #endregion

    #region LOADOUT LOGIC

    void EvalLoadoutAttack()
    {
        if(RewiredPlayer.GetButtonDown("Attack1"))
        {
            // Each slot has a fixed cost: Attack1 6, Attack2 4, Attack3 5, Attack4 4. Failure
            // plays a sound and spends nothing.
            if (!SufficientStamina(6))
            {
                playerAudio.PlayOneShot(cooldownFailClip, 1f);
                return;
            }

            // A fresh single-attack ComboState is built for every press, replacing the previous
            // loadout state.
            EquipLoadout(LoadoutAttacks.Attack1);
            ProcessLoadoutAttack();
            DiscountStamina(6);
        }
        else if (RewiredPlayer.GetButtonDown("Attack2"))
        {
            if (!SufficientStamina(4))
            {
                playerAudio.PlayOneShot(cooldownFailClip, 1f);
                return;
            }

            EquipLoadout(LoadoutAttacks.Attack2);
            ProcessLoadoutAttack();
            DiscountStamina(4);
        }
        else if (RewiredPlayer.GetButtonDown("Attack3"))
        {
            if (!SufficientStamina(5))
            {
                playerAudio.PlayOneShot(cooldownFailClip, 1f);
                return;
            }

            EquipLoadout(LoadoutAttacks.Attack3);
            ProcessLoadoutAttack();
            DiscountStamina(5);
        }
        else if (RewiredPlayer.GetButtonDown("Attack4"))
        {
            if (!SufficientStamina(4))
            {
                playerAudio.PlayOneShot(cooldownFailClip, 1f);
                return;
            }

            EquipLoadout(LoadoutAttacks.Attack4);
            ProcessLoadoutAttack();
            // Attack4 also makes the player invulnerable; it clears on landing, knockdown
            // recovery, dodge end or respawn.
            CurrentlyInvulnerable = true;
            DiscountStamina(4);
        }
    }

    #endregion

    #region INPUT PROCESSING
    //This function checks if any player input has been detected and depending on the input pressed, the player will have a coresponding reaction. Input processing will be called in the Update call.
    private void ProcessInputPriority()
    {
        // While Loadout is held, buttons map to loadout attacks and jump, dodge and basic attack
        // are skipped; movement still works.
        if (RewiredPlayer.GetButton("Loadout")) //Put RB or E on Controller/Keyboard for access to secondary attack binds.
        {
            if (PlayerMovementInputDetected())
            {
                ProcessMovementInputs();
            }
            else if (StateMachineComponent.GetStateName() == EnumMachineStates.Movement && PlayerIsAirborn == false) //If no inputs are detected but the player is in the movement state, go back to idle state.
            {
                StateMachineComponent.ChangeState(IdleState);
            }

            if (LoadoutAttacks != null)
            {
                EvalLoadoutAttack();
            }
            return;
        }

        // Dodge takes priority over attack, jump and movement, and needs a direction to roll in.
        if (GoingToDodgeRoll() && PlayerMovementInputDetected())
        {
            DoADodgeRoll();
        }
        else if (RewiredPlayer.GetButtonDown("Attack1"))
        {
            ProcessAttackVariation();
        }
        else if (RewiredPlayer.GetButtonDown("Jump"))
        {
            ProcessJumpInputs();
        }
        else if (PlayerMovementInputDetected())
        {
            ProcessMovementInputs();
        }
        else if (StateMachineComponent.GetStateName() == EnumMachineStates.Movement && PlayerIsAirborn == false) //If no inputs are detected but the player is in the movement state, go back to idle state.
        {
            StateMachineComponent.ChangeState(IdleState);
        }
    }
    #region MOVEMENT
    private void DoADodgeRoll()
    {
        float verticalMovement = RewiredPlayer.GetAxis("Vertical");
        float horizontalMovement = RewiredPlayer.GetAxis("Horizontal");

        StateMachineComponent.ChangeState(new DodgeRoll(AnimatorComponent, DodgeRollClip, horizontalMovement, verticalMovement, gameObject,
                                                        DodgeRollInvulDuration, DodgeRollSpeed));
        // Stamina is charged with no further check here, since CanDodgeRoll already confirmed it
        // covers the cost.
        CurrentlyInvulnerable = true;
        DiscountStamina(DodgeStaminaCost);
        StartCoroutine(InvulnerabilityFrames(DodgeRollInvulDuration));
    }

    private void DiscountStamina(float staminaDiscount)
    {
        CurrentStamina -= staminaDiscount;
    }

    #endregion

    //Player Abilities
    private void ProcessJumpInputs()
    {
        if (!PlayerIsAirborn)
        {
            Jump();
            // A jump from a walk keeps the movement state, which must not play the walk clip over the jump.
            movementState.CanAnimate = false;
        }
    }
    private void ProcessMovementInputs()
    {
        movementState.MovementX = RewiredPlayer.GetAxis("Horizontal");
        movementState.MovementZ = RewiredPlayer.GetAxis("Vertical");

        // Handle dirty inputs (dirty joysticks with values close to 0 but not exactly).
        if (!(movementState.MovementX > 0.02) && !(movementState.MovementX < -0.02))
        {
            movementState.MovementX = 0;
        }

        // Second evaluation on Z-Axis
        if (!(movementState.MovementZ > 0.02) && !(movementState.MovementZ < -0.02))
        {
            movementState.MovementZ = 0;
        }

        //Determines whether if the player is idle or moving to evaluate if the animator can animate movement.

        movementState.CanAnimate = !PlayerIsAirborn;

        // Look for whether if we need to spin around the character to face the opposite direction.
        if (movementState.MovementX > 0 && LookingRight == false || movementState.MovementX < 0 && LookingRight == true)
        {
            SpinObject(transform);
        }

        // Reuses one movement state object and only re-enters it when not already moving, so axis
        // updates don't restart it.
        if (StateMachineComponent.GetStateName() != EnumMachineStates.Movement)
        {
            StateMachineComponent.ChangeState(movementState);
        }
    }
    #endregion

    private void OnCollisionEnter(Collision col)
    {
        // Dead enemies no longer block the player.
        if (col.gameObject.tag == "Enemy" && col.gameObject.GetComponent<Enemy>().IsDead)
        {
            Physics.IgnoreCollision(col.collider, GetComponent<Collider>());
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        //Detect Hitboxes on the AttackColliders Layer
        if (col.gameObject.layer == LayerMask.NameToLayer("EnemyAttackColliders") ||
            col.gameObject.layer == LayerMask.NameToLayer("UniversalHazzard"))
        {
            // The hitter's X position decides the knockback side.
            float hitOriginXPos = col.gameObject.transform.position.x;
            Attack projectileAttack = col.gameObject.GetComponent<Attack>();

            // Damage needs an Attack on the collider itself; a parent Attack alone does nothing.
            // Zero-damage hits and hits while knocked down or invulnerable are ignored.
            if (projectileAttack != null && CurrentlyInvulnerable == false &&
                StateMachineComponent.GetStateName() != EnumMachineStates.KnockDown && projectileAttack.AttackDamage > 0)
            {
                ActorCore enemyScript = col.gameObject.GetComponentInParent<ActorCore>();
                if (enemyScript != null)
                {
                    enemyScript.MeleeAttackState.ComboCollidedWithTarget = true;
                }


                // Invulnerability is set before damage so overlapping hitboxes in the same frame
                // can't hit twice.
                CurrentlyInvulnerable = true;
                DamageControl(projectileAttack);
                DetermineCharacterState(projectileAttack, hitOriginXPos);
            }
        }
        else if (col.tag == "Boss1Trigger") // Triggers for the 1st Boss encounter. Cutscene Auto-Controller
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            foreach (GameObject obj in players)
            {
                // Every player is sent to the trigger's first child, which must exist; the trigger
                // is then destroyed so the cutscene starts once.
                obj.GetComponent<Player>().AutoMovePlayer(col.gameObject.transform.GetChild(0).transform.position);
            }

            Destroy(col.gameObject);
        }
        else if (col.tag == "SecretarySlap") // Instant Death for slap.
        {
            // The slap wipes all remaining lives and health at once.
            LifeCounter = 0;
            Health = 0;
            DamageDisplayController.CreateDamageText("9999", this.transform, Color.white, true);
            PlayDead(col.gameObject.transform.position.x);
            UpdateHealthUI();
        }
    }

    #region MOVEMENT

    internal void AutoMovePlayer(Vector3 moveToPosition)
    {
        AutoMove autoMoveState = new AutoMove(MovementAnimation, AnimatorComponent, moveToPosition, gameObject, cutsceneSpeed);
        StateMachineComponent.ChangeState(autoMoveState);
    }

    #endregion

    #region DAMAGE CONTROLLER
    internal override void DamageControl(Attack CollidedWithAttack)
    {
        int damageDelt = DamageCalculation.CalculateDamageDelt(CollidedWithAttack);
        Health -= damageDelt;
        DamageDisplayController.CreateDamageText(damageDelt.ToString(), transform, Color.red, false);
        UpdateHealthUI();
    }
    #endregion
    #region GROUND DETECTION

    bool PlayerMovementInputDetected()
    {
        if(RewiredPlayer.GetAxis("Vertical")== 0 && RewiredPlayer.GetAxis("Horizontal")== 0)
        {
            return false;
        }

        return true;
    }

    void CheckIfGrounded()
    {
        // AirbornCheckFrame counts down first, so the ground test is skipped for a few frames
        // after leaving the ground.
        if (AirbornCheckFrame < 0)
        {
            Collider BottomHitCollider = transform.Find("Bottom Hitbox").GetComponent<Collider>();
            // Any overlap with the "Scenario" layer counts as landing; overlapping several such
            // colliders plays the landing sound once each.
            Collider[] hitColliders = Physics.OverlapBox(BottomHitCollider.bounds.center, BottomHitCollider.bounds.extents, BottomHitCollider.transform.rotation);

            foreach (Collider collider in hitColliders)
            {
                if (collider.gameObject.layer == LayerMask.NameToLayer("Scenario"))
                {
                    PlayerIsAirborn = false;
                    CurrentlyInvulnerable = false;
                    // Combo, knockdown and death states are kept on landing; everything else
                    // returns to Idle.
                    if(StateMachineComponent.GetStateName() != EnumMachineStates.ComboReady &&
                        StateMachineComponent.GetStateName() != EnumMachineStates.KnockDown
                        && StateMachineComponent.GetStateName() != EnumMachineStates.Death)
                    {
                        StateMachineComponent.ChangeState(IdleState);
                    }
                    playerAudio.PlayOneShot(landingClip, 1f);
                }
            }
        }
        else
        {
            AirbornCheckFrame--;
        }
    }
    #endregion

    private void EquipLoadout(SpecialAttack item)
    {
        // The loadout attack is wrapped as a one-hit combo of type Loadout.
        Attack[] array = new Attack[1];
        array[0] = item.ItemAttack;

        LoadoutAttackState = new ComboState(array,AnimatorComponent, IdleAnimation,ComboWindow,AttackComponent);
        LoadoutAttackState.ComboType = AttackType.Loadout;
    }

    public void ReducePlayerCooldowns()
    {
        // A Light hit that lands grants one stamina step, capped at MaxStamina.
        CurrentStamina += StaminaIncrease;
        CurrentStamina = CurrentStamina > MaxStamina ?  MaxStamina : CurrentStamina;
    }

    public void RecoverStamina()
    {
        CurrentStamina = MaxStamina;
    }
}
