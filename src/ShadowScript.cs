using UnityEngine;


public class ShadowScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Forces shadow casting and receiving on this object's renderer at start, whatever the
        // material or editor settings.
        GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On; 
        GetComponent<Renderer>().receiveShadows = true;
    }
}
