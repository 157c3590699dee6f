/*
 * Plays effects and background music through two AudioSources and keeps them, and the menu toggle
 * buttons, in step with the saved Sound and Music flags, where 0 means on and 1 means off. Start
 * applies both flags. Each OnOf method flips its flag, the source's enabled state and its pair of
 * buttons together.
 */
using UnityEngine;

public class SoundManagement : MonoBehaviour
{
    public AudioSource audioSourceMusic, audiosSourcSounds;

    public AudioClip[] sounds;

    [Header("For Menus only")]
    public GameObject btnSoundoff;
    public GameObject btnSoundon;
    public GameObject btnMusicOn;
    public GameObject btnMusicOf;
    
    // Use this for initialization
    void Start()
    {
 
        // Index 6 is played before the sound flag is applied, so sounds needs at least seven
        // clips.
        PlaySound(6);

        if (Preferences.Instance.Sound == 0)
        {
            // Only one button of each pair is null-checked; scenes without the menu buttons leave
            // them empty and skip the swap.
            if (btnSoundoff)
            {
                btnSoundoff.SetActive(false);
                btnSoundon.SetActive(true);
            }
            audiosSourcSounds.enabled = true;
        }
        else
        {
            if (btnSoundoff)
            {
                btnSoundoff.SetActive(true);
                btnSoundon.SetActive(false);
            }
            audiosSourcSounds.enabled = false;
        }

        if (Preferences.Instance.Music == 0)
        {
            if (btnMusicOf)
            {
                btnMusicOf.SetActive(false);
                btnMusicOn.SetActive(true);
            }
            audioSourceMusic.enabled = true;
        }
        else
        {
            if (btnMusicOf)
            {
                btnMusicOf.SetActive(true);
                btnMusicOn.SetActive(false);
            }
            audioSourceMusic.enabled = false;
        }
    }

    /// <summary>
    /// soundNo must be a valid index into sounds; PlayOneShot lets clips overlap on the single
    /// effects source.
    /// </summary>
    public void PlaySound( int soundNo)
    {
        audiosSourcSounds.PlayOneShot(sounds[soundNo]);
    }

    /// <summary>
    /// Unlike Start, these toggles use the buttons without a null check, so all four buttons must
    /// be assigned.
    /// </summary>
    public void OnOfMusic()
    {
        if (Preferences.Instance.Music == 1)
        {
            audioSourceMusic.enabled = true;
            Preferences.Instance.Music = 0;
            btnMusicOf.SetActive(false);
            btnMusicOn.SetActive(true);
        }
        else
        {
            audioSourceMusic.enabled = false;
            Preferences.Instance.Music = 1;
            btnMusicOf.SetActive(true);
            btnMusicOn.SetActive(false);
        }
    }

    public void OnOfSound()
    {
        if (Preferences.Instance.Sound == 1)
        {
            audiosSourcSounds.enabled = true;
            Preferences.Instance.Sound = 0;
            btnSoundoff.SetActive(false);
            btnSoundon.SetActive(true);
        }
        else
        {
            audiosSourcSounds.enabled = false;
            Preferences.Instance.Sound = 1;
            btnSoundoff.SetActive(true);
            btnSoundon.SetActive(false);
        }
    }
}
