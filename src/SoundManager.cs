/*
 * Keeps a single music and effects player through a static instance, and Awake destroys any later
 * copy. Music moves through clips on Invoke timers set from each clip's length.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager sndManager;
    public AudioSource backgroundMusicSource, effectSource;
    public AudioClip[] clips, heartbeats;
    public int currentClip = 0;

    private void Awake()
    {
        if (sndManager == null)
        {
            sndManager = this;
        } else if(sndManager != this)
        {
            Destroy(gameObject);
        }

    }
    void Start()
    {
        backgroundMusicSource = GetComponent<AudioSource>();
        Invoke("PlayNext", clips[0].length);
        
    }

    void Update()
    {
        
    }

    private void PlayNext()
    {
        currentClip++;
        bool loop = true;
        // With three clips, PlayNext after clip 0 moves to clip 1 and loops it, so no further
        // PlayNext is scheduled. Only wrapping past the last clip plays clip 0 once and schedules
        // again.
        if(currentClip > clips.Length-1)
        {
            currentClip = 0;
            loop = false;
        }

        changeClip(clips[currentClip], loop);
    }


    public void changeClip(AudioClip clip, bool loop)
    {
        backgroundMusicSource.Stop();
        backgroundMusicSource.clip = clip;
        backgroundMusicSource.Play();
        backgroundMusicSource.loop = loop;

        if(!loop)
        {
            Invoke("PlayNext", clip.length);
        }
    }

    public void changeHeartBeat(int speed)
    {
        effectSource.Stop();
        // speed is used directly as an index into heartbeats, so it must be within its bounds.
        effectSource.clip = heartbeats[speed];
        effectSource.Play();
        effectSource.loop = true;
    }
    public void playLast()
    {
        backgroundMusicSource.Stop();
        backgroundMusicSource.clip = clips[clips.Length-1];
        backgroundMusicSource.Play();        
    }
}
