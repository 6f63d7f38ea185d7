/*
 * Shows game over once every tagged Player has a LifeCounter below zero: it reveals the HUD, flags
 * the pause script, fades the main camera music and plays a clip. Players are gathered only in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public class GameOverManager : MonoBehaviour
{
    private List<Player> PlayersList;
    public GameObject gameOverHUD;
    public GameObject pauseHolder;

    public float fadeTime = 4.0f;
    private AudioSource MainCameraAudioSource;
    public AudioSource MyAudioSource;
	public AudioClip GameOverAudioClip;
	private bool PlayedGameOverSound;

    // Start is called before the first frame update
    void Start()
    {
        PlayersList = new List<Player>();
        var players = GameObject.FindGameObjectsWithTag("Player");
		
		foreach (var item in players)
        {
            PlayersList.Add(item.GetComponent<Player>());
        }

        MainCameraAudioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
		if(!PlayedGameOverSound)
		{
			// On an empty list All returns true, so if no Player was found the sequence fires on
			// the first frame.
			if (PlayersList.All(x => x.LifeCounter < 0))
			{
				PlayedGameOverSound = true;
				gameOverHUD.SetActive(true);
				pauseHolder.GetComponent<GamePauseScript>().inGameOver = true;
				FadeSound();
				MyAudioSource.PlayOneShot(GameOverAudioClip, 1.0f);
			}
		}
	}

	public void FadeSound()
    {        
        // Cutting pitch at once avoids dividing by a zero fadeTime in FadeMusic.
        if (fadeTime <= 0)
        {
            MainCameraAudioSource.pitch = 0;
            return;
        }

        StartCoroutine(FadeMusic());
    }

    IEnumerator FadeMusic()
    {
        float t = fadeTime;

        while (t > 0)
        {
            yield return null;
            t -= Time.deltaTime;
            // Pitch falls linearly to 0; with fadeTime 4, after 1 second it is 0.75.
            MainCameraAudioSource.pitch = Mathf.Clamp01(t / fadeTime);
        }
        yield break;
    }
}
