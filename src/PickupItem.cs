/*
 * Recovery pickup. When a collider on the Player layer enters its trigger, it plays the item-get
 * animation and restores that player's health and stamina; the entering object must carry a Player
 * component. deleteThisItem and playItemSound are public members that remove the object and play
 * its sound.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    public Animator itemAnim;
    public AudioSource itemAudio;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            claimItem();
            Player player = col.GetComponent<Player>();
            player.RecoverHealth();
            player.RecoverStamina();
        }
    }

    public void deleteThisItem() {
        Destroy(this.gameObject);
    }

    public void playItemSound() {
        itemAudio.Play();
    }

    public void claimItem() {
        itemAnim.Play("item_get_recovery", -1, 0f);
    }
}
