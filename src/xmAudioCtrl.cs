using UnityEngine;

// Plays an object's sound effects by name, from its clips, on its AudioSource.
[RequireComponent(typeof(AudioSource))]
public class xmAudioCtrl : MonoBehaviour
{
    public AudioClip[] m_clips = new AudioClip[0];

    public void PlaySound(string clipName)
    {
        foreach (AudioClip clip in m_clips)
        {
            if (clip != null && clip.name == clipName)
                GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
