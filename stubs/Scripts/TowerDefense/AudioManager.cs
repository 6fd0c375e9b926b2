// Stand-in for the tower-defence kit's AudioManager: the scene's music volume (SetVolume) and one-shot
// sounds, which are printed, as nothing plays sound here.
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager audioManager;

    public float volume = 1f;

    void Awake()
    {
        audioManager = this;
    }

    public void SetVolume(float value)
    {
        volume = value;
        Debug.Log("AudioManager: volume " + value);
    }

    public static void PlaySound(AudioClip clip, bool loop)
    {
        Debug.Log("AudioManager: play " + (clip != null ? clip.name : "(no clip)") + (loop ? " looped" : string.Empty)
                  + " at volume " + (audioManager != null ? audioManager.volume : 1f));
    }
}
