/*
 * When a Player-tagged collider enters, plays the bonus sound, calls EatStarkey on its
 * MainCharacter and destroys this pickup.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class StarKey : MonoBehaviour
{
    public AudioClip SoundBonusSfx;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.Player))
        {
            SoundManager2.Instance.PlaySound(SoundBonusSfx, transform.position);
            other.GetComponent<MainCharacter>().EatStarkey();
            Destroy(gameObject);
        }
    }
}
