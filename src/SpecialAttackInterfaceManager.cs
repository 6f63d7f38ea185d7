/*
 * Holds one player's special-attack cooldown images, icon objects, ping sound and animator.
 * GetPlayerReference reads the Player from the parent PlayerUI and caches its PlayerId.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackInterfaceManager : MonoBehaviour
{
    private float myPercentageValue1;
    private float myPercentageValue2;
    private float myPercentageValue3;
    private float myPercentageValue4;

    internal int playerID;


    public Image cooldownImage1, cooldownImage2, cooldownImage3, cooldownImage4;
    public GameObject iconColor1, iconColor2, iconColor3, iconColor4;
    public AudioSource cooldownPing;

    public Animator cooldownsAnim;
    internal Player PlayerScript;

    void GetPlayerReference()
    {
        // Needs a PlayerUI on this object or a parent, with myPlayer already set.
        PlayerScript = GetComponentInParent<PlayerUI>().myPlayer;
        playerID = PlayerScript.PlayerId;
    }

    void Start()
    {
      
    }
}
