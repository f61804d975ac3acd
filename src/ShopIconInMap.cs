/*
 * Opens the in-level shop when the icon is clicked, but only while the player is inside its
 * trigger; isPlayerOnShop tracks entry and exit.
 */
using UnityEngine;

public class ShopIconInMap : MonoBehaviour {
    private bool isPlayerOnShop;
    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// OnMouseDown needs a collider on this object; clicks while the player is outside are ignored.
    /// </summary>
    private void OnMouseDown()
    {
        if (isPlayerOnShop)
        {
            MoreMountains.CorgiEngine.GameManager.Instance.OnShowShopInMap();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == Tags.Player)
        {
            isPlayerOnShop = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == Tags.Player)
        {
            isPlayerOnShop = false;
        }
    }
}
