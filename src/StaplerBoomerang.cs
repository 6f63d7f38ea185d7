/*
 * Projectile that moves along x to a point BoomerangXDistanceValue away in its Attack's GoingRight
 * direction, then back to its start, and destroys itself there. Start first raises it by YOffset,
 * so both endpoints share the raised height.
 */
using UnityEngine;

public class StaplerBoomerang : MonoBehaviour
{
    private Vector3 StartingPosition;
    private Vector3 MidPosition;
    private bool HasReachedMidPoint;

    [SerializeField]
    private float BoomerangXDistanceValue;
    [SerializeField]
    private float BoomerangSpeed;
    [SerializeField]
    private float YOffset;

    void Start()
    {
        
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + YOffset, gameObject.transform.position.z);
        // Captured after the YOffset lift, so the return trip ends at the raised point.
        StartingPosition = gameObject.transform.position;
        if (gameObject.GetComponent<Attack>().GoingRight)
            MidPosition = new Vector3(StartingPosition.x + BoomerangXDistanceValue, StartingPosition.y, StartingPosition.z);
        else
            MidPosition = new Vector3(StartingPosition.x - BoomerangXDistanceValue, StartingPosition.y, StartingPosition.z);

        HasReachedMidPoint = false;
    }

    void Update()
    {
        
        if (!HasReachedMidPoint)
        {
            // Exact equality works because MoveTowards lands exactly on the target once it is
            // within one step. The check runs before the move, so the turn is seen on the frame
            // after arrival.
            if (gameObject.transform.position.x == MidPosition.x)
            {
                HasReachedMidPoint = true;
            }
            MoveToDestination(MidPosition);
        }
        else
        {
            if (gameObject.transform.position.x == StartingPosition.x)
            {
                // Destroy takes effect at the end of the frame, so the MoveTowards call below
                // still runs.
                Destroy(gameObject);
            }
            MoveToDestination(StartingPosition);
        }
    }

    private void MoveToDestination(Vector3 CurrentDestination)
    {
        // BoomerangSpeed is in units per second.
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, CurrentDestination, BoomerangSpeed * Time.deltaTime);
    }
}
