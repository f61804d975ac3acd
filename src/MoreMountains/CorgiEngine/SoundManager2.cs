using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Plays one-shot sound effects, honouring the player's sound setting.
    /// </summary>
    public class SoundManager2 : PersistentSingleton<SoundManager2>
    {
        /// <summary>
        /// Plays the clip at location on a temporary object that lives as long as the clip.
        /// Returns null when sound is off or there is no clip.
        /// </summary>
        public virtual AudioSource PlaySound(AudioClip sfx, Vector3 location)
        {
            if (!GameData.IsSoundOn || sfx == null)
            {
                return null;
            }
            GameObject host = new GameObject("TempAudio");
            host.transform.position = location;
            AudioSource audioSource = host.AddComponent<AudioSource>();
            audioSource.clip = sfx;
            audioSource.Play();
            Destroy(host, sfx.length);
            return audioSource;
        }
    }
}
