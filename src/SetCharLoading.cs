/*
 * Shows only the avatar of the saved current character, hiding the first three avatars before
 * enabling that one.
 */
using UnityEngine;

public class SetCharLoading : MonoBehaviour {

		public GameObject[] _avatar;

		// Use this for initialization
		void Start () {
				int indexCharacterCurrent = PlayerPrefs.GetInt ("IndexCharacterCurrent");
				for (int i = 0; i <= 2; i++) {
						_avatar [i].SetActive (false);
				}
				_avatar [indexCharacterCurrent].SetActive (true);
		}
		
}
