/*
 * Shows a player's remaining lives as text and refreshes it every frame once myPlayer is set.
 * Initialize must only be called after myPlayer is assigned, because checkLives reads
 * myPlayer.LifeCounter directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    public Image playerHealthbar;
    public Text visualLifeCounter;

    private int currentLives = 0;
    internal Player myPlayer = null;

    public GameObject enemyHud;

    private float currentHealth = 0.0f;
    private float maxCurrentHealth = 0.0f;
    private float healthPercentageValue = 0.0f;

    public Image enemyHealthBar;
    private float enemyPercentValue = 0.0f;
    public float currentEnemyHealth = 0.0f;
    public float currentEnemyMaxHealth = 0.0f;
    public string enemyNameReceiver = "";
    public Text currentEnemyName;

    public Image playerStaminabar;
    private float currentStamina = 0.0f;
    private float maxCurrentStamina = 0.0f;
    private float staminaPercentageValue = 0.0f;

    internal void Initialize() {
        checkLives();

    }

    // Follows the player's lives after each death; a slot nobody took has no player.
    void Update() {
        if (myPlayer != null)
            checkLives();
    }

    public void checkLives() {
        currentLives = myPlayer.LifeCounter; 

        // Negative counts are clamped so the display never shows a minus sign.
        if (currentLives < 0)
            currentLives = 0;

        // The "00" format pads to at least two digits: 3 gives "x03", 12 gives "x12", and 100
        // gives "x100".
        visualLifeCounter.text = ("x" + currentLives.ToString("00"));
    }
}
