using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class AudioManager : MonoBehaviour
{

    //Audio variable
    public AudioSource ButtonClickAudio;
    public AudioSource MenuAudio;
    public AudioSource UnlockAudio;
    public AudioSource InsufficientCreditsAudio;

    /// <summary>
    /// Static, so it outlives scene loads; the first AudioManager to wake keeps it true for the
    /// rest of the run.
    /// </summary>
    private static bool spawned = false;

    void Awake()
    {


        //if there is no other instances of this class spawned then spawn the object
        if (!spawned)
        {
            spawned = true; //setting this to true so as the instance is spawned we dont spawn others
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // Later copies, such as one in a reloaded scene, are removed at once so two players
            // never overlap.
            DestroyImmediate(this.gameObject); //destroy this object since an instance already exists
        }
        // ensures only one instance of the Audio Manager exists across the game

    }

    void Start()
    {

    }
    

/// <summary>
/// Polled every frame, so scene changes and option toggles take effect within a frame.
/// </summary>
void Update(){


        //if sound is on and if the menu theme is not playing, then play the theme
        if (PlayerPrefs.GetInt("BackgroundAudio") == 1)
        {
            //only if the current scene is not the game then play the menu script
            if (SceneManager.GetActiveScene().name == "Game" && MenuAudio.isPlaying)
            {
                MenuAudio.Stop();
            }
            else if (SceneManager.GetActiveScene().name != "Game" && !MenuAudio.isPlaying)
            {
                MenuAudio.Play();
            }

        }

        // A missing key reads as 0, so music stays off until the setting is saved as 1.
        if (PlayerPrefs.GetInt("BackgroundAudio") == 0 && MenuAudio.isPlaying)
        {
            MenuAudio.Pause();

        }


    }
    //this is used to play the menu music only when needed as well as turning it on and off when the options are selected


    //If the Sound FX of the game is turned on then play the button click audio
    public void ButtonClickSound()
    {
        // Only the exact value 1 plays; a missing key reads as 0 and stays silent.
        if (PlayerPrefs.GetInt("SoundFX") == 1)
        {
            ButtonClickAudio.Play();
        }
    }

    //If the Sound FX of the game is turned on then play the unlock sound in case a new bullet is unlocked
    public void TurretUnlockSound()
    {
        if (PlayerPrefs.GetInt("SoundFX") == 1)
        {
            UnlockAudio.Play();
        }
    }

    //If the Sound FX of the game is turned on then play the InsufficientCredits sound in case some bullets are not unlocked
    public void InsufficientCreditsSound()
    {
        if (PlayerPrefs.GetInt("SoundFX") == 1)
        {
            InsufficientCreditsAudio.Play();
        }
    }


}
