/*
 * Keeps one music player that persists across scenes: the first instance survives scene loads and
 * later copies destroy themselves. Background tracks load lazily from Resources and start only
 * while GameData.IsMusicOn. Click sounds play on throwaway objects while GameData.IsSoundOn.
 */
using MoreMountains.Tools;
using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// Sound Manager
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it is taken once from the first manager's first AudioSource and kept even when
    /// later copies are destroyed.
    /// </summary>
    public static AudioSource musicsourceInstance;
    public AudioClip MusicBGHome;
    public AudioClip MusicBGBoss;
    public AudioClip SoundClick;
    public AudioClip[] MusicBG;

    public static SoundManager instance;

    void Awake()
    {
        if (musicsourceInstance == null)
        {
            musicsourceInstance = GetComponents<AudioSource>()[0];
        }

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public AudioSource GetSourceMusic()
    {
        return musicsourceInstance;
    }
    public void PlayMusicBG()
    {
        if (GameData.IsMusicOn)
        {
            musicsourceInstance.Play();
        }
    }
    /// <summary>
    /// The index is one-based: 2 plays MusicBG[1], loaded from Sound/BGMap2 if that slot is empty.
    /// An index of 0 would be out of range.
    /// </summary>
    public void PlayMusicBG(int index)
    {
        if (GameData.IsMusicOn)
        {
            if (MusicBG[index - 1] == null)
            {
                MusicBG[index - 1] = Resources.Load<AudioClip>("Sound/BGMap" + index);
            }

            // A matching track that is already playing is left alone, so calling this again on a
            // new scene does not restart it.
            if (musicsourceInstance.isPlaying && musicsourceInstance.clip == MusicBG[index - 1]) { return; }
            musicsourceInstance.clip = MusicBG[index - 1];
            musicsourceInstance.loop = true;
            musicsourceInstance.Play();
        }
    }

    public void PlayMusicBGHome()
    {
        if (GameData.IsMusicOn)
        {
            if (MusicBGHome == null)
            {
                MusicBGHome = Resources.Load<AudioClip>("Sound/BGHome");
            }

            if (musicsourceInstance.isPlaying && musicsourceInstance.clip == MusicBGHome) { return; }
            musicsourceInstance.clip = MusicBGHome;
            musicsourceInstance.loop = true;
            musicsourceInstance.Play();
        }
    }

    public void PlayMusicBGBoss()
    {
        if (GameData.IsMusicOn)
        {
            if (MusicBGBoss == null)
            {
                MusicBGBoss = Resources.Load<AudioClip>("Sound/BGBoss");
            }

            if (musicsourceInstance.isPlaying && musicsourceInstance.clip == MusicBGBoss) { return; }
            musicsourceInstance.clip = MusicBGBoss;
            musicsourceInstance.loop = true;
            musicsourceInstance.Play();
        }
    }

    public void StopMusicBG()
    {
        // Pauses instead of stopping, so PlayMusicBG() without an index resumes from the same
        // position.
        musicsourceInstance.Pause();
    }

    public void PlaySoundButtonClick(Vector3 Location)
    {
        if (GameData.IsSoundOn)
        {
            // Each click gets its own object at Location, destroyed after the clip's length, so
            // overlapping clicks do not cut each other off.
            GameObject gameObjectAudio = new GameObject("TempAudio");
            gameObjectAudio.transform.position = Location;
            AudioSource audioSource = (AudioSource)gameObjectAudio.AddComponent(typeof(AudioSource));
            audioSource.clip = SoundClick;
            audioSource.volume = 1.0f;
            audioSource.Play();
            Destroy(gameObjectAudio, SoundClick.length);
        }
    }
}
