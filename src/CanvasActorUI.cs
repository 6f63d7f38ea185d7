using UnityEngine;

public class CanvasActorUI : MonoBehaviour {

    private Transform target = null;

    // Use this for initialization
    void Start () {
        // Detaches from the parent and copies only its position each frame, so the UI neither
        // rotates nor scales with the actor.
        target = transform.parent;
        transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
        if (target != null && (target.position != transform.position ) )
        {
            transform.position = target.position;
        }
    }
}
