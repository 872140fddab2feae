/*
 * Plays the in-level background tracks in random order and holds the sound effect sources. Each
 * chosen track schedules the next switch after its entry in bgTime, and the fade and stop methods
 * act on the shared BGM reference.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour 
{

    public static AudioManager m_Instance;

    public AudioSource gem;
    public AudioSource beDtected;
    public AudioSource hitEnemy;
    public AudioSource invisible;
    public AudioSource star;
    public AudioSource hulk;
    public AudioSource alarm;
    public AudioSource death;
    public AudioSource trap;
    public AudioSource cage;
    public AudioSource beHit;
    public AudioSource win;
    public AudioSource lose;
    public AudioSource step;
    public AudioSource missionFailed;

    private AudioSource BGM;
    public AudioSource[] bgMusic = new AudioSource[7];
    public float[] bgTime = new float[7];

    public int bgMusicIndex;
    private int tempIndex;
    private float gap = 0.15f;

    void Start()
    {
       m_Instance=this;
        // 7 lies outside the track slots 0..6, so the first random draw never counts as a repeat.
        bgMusicIndex = 7;
    }

    //------------------ 随机播放关卡内背景音乐 ---------------
    public void SwitchBGMusic()
    {
        int index = Random.Range(0, 7);

        // A draw equal to the current track calls the method again to redraw, so two consecutive
        // tracks always differ.
        if (index == bgMusicIndex)
        {
            SwitchBGMusic();
        }
        else
        {
            PlayBGMusic(index);
            if (!MazeController.m_Instance.isGameEnded)
            {
                // The next switch fires after bgTime[index] seconds; once the maze game has ended,
                // no further switch is scheduled.
                Invoke("SwitchBGMusic", bgTime[index]);
            }
        }
    }

    private void PlayBGMusic(int index)
    {
        bgMusic[index].Play();
        BGM = bgMusic[index];
        bgMusicIndex = index;
    }

    /// <summary>
    /// Lowers the current BGM volume from 1.0 to 0.0 in ten steps of 0.1, one step every gap
    /// seconds, which is 1.5 seconds in all with gap at 0.15.
    /// </summary>
    private IEnumerator VolumeDown()
    {
        BGM.volume = 1.0f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.9f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.8f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.7f;

        yield return new WaitForSeconds(gap);
        BGM.volume = 0.6f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.5f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.4f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.3f;

        yield return new WaitForSeconds(gap);
        BGM.volume = 0.2f;
        yield return new WaitForSeconds(gap);
        BGM.volume = 0.1f;

        yield return new WaitForSeconds(gap);
        BGM.volume = 0.0f;
    }

    public void StopBGMusic()
    {
        // Levels below 11 stop the scene object named BgMusic_1 and later levels stop BgMusic_2;
        // BGM is repointed at that object before stopping.
        if (MazeController.m_Instance.level < 11)
        {
            BGM = GameObject.Find("BgMusic_1").GetComponent<AudioSource>();
        }
        else
        {
            BGM = GameObject.Find("BgMusic_2").GetComponent<AudioSource>();
        }

       
        BGM.Stop();      
    }
}
