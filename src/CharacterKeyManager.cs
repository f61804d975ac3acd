/*
 * Tracks whether the character holds a key: touching an object tagged Key shows Key and sets
 * IsContainKey, and UseKeyToOpen clears both.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class CharacterKeyManager : MonoBehaviour {
    [HideInInspector] public bool IsContainKey;
    public GameObject Key;

    public void EatKey()
    {
        Key.SetActive(true);
        IsContainKey = true;
    }
    public void UseKeyToOpen()
    {
        Key.SetActive(false);
        IsContainKey = false;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag.Equals("Key"))
        {
            EatKey();
            Destroy(c.gameObject);
        }
    }
}
