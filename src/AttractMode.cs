/*
 * Plays one of three video clips, chosen at random, through the given audio source. It returns to
 * level 0 when the clip ends or when either of the first two Rewired players presses any button.
 * Start registers the end-of-clip handler and starts playback, and Update checks input every
 * frame.
 */
using UnityEngine;
using UnityEngine.Video;
using Rewired;

public class AttractMode : MonoBehaviour {

    public VideoClip clipOne;
    public VideoClip clipTwo;
    public VideoClip clipThree;
    public VideoPlayer myVideoPlayer;
    public AudioSource myAudioSource;
    private int clipToPlay;

    void Start () {
        myVideoPlayer.loopPointReached += returnToMenu;
        // The integer Random.Range excludes its upper bound, so this gives 1, 2 or 3, one value
        // per clip.
        clipToPlay = Random.Range(1, 4);
        switch(clipToPlay) {
            case 1: myVideoPlayer.clip = clipOne;
                PlayMyClip();
                break;
            case 2: myVideoPlayer.clip = clipTwo;
                PlayMyClip();
                break;
            case 3: myVideoPlayer.clip = clipThree; 
                PlayMyClip();
                break;
        }
        
    }

    void Update() {
        if (InputDetected()) {
            FindObjectOfType<Managers.LevelManager>().GoToLevel(0);   
            }
    }

    private void PlayMyClip() {
        // Audio routing is set before Play so that audio track 0 of the clip plays through
        // myAudioSource.
        myVideoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        myVideoPlayer.SetTargetAudioSource(0, myAudioSource);
        myVideoPlayer.Play();
    }

    void returnToMenu (VideoPlayer vp) {
                Debug.Log("END OF DEMO");
                FindObjectOfType<Managers.LevelManager>().GoToLevel(0);
            }

    private bool InputDetected() {
        return ReInput.players.GetPlayer(0).GetAnyButton() || ReInput.players.GetPlayer(1).GetAnyButton();
    }

}
