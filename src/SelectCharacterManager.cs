/*
 * Drives a character selection screen whose state lives in PlayerPrefs and GameData. Start marks
 * character 0 as unlocked, reads the saved current index, and has each CharacterElement cache its
 * upgrade tables and refresh its look. ViewChar and UnlockCharacter move the focus or spend coins,
 * and SelectCharToPlay saves the chosen character. The focused index in _IndexCharacterCurrent
 * decides which element the upgrade buttons act on. Each upgrade item has five levels, stored
 * through GameData and shown as a fill bar in steps of 0.2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class SelectCharacterManager : MonoBehaviour {

		public SelectCharacterManager.CharacterElement[] _CharacterElements;
		public GameObject _ToaskMoney;
		public AudioClip UpgradeSfx;
		public AudioClip TouchSfx;

		private int _IndexCharacterCurrent;


		#region Init
		void Start ()
		{
				// Written before any element reads its state, so character 0 always counts as
				// bought.
				PlayerPrefs.SetInt ("UnlockCharacter0", 1);
				// A missing key returns 0, so a fresh save focuses character 0.
				_IndexCharacterCurrent = PlayerPrefs.GetInt ("IndexCharacterCurrent");

				foreach (CharacterElement charElement in _CharacterElements) {
						charElement.Init ();
						charElement.CheckState ();
				}					
		}
		#endregion

		#region Props
		#endregion

		#region Execute
		public void ViewChar (int _index)
		{
				// The purchase flag alone decides whether the character can be viewed, and the
				// star check only picks which popup a locked one shows.
				bool hasEnoughStars = _CharacterElements [_index].IsPassCondition1 ();
				bool isBought = _CharacterElements [_index].IsPassCondition2 ();

				if (isBought) {
						// Every element is hidden first so only the chosen one shows its upgrade
						// group and avatar.
						foreach (CharacterElement charElement in _CharacterElements) {								
								charElement.CloseProperties ();
						}

						_CharacterElements [_index].ViewProperties ();

						// This only moves the in-memory focus, and the saved choice changes only
						// in SelectCharToPlay.
						_IndexCharacterCurrent = _index;
				} else if (hasEnoughStars && !isBought) {
						// Index 1 opens the buy-with-coins popup and index 0 the not-enough-stars
						// popup.
						_CharacterElements [_index].ShowPopup (1);
				} else if (!hasEnoughStars) {
						_CharacterElements [_index].ShowPopup (0);
				}
		}

		public void ClosePopupLock(int indexCharacter){
				_CharacterElements [indexCharacter].ClosePopup (0);
		}

		public void ClosePopupUnLock(int indexCharacter){
				_CharacterElements [indexCharacter].ClosePopup (1);
		}

		// Check nếu đủ coin trừ đi giá tiền để mở
		// khóa nếu ko đủ hiển thị dòng text thông báo ko đủ gold
		public void UnlockCharacter(int _indexCharacter){
				int coin = GameData.GetCoin();
				int totalCoin = _CharacterElements [_indexCharacter]._TotalCoinUnlockRequire;

				// With 500 coins and a price of 300, 200 is saved and the character unlocks; with
				// 200 coins nothing is spent and the toast shows.
				if(coin >= totalCoin){
						GameData.SaveCoin(coin - totalCoin);

						foreach (CharacterElement charElement in _CharacterElements) {								
								charElement.CloseProperties ();
						}

						_CharacterElements [_indexCharacter].Unlock ();
						ClosePopupUnLock (_indexCharacter);

						_IndexCharacterCurrent = _indexCharacter;
				}else {
						StartCoroutine (ShowToaskMoney());
				}
		}

		// toask
		public IEnumerator ShowToaskMoney(){
				// The toast stays visible for one second of scaled time.
				_ToaskMoney.SetActive (true);
				yield return new WaitForSeconds (1f);
				_ToaskMoney.SetActive (false);
		}

		//upgrade
		public void OnButtonUpgradeClickEvent(int _IdItem){
				
				// Acts on the focused element, which can differ from the saved one; a failed
				// upgrade plays the touch sound and shows the toast.
				if (_CharacterElements [_IndexCharacterCurrent].UpgradeItem (_IdItem)) {
						PersistentSingleton<SoundManager2>.Instance.PlaySound(UpgradeSfx, transform.position);
				} else{
						PersistentSingleton<SoundManager2>.Instance.PlaySound(TouchSfx,transform.position);
						StartCoroutine (ShowToaskMoney());
				}
		}

		//update state
		public void SelectCharToPlay(){

				// The saved choice changes only for an unlocked character, and then every element
				// refreshes its in-use marker.
				if (_CharacterElements [_IndexCharacterCurrent].SelectCharToPlay ()) {
						foreach (CharacterElement ce in _CharacterElements) {
								ce.UpdateStateUsing ();
						}
				}
		}

		#endregion

		#region CalBack
		#endregion


		#region Classes
		/// <summary>
		/// Inspector-set UI and data for one character; _Index keys its PlayerPrefs unlock flag and
		/// its GameData upgrade tables.
		/// </summary>
		[System.Serializable]
		public class CharacterElement {
				public int _Index;

				public GameObject _BtLock;
				public GameObject _Avatar;
				public GameObject _GroupUpgrade;
				public GameObject _PopupLock;
				public GameObject _PopupUnlock;

				public int _TotalStarUnlockRequire;
				public int _TotalCoinUnlockRequire;

				public Image _ImageButtonSelect;
				public Sprite[] _ImageStateButtonChar;
				private Text[] _TxtPricesUpgrade;

				//upgrade
				public Image[] _ItemsBarProcess;
				public Button[] _ButtonUpgrade;
				//check state chars using;
				public Image _RenderStateUsing;
				public Sprite[] _ImageStateUsing;

				//nvr get set
				int [,] UpgradeValue;
				/// <summary>
				/// Indexed as [item, level]: LoadUpgradeInfo reads items 0 to 7 at levels 0 to 4.
				/// </summary>
				int [,] UpgradePrice;

				public void Init(){
						// Each price label is the first child of its upgrade button, and Init must
						// run before LoadUpgradeInfo or UpgradeItem uses these labels or tables.
						_TxtPricesUpgrade = new Text[_ButtonUpgrade.Length];

						for(int i=0;i<_ButtonUpgrade.Length;i++){
								_TxtPricesUpgrade[i] = _ButtonUpgrade[i].transform.GetChild(0).GetComponent<Text> ();
						}

						UpgradeValue = GameData.GetNVUpgradeValue (_Index);
						UpgradePrice = GameData.GetNVUpgradePrice (_Index);

						LoadUpgradeInfo ();
				}

				public void LoadUpgradeInfo(){
						// Items 0 to 7 are always loaded, so the bar, button and price arrays need
						// at least eight entries.
						for (int i = 0; i <= 7; i++) {								
								//load index upgrade item by key
								int indexUpgradeItem = GameData.GetIndexUpgradeItem (_Index, i);

								//fill info upgrade item
								_ItemsBarProcess [i].fillAmount = 0.2f * indexUpgradeItem;

								//fill info button upgreate
								if (indexUpgradeItem == 5) {
										// Level 5 is the cap: the bar is full (0.2 x 5 = 1) and no
										// price is shown.
										_ButtonUpgrade [i].gameObject.SetActive (false);
								} else {
										_ButtonUpgrade [i].gameObject.SetActive (true);
										_TxtPricesUpgrade[i].text = "" + UpgradePrice[i,indexUpgradeItem];
								}
						}
				}

				//return true and false if upgrade ok or no
				public bool UpgradeItem(int _IndexItem){
						int coin = GameData.GetCoin ();
						int indexUpgradeItem = GameData.GetIndexUpgradeItem (_Index, _IndexItem);

						// The price for the current level is read before the coin check; item 2 at
						// level 3 costs UpgradePrice[2,3].
						int priceUpgradeItem = UpgradePrice [_IndexItem, indexUpgradeItem];

						if(coin >= priceUpgradeItem){
								//trừ tiền
								GameData.SaveCoin (coin - priceUpgradeItem);

								// Reaching level 5 hides the button; otherwise the label shows the
								// next level's price, so going from level 2 to 3 shows
								// UpgradePrice[item,3].
								if(indexUpgradeItem +1 == 5){
										_ButtonUpgrade[_IndexItem].gameObject.SetActive(false);
								}else {
										_TxtPricesUpgrade[_IndexItem].text = "" + UpgradePrice [_IndexItem, indexUpgradeItem+1];
								}

								//load index upgrade item by key
								GameData.SetIndexUpgradeItem (_Index, _IndexItem, indexUpgradeItem + 1);
								// Level 3 gives a fill of 0.6.
								_ItemsBarProcess [_IndexItem].fillAmount = 0.2f * (indexUpgradeItem+1);
								return true;
						}
						return false;

				}

				/// <summary>
				/// 0 selects the lock popup and 1 the unlock popup, and its first child bounces to
				/// anchored Y 0 over 0.8 seconds.
				/// </summary>
				public void ShowPopup(int index){
						GameObject _mPopup = null;					
						if (index == 0) {
								_mPopup = _PopupLock;
						} else if(index == 1) {
								_mPopup = _PopupUnlock;
						}

						_mPopup.SetActive (true);
						_mPopup.transform.GetChild (0).GetComponent<RectTransform> ().DOAnchorPosY (0f, 0.8f).SetEase (Ease.OutBounce);
				}

				public void ClosePopup(int index){
						GameObject _mPopup = null;
						if (index == 0) {
								_mPopup = _PopupLock;
						} else if(index == 1) {
								_mPopup = _PopupUnlock;
						}
						// A zero duration snaps the panel to Y 700, and the popup is deactivated
						// when that tween completes.
						_mPopup.transform.GetChild (0).GetComponent<RectTransform> ().DOAnchorPosY (700f, 0f).SetEase (Ease.OutBounce).OnComplete(()=>{
								_mPopup.SetActive(false);
						});
				}

				public void Unlock(){
						PlayerPrefs.SetInt ("UnlockCharacter" + _Index, 1);
						_BtLock.SetActive (false);
						ViewProperties ();
				}

				public bool IsPassCondition1(){
						// True when the total stars reach the requirement.
						if(GameData.GetTotalStar() >= _TotalStarUnlockRequire){
								return true;
						}
						return false;
				}

				public bool IsPassCondition2(){
						// True only when the saved flag is exactly 1, which Start or Unlock
						// writes.
						int isUnlock = PlayerPrefs.GetInt ("UnlockCharacter" + _Index);
						if (isUnlock == 1) {
								return true; 
						}
						return false;
				}
					
				public void ViewProperties(){						
						_GroupUpgrade.SetActive(true);
						_Avatar.SetActive (true);

						// Sprite 0 marks the focused character and sprite 1 an unfocused one.
						_ImageButtonSelect.sprite = _ImageStateButtonChar [0];
						_ImageButtonSelect.SetNativeSize ();
				}

				public void CloseProperties(){
						_GroupUpgrade.SetActive(false);
						_Avatar.SetActive (false);

						_ImageButtonSelect.sprite = _ImageStateButtonChar [1];
						_ImageButtonSelect.SetNativeSize ();
				}

				public void CheckState(){
						int isUnlock = PlayerPrefs.GetInt ("UnlockCharacter" + _Index);
						//check state lock
						if(GameData.GetTotalStar() >= _TotalStarUnlockRequire && isUnlock == 1){
								if (_BtLock != null) {
										_BtLock.SetActive (false);
								}

								//check state view						
								if(_Index == PlayerPrefs.GetInt("IndexCharacterCurrent")){
										_GroupUpgrade.SetActive(true);
										_Avatar.SetActive (true);

										_ImageButtonSelect.sprite = _ImageStateButtonChar [0];
										// Sprite 1 of _ImageStateUsing marks the character in use.
										_RenderStateUsing.sprite = _ImageStateUsing[1];
								}else {
										_RenderStateUsing.sprite = _ImageStateUsing[0];
										_GroupUpgrade.SetActive(false);
										_Avatar.SetActive (false);

										_ImageButtonSelect.sprite = _ImageStateButtonChar [1];
								}
								_ImageButtonSelect.SetNativeSize ();

						}else{							
								_GroupUpgrade.SetActive(false);
								_Avatar.SetActive (false);
								if (_BtLock != null) {
										_BtLock.SetActive (true);
								} 
								_ImageButtonSelect.sprite = _ImageStateButtonChar [1];
								_ImageButtonSelect.SetNativeSize ();
						}
				}

				public bool SelectCharToPlay(){
						int isUnlock = PlayerPrefs.GetInt ("UnlockCharacter" + _Index);

						if (isUnlock == 1) {
								PlayerPrefs.SetInt ("IndexCharacterCurrent", _Index);
								return true;
						} else {
								// A locked character shows the lock popup and leaves the saved
								// choice alone.
								ShowPopup (0);
								return false;
						}
				}

				public void UpdateStateUsing(){
						if(_Index == PlayerPrefs.GetInt("IndexCharacterCurrent")){
								_RenderStateUsing.sprite = _ImageStateUsing[1];
						}else{
								_RenderStateUsing.sprite = _ImageStateUsing[0];
						}

				}
		}
		#endregion

		#region Coroutines
		#endregion

}
