/*
 * Floating text for a damage or heal number. Its setters fill the TextMesh, and Start schedules
 * its destruction after the length of the clip playing on animator layer 0.
 */
using UnityEngine;

public class DamageDisplay : MonoBehaviour
{
    public Animator animator;
    TextMesh damageText;

    // Start is called before the first frame update
    void Start()
    {
        // Assumes at least one clip is playing on layer 0 when Start runs.
        AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length);
    }

    public void SetText(string damageDisplay)
    {
        // The TextMesh is fetched in each setter because they are called right after Instantiate,
        // before Start runs.
        damageText = gameObject.GetComponent<TextMesh>();
        damageText.text = damageDisplay;
    }

    public void UpdateColor(Color paintColor)
    {
        damageText = gameObject.GetComponent<TextMesh>();
        damageText.color = paintColor;
    }
}
