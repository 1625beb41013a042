/*
 * Shows the friends who sent gummy gifts and pages through their pictures every cycleInterval
 * seconds when there are more friends than picture slots. Collecting counts the total down into
 * the saved gummy balance in about collectSteps ticks and clears the gifts. It then either starts
 * the game or shows the screen chosen through SetSkipAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenGift : MonoBehaviour {
	public GameObject goBtnCollect;
	public UITexture[] texPictures;
	public UILabel[] lblAmounts;
	public UILabel lblInfo;
	public float cycleInterval = 3;
	public int collectSteps = 10;

	List<ProfileData> _giftFriends;
	int _cycleIndex;
	bool _startGameAfterGift;
	ScreenType _screenAfterGift;

	public void StartCollect () {
		StopCoroutine("CycleGiftsCR");
		StartCoroutine("GiftCollectCR");
	}

	/// <summary>
	/// Callers set this before the screen is shown; without a nextScreen the target is the enum's
	/// zero value.
	/// </summary>
	public void SetSkipAction (bool startGame, ScreenType nextScreen = default(ScreenType)) {
		_startGameAfterGift = startGame;
		_screenAfterGift = nextScreen;
	}

	void Awake () {
		_giftFriends = new List<ProfileData>();
	}

	void OnEnable () {
		goBtnCollect.SetActive(true);
		UpdateLabel(Singleton<ProfileManager>.inst.giftAmount);
		_giftFriends = Singleton<ProfileManager>.inst.GetGiftFriends();
		
		// A null list from the profile manager leaves the picture slots as they were and starts no
		// cycling.
		if (_giftFriends != null) {
			_cycleIndex = 0;
			ShowGifters();

			if (_giftFriends.Count > texPictures.Length) {
				StartCoroutine("CycleGiftsCR");
			}
		}
	}

	void OnDisable () {
		StopCoroutine("CycleGiftsCR");
	}

	void UpdateLabel (int amount) {
		lblInfo.text = "Your friends collected\n[FE8E21]"+ amount +"[-] gummy for you!";
	}

	IEnumerator CycleGiftsCR () {
		while (true) {
			yield return new WaitForSeconds(cycleInterval);
			_cycleIndex += texPictures.Length;
			// Pages advance by the slot count and wrap: with 3 slots and 7 friends the start index
			// goes 0, 3, 6, then back to 0.
			if (_cycleIndex >= _giftFriends.Count) {
				_cycleIndex = 0;
			}
			ShowGifters();
		}
	}

	IEnumerator GiftCollectCR () {
		int amount = Singleton<ProfileManager>.inst.giftAmount;
		GA.API.Design.NewEvent("Gift:Receive", amount);
		// With 25 gummy and 10 steps the step is 2, giving twelve ticks of 2 and a last tick of 1;
		// zero gummy skips the loop and moves straight on.
		int step = Mathf.Max(1, amount / collectSteps);
		
		while (amount > 0) {
			if (step > amount) {
				step = amount;
			}
			amount -= step;
			UpdateLabel(amount);
			Singleton<SaveManager>.inst.gummy += step;
			SoundKit.instance.playSound(Singleton<AudioManager>.inst.acScoreIncrease);
			yield return new WaitForSeconds(0.1f);
		}
		
		Singleton<ProfileManager>.inst.ClearGifts();
		ProgressToNextScreen();
	}
	
	public void ProgressToNextScreen () {
		if (_startGameAfterGift) {
			Singleton<ScreenManager>.inst.Hide();
			EventManager.FireStartGame();
		} else {
			Singleton<ScreenManager>.inst.ShowScreen(_screenAfterGift);
		}
	}

	void ShowGifters () {
		// Slots past the end of the list are hidden; at start index 6 of 7 friends only the first
		// slot is shown.
		int lastIndex = Mathf.Min(_cycleIndex + texPictures.Length + 1, _giftFriends.Count);
		int profileIndex = _cycleIndex;
		for (int i = 0; i < texPictures.Length; i++) {
			if (profileIndex < lastIndex) {
				texPictures[i].transform.parent.gameObject.SetActive(true);
				lblAmounts[i].text = _giftFriends[profileIndex].giftAmount.ToString();
				if (_giftFriends[profileIndex].profilePicture != null) {
					texPictures[i].mainTexture = _giftFriends[profileIndex].profilePicture;
				} else {
					texPictures[i].mainTexture = Singleton<ProfileManager>.inst.gummyProfilePicture;
				}
				profileIndex++;
			} else {
				texPictures[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
