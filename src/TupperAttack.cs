/*
 * Thrown projectile launched in an arc on Start: a velocity change of 10 sideways, in the
 * GoingRight direction, and 20 up. It explodes after 1.5 seconds or on trigger contact with the
 * Player or Scenario layer. The explosion spawns TupperExplosion at its position, copies this
 * object's Attack values into it, destroys the explosion after 0.68 seconds and destroys this
 * object at once.
 */
using UnityEngine;

public class TupperAttack : MonoBehaviour
{
    public GameObject TupperExplosion;

    /// <summary>
    /// Per-instance fuse in seconds, counted down in Update.
    /// </summary>
    private float TotalDuration = 1.5f;
    private int CurrentIndex;
    private bool HasExploded;
    private Collider TupperCollider;

    // Start is called before the first frame update
    void Start()
    {
        TupperCollider = gameObject.GetComponent<Collider>();
        
        if (gameObject.GetComponent<Attack>().GoingRight)
            gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(10, 20, 0), ForceMode.VelocityChange);
        else
            gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(-10, 20, 0), ForceMode.VelocityChange);
    }


    // Update is called once per frame
    void Update()
    {
        TotalDuration -= 1f * Time.deltaTime;

        if (!HasExploded && TotalDuration <= 0)
            ExplodeTupper();
    }

    void ExplodeTupper()
    {
        // Set first so that the timer and a trigger contact in the same frame cannot both explode,
        // since Destroy waits until the end of the frame.
        HasExploded = true;
        GameObject TupperExplosionObject = Instantiate(TupperExplosion);
        TupperExplosionObject.transform.position = gameObject.transform.position;

        Attack AttackExplosion = TupperExplosionObject.GetComponent<Attack>();

        Attack Self = this.gameObject.GetComponent<Attack>();

        // The explosion deals this projectile's damage and values, not the explosion prefab's own.
        AttackExplosion.CloneAttack(Self);

        Destroy(TupperExplosionObject, 0.68f);
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter(Collider col)
    {
       if (!HasExploded && (col.gameObject.layer == LayerMask.NameToLayer("Player") || col.gameObject.layer == LayerMask.NameToLayer("Scenario")))
        {
            ExplodeTupper();
        }
    }
}
