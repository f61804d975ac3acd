/*
 * Writes one of three fixed messages into a shared text label, and Close hides the popup's whole
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupNotification : MonoBehaviour
{
	public Text mess;

	public void CheckConnect()
	{
		this.mess.text = "Please Check Your Connection.";
	}

	public void CheckVideo()
	{
		this.mess.text = "Not Video To Show";
	}

	public void CheckCoin()
	{
		this.mess.text = "Not Enough Coin";
	}

	public void Close()
	{
		// The label keeps its last message until another Check method overwrites it.
		gameObject.SetActive(false);
	}
}
