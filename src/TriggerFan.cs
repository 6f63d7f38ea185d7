using UnityEngine;

public class TriggerFan : MonoBehaviour
{
    [SerializeField]
    private Fan theFan;

    // Use this for initialization
    void Start ()
    {
        // The fan starts as soon as this object starts; theFan must be assigned.
        theFan.ActivateFan();
    }
    

}
