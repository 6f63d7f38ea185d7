/*
 * Static factory that loads the DamageHolder prefab from Resources and spawns it as a child of the
 * given transform. It then sets the text and colour, and uses a 100-point font when OneHitKO is
 * true.
 */
using UnityEngine;

public class DamageDisplayController : MonoBehaviour
{
    private static DamageDisplay DamageDisplayPrefab;
    private static Camera MainCamera;

    void Start()
    {

    }

    public static void Initialize()
    {
    }

    public static void CreateDamageText(string text, Transform location, Color damageColor, bool OneHitKO = false)
    {
        // The prefab is loaded again on every call.
        DamageDisplayPrefab = Resources.Load<DamageDisplay>("Prefabs/DamageHolder");
  

        // With false, the prefab's own position is kept relative to the parent, so the text
        // appears at the same offset on every actor.
        DamageDisplay instance = Instantiate(DamageDisplayPrefab, location, false);

        if (OneHitKO == true)
        {
            instance.GetComponent<TextMesh>().fontSize = 100;
        }

        instance.SetText(text);

        instance.UpdateColor(damageColor);
        

         // Resets the world rotation so the text stays unrotated whichever way the parent is
         // turned.
         instance.transform.eulerAngles = Vector3.zero;

    }
}
