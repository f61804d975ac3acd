/*
 * Shows the selected character's icon on a button every frame and opens the selection panel on
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectPlayer : MonoBehaviour {
    public Image _renderButton;
    public Sprite[] _imgIcon;

    public GameObject _PanelSelect;

	// Update is called once per frame
	void Update () {
        int characterIndex = PlayerPrefs.GetInt("IndexCharacterCurrent");
        // The PlayerPrefs index must lie within _imgIcon.
        _renderButton.sprite = _imgIcon[characterIndex];
	}
    public void Show()
    {
        _PanelSelect.SetActive(true);
    }
}
