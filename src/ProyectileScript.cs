using UnityEngine;

/// <summary>
/// This script moves the projectile only after a player attack collider strikes it. It then flies
/// 30 units along x toward y 0.5 in the striking player's facing direction and is destroyed 2
/// seconds later.
/// </summary>
public class ProyectileScript : MonoBehaviour
{
    [SerializeField]
    private float ProyectileSpeed = 0;

    public bool GoingRight;
    public bool HasBeenHit;

    private Vector3 Destination;
    private bool HasReachedDestination;

    void Start()
    {
        // GoingRight starts true and is overwritten with the striking player's facing on a hit.
        HasBeenHit = false;
        GoingRight = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Movement happens only after a hit. Before that, this script leaves the projectile where
        // it is.
        if(HasBeenHit)
        {
            UpdateProyectileMovement();
        }
    }

    /// <summary>
    /// When a projectile is hit (contact with player) it rotates and launches 
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter(Collider col)
    {
        //Hit when projectile collides only with attack colliders
        if (col.gameObject.layer == LayerMask.NameToLayer("PlayerAttackColliders") 
            && !HasBeenHit)
        {
            // Only PlayerAttackColliders-layer colliders reach here, and each must carry an
            // Attack. Loadout attacks pass through without launching.
            //Attack type loadout is not colliding with projectiles
            //bug fix for special attacks that aren't supposed to launch projectiles
            if (col.gameObject.GetComponent<Attack>().AttackType != Helper.AttackType.Loadout)
            {
                // Set first so any later contact is ignored. The striking collider must have a
                // Player in its parents.
                HasBeenHit = true;
                //get this from player
                GoingRight = col.gameObject.GetComponentInParent<Player>().LookingRight;
                LaunchProyectile();
            }
        }
    }

    private bool DestinationHasBeenReached()
    {
        // Unity's Vector3 == compares approximately, so positions within a tiny distance of
        // Destination count as reached.
        return gameObject.transform.position == Destination;
    }

    private void UpdateProyectileMovement()
    {
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                                                            Destination, 
                                                            ProyectileSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Rotate the projectile in the correct direction and launch it towards a destination.
    /// Destory the object after two seconds, scrubbing it from the scene
    /// </summary>
    private void LaunchProyectile()
    {
        //Touched Projectiles are rotate by 20 degrees, if going right, rotate by 20 clockwise
        if(GoingRight)
        {
            // Rotate is in local space, tilting the projectile 20 degrees about its own Z axis.
            gameObject.transform.Rotate(new Vector3(0, 0, -20f));
            //Destination should be off screen in right, going clockwise allows for a more arc movement for initial thrust pf projectile
            Destination = new Vector3(gameObject.transform.position.x + 30,
                                      0.5f,
                                      gameObject.transform.position.z);
        }
        else
        //Destination should be off screen in left, going counter clockwise allows for more arc movement for initial thrust of projectile
        {
            //Rotate projectile 20 degrees counter clockwise
            gameObject.transform.Rotate(new Vector3(0, 0, 20f));
            // Destination y is fixed at 0.5 whatever the current height. From (4, 1.5, 2) going
            // left, the target is (-26, 0.5, 2).
            Destination = new Vector3(gameObject.transform.position.x - 30,
                                      0.5f,
                                      gameObject.transform.position.z);
        }
        //Update the position then destroy it the projectile is completely off screen in 2 seconds
        UpdateProyectileMovement();

        // Destruction is timed rather than tied to arrival. At speed 10, only 20 of the 30 units
        // are covered before it is destroyed.
        Destroy(gameObject, 2.0f);
    }
}
