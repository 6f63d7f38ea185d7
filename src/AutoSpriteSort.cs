using UnityEngine;

/// <summary>
/// Sorts the sprite renderer every frame based on the formula (y = z * -100) which is also known as
/// the Isometric range or (range unit)
/// </summary>
public class AutoSpriteSort : MonoBehaviour
{
 

    public SpriteRenderer Sprite;
    const int IsometricRangePerYUnit = 100;

    // Start is called before the first frame update
    void Start()
    {
    }

    void Update()
    {
        // Objects deeper in z draw behind nearer ones. z = 2.5 gives -250 and z = -1 gives 100.
        // The int cast truncates toward zero, so depth differences below 0.01 units can share an
        // order.
        Sprite.sortingOrder = (int)(-transform.position.z * IsometricRangePerYUnit);
    }
}
