using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Follows the average player position. X stays strictly between negativeLimitX and positiveLimitX,
/// and X follow stops at a CameraTrigger during an encounter until the encounter ends.
/// </summary>
public class MainCamera : MonoBehaviour
{
    public float smoothTime = 0.1F;
    public bool cameraFollowX = true;
    public bool cameraFollowY = true;
    /// <summary>
    /// This holds SmoothDamp's running velocity per axis. The inspector value is only the starting
    /// velocity.
    /// </summary>
    public Vector2 camVelocity = new Vector2(2.0f, 0.0f);
    public float offset;
    public float negativeLimitX;
    public float positiveLimitX;

    private float newDestinationX;
    private float newDestinationY;

    private Collider RightWallCollider;
    private Collider LeftWallCollider;

    private Managers.SpawnManager spawnManager;
    private Managers.PlayerManager playerManager;
    // Start is called before the first frame update
    void Start()
    {
        // Start needs child objects named RightCamWall and LeftCamWall, each with a Collider.
        RightWallCollider = transform.Find("RightCamWall").GetComponent<Collider>();
        LeftWallCollider = transform.Find("LeftCamWall").GetComponent<Collider>();
        RightWallCollider.enabled = true;
        LeftWallCollider.enabled = true;
        spawnManager = FindObjectOfType<Managers.SpawnManager>();
        playerManager = FindObjectOfType<Managers.PlayerManager>();
    }

    void Update()
    {
        // X follow resumes on any frame outside an encounter, including right after StopCamera.
        if(!spawnManager.InEncounter)
        {
            RestartCamera();
        }
    }

    void FixedUpdate()
    {
        // Average() throws on an empty list, so following runs only when players exist.
        if (Managers.PlayerManager.PlayersInScene.Count > 0)
        {
            if (cameraFollowX)
            {
                //Get the two players, measure the total dist between them and take the average of both positions
                var destX = Managers.PlayerManager.PlayersInScene.Average(s => s.transform.position.x);

                // With players at x 2 and 8 and offset 1, the target is 6.
                newDestinationX = Mathf.SmoothDamp(transform.position.x, destX + offset, 
                    ref camVelocity.x, smoothTime); //velocity is current movement speed

                //make sure the x position is within our bounds
                if (newDestinationX > negativeLimitX && newDestinationX < positiveLimitX)
                {
                    //Make sure we are not in an encounter and the camera is trying to obviously return to start
                    if (!spawnManager.InEncounter || !(newDestinationX < transform.position.x))
                    {
                        var pos = transform.position;
                        pos.x = newDestinationX;
                        transform.SetPositionAndRotation(pos, transform.rotation);
                    }
                }
            }

            if (cameraFollowY)
            {
                var pos = transform.position;
                var destY = Managers.PlayerManager.PlayersInScene.Average(s => s.transform.position.y);

                // Y always follows, even while X is locked.
                newDestinationY = Mathf.SmoothDamp(transform.position.y, destY,
                   ref camVelocity.y, smoothTime); //velocity is current movement speed

                pos.y = newDestinationY;
                transform.SetPositionAndRotation(pos, transform.rotation);
            }

            //Account for residual left over movement when in lerp
            camVelocity.x = (camVelocity.x > 0.1f || camVelocity.x < -0.1f) ? camVelocity.x : 0;
        }
    }

    //Disable the camera follow path, this will stop the camera from panning anymore
    public void StopCamera()
    {
        cameraFollowX = false;
    }

    //Enable the camera follow path, camera will restart panning
    public void RestartCamera()
    {
        cameraFollowX = true;
    }

    public void SetNegXLimit(float value)
    {
        negativeLimitX = value;
    }

    /// <summary>
    /// Each step lerps from the current x, so the motion eases rather than moving linearly. y and z
    /// keep their values from when the coroutine began, and the loop ends without snapping exactly
    /// to the target.
    /// </summary>
    public IEnumerator SmoothMoveCameraTo(float targetPosition, float time)
    {
        var curTime = 0f;
        var pos = transform.position;
        while(curTime < time)
        {
            var newPosition = Mathf.Lerp(transform.position.x, targetPosition, curTime / time);
            pos.x = newPosition;
            transform.SetPositionAndRotation(pos, transform.rotation);
            curTime += Time.fixedDeltaTime;
            yield return null;
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        // Locks only while an encounter is active. The trigger's parent name becomes
        // CurrentEncounter.
        if(spawnManager.InEncounter && collision.transform.tag == "CameraTrigger")
        {
            //Flag the spawnmanager as in encounter
            spawnManager.CurrentEncounter = collision.transform.parent.name;
            spawnManager.InEncounter = true;
            StopCamera();
            // This destroys the trigger's Collider component, so the same trigger cannot lock the
            // camera again.
            Destroy(collision);
        }
    }
}
