/*
 * Keeps the player's and friends' profile data, keyed by id. It starts from offline defaults: a
 * "player" entry plus the built-in gummy and spiker. Once a Facebook load succeeds, the
 * placeholder is swapped for the real player and friends are merged in. On connection it fetches
 * gifts and loads pictures. The class also reconciles local saved stats with the Parse user and
 * rotates a shuffled list of friends for pickups. Leaderboard pages of up to six profiles go out
 * through the static onTopListReady event, either from the friend dictionary or from a separately
 * filled global list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Parse;

public class ProfileManager : Singleton<ProfileManager>
{
	public Texture2D playerProfilePicture;
	public Texture2D spikerProfilePicture;
	public Texture2D gummyProfilePicture;

	/// <summary>
	/// Both static events start with an empty handler, so firing them with no subscribers does not
	/// throw.
	/// </summary>
	public static event System.Action<bool> onProfileLoadComplete = (a) => { };
	/// <summary>
	/// Set by LoadPlayerAndFriendsFacebook and invoked once by FacebookPlayerAndFriendsComplete. A
	/// second load before completion replaces the earlier callback.
	/// </summary>
	System.Action<bool> _onFBPlayerAndFriendsComplete;

	public static event System.Action<int, int, List<ProfileData>, bool> onTopListReady = (a, b, c, d) => { };

	public ProfileData playerProfile { get; set; }

	List<string> _otherIds;

	Dictionary<string, ProfileData> _friendProfiles;
	List<ProfileData> _globalProfiles;
	List<ProfileData> _friendsForPickup;

	List<GiftFriend> _giftsToPush;


	int _globalNamesToLoad;

	/// <summary>
	/// Rotation position in _friendsForPickup, reset to 0 whenever the list is rebuilt or
	/// reshuffled.
	/// </summary>
	int _pickupFriendIndex;

	/// <summary>
	/// True from FetchGifts until RemoveGifts reports back. During that time giftAmount reports 0
	/// rather than a partial count.
	/// </summary>
	bool _fetchingGifts;

	public int giftAmount
	{
		get 
		{
			if (_fetchingGifts || _friendProfiles == null) return 0;

			int totalGifts = 0;

			foreach (var friendProfile in _friendProfiles)
			{
				totalGifts += friendProfile.Value.giftAmount;
			}

			return totalGifts;
		}
	}

	public bool friendsForPickupAvailable
	{
		get { 
			// A pickup friend needs a connection, a non-empty list built by
			// CreateFriendsForPickup, and a Friends upgrade level of at least 0.
			return Singleton<ConnectionManager>.inst.isConnected && _friendsForPickup != null && _friendsForPickup.Count > 0 && Singleton<SaveManager>.inst.GetUnlockedLevel(UpgradeType.Friends) >= 0;
		}
	}

	protected ProfileManager () {}

	void Awake ()
	{
		EventManager.onConnectionComplete += OnConnectionComplete;
		EventManager.onMainMenu += OnMainMenu;

		// The defaults are built here so playerProfile is never null before any connection result
		// arrives.
		SetupDefaultProfiles();

		_giftsToPush = new List<GiftFriend>();
	}
	
	void OnMainMenu ()
	{
	}

	void OnConnectionComplete (bool success)
	{
		// A failed connection rebuilds the dictionary from scratch, dropping any Facebook profiles
		// merged earlier.
		if (!success)
			SetupDefaultProfiles();
		else
		{
			FetchGifts();
			LoadFriendPictures();
		}
	}

	void FetchGifts ()
	{
		// Gifts are fetched only when pickup friends are available, so _fetchingGifts stays false
		// otherwise.
		if (!friendsForPickupAvailable) return;

		_fetchingGifts = true;
		
		Singleton<ParseManager>.inst.FetchGifts((success) => {
			Singleton<ParseManager>.inst.RemoveGifts((hasGifts) => _fetchingGifts = false);
		});
	}

	void LoadFriendPictures ()
	{
		foreach (var friendProfile in _friendProfiles)
		{
			friendProfile.Value.LoadTexture();
		}
	}

	void SetupDefaultProfiles ()
	{
		_friendProfiles = new Dictionary<string, ProfileData>();
		_globalProfiles = new List<ProfileData>();

		// The offline player is keyed as "player" and takes its best height and highscore from the
		// save. Gummy and spiker get fixed values (100/250 and 200/500).
		playerProfile = new ProfileData("player", "Player", playerProfilePicture, Singleton<SaveManager>.inst.bestHeight, Singleton<SaveManager>.inst.highscore);
		_friendProfiles.Add("player", playerProfile);

		_friendProfiles.Add("gummy", new ProfileData("gummy", "Gummy", gummyProfilePicture, 100, 250));
		_friendProfiles.Add("spiker", new ProfileData("spiker", "Spiker", spikerProfilePicture, 200, 500));
	}
	
	public ProfileData GetProfileData (string facebookId)
	{
		// The player is matched first by its current id. Any other id is looked up in the
		// dictionary, and null is returned if it is not there.
		if (facebookId.Equals(playerProfile.facebookId))
			return playerProfile;
		else if (_friendProfiles.ContainsKey(facebookId))
			return _friendProfiles[facebookId];

		return null;
	}

	public ProfileData GetFriendForPickup ()
	{
		if (!friendsForPickupAvailable) return null;

		// The index advances before it is read, so right after a rebuild the first friend returned
		// is at index 1. With three friends, calls return indices 1 and 2, then the list is
		// reshuffled and index 0 is returned.
		_pickupFriendIndex++;
		if (_pickupFriendIndex >= _friendsForPickup.Count)
		{
			_friendsForPickup.Shuffle();
			_pickupFriendIndex = 0;
		}

		return _friendsForPickup[_pickupFriendIndex];
	}

	public void SetGiftAmount (string facebookId, int amount)
	{
		if (_friendProfiles.ContainsKey(facebookId))
		{
			_friendProfiles[facebookId].giftAmount = amount;
		}
	}

	public void ClearGifts ()
	{
		foreach (var friendProfile in _friendProfiles)
		{
			if (friendProfile.Value.giftAmount > 0)
			{
				friendProfile.Value.giftAmount = 0;
			}
		}
	}

	public List<ProfileData> GetGiftFriends ()
	{
		if (_friendProfiles == null) return null;

		List<ProfileData> giftProfiles = new List<ProfileData>();
		foreach (var friendProfile in _friendProfiles)
		{
			if (friendProfile.Value.giftAmount > 0)
			{
				giftProfiles.Add(friendProfile.Value);
			}
		}

		return giftProfiles;
	}

	public void GiftFriend (ProfileData friend, int amount)
	{
		// Gifts are only queued here. Repeated gifts to one friend become separate entries until
		// GiftFriendsToServer runs.
		_giftsToPush.Add(new GiftFriend(friend.facebookId, amount));
	}

	public void GiftFriendsToServer ()
	{
		if (_giftsToPush.Count > 0)
		{
			Singleton<ParseManager>.inst.GiftFriends(_giftsToPush);
			// The queue is emptied after the hand-off, so a later call does not send the same
			// entries again.
			_giftsToPush.Clear();
		}
	}

	public void SetBestHeight (int bestHeight)
	{
		playerProfile.bestHeight = bestHeight;
	}

	public void SetHighscore (int highscore)
	{
		playerProfile.highscore = highscore;
	}
	
	public void LoadPlayerAndFriendsFacebook (System.Action<bool> onComplete)
	{
		_onFBPlayerAndFriendsComplete = onComplete;
		Singleton<FacebookManager>.inst.LoadPlayerAndFriends(FacebookPlayerAndFriendsComplete);
	}

	public void LoadFriendScores (System.Action<bool> onComplete)
	{		
		// A copy is taken so that removing the built-ins and the player, leaving only real friends
		// for the server request, leaves _friendProfiles untouched.
		Dictionary<string, ProfileData> makeServerRequests = new Dictionary<string, ProfileData>(_friendProfiles);
		makeServerRequests.Remove("gummy");
		makeServerRequests.Remove("spiker");
		makeServerRequests.Remove(playerProfile.facebookId);

		Singleton<ParseManager>.inst.LoadFriendScores(makeServerRequests, onComplete);
	}

	public bool SyncPlayerStats ()
	{
		// take the greater of local vs server values on connection
		ParseUser user = ParseUser.CurrentUser;

		int localBestHeight = Singleton<SaveManager>.inst.bestHeight;
		int serverBestHeight = user.Get<int>("bestHeight");

		// For each stat the greater value wins in both directions. For example, local 120 and
		// server 90 writes 120 into the user, while local 90 and server 120 raises the save to
		// 120; equal values change nothing.
		if (serverBestHeight < localBestHeight) 
		{
			user["bestHeight"] = localBestHeight;
		}
		else if (localBestHeight < serverBestHeight)
		{
			Singleton<SaveManager>.inst.bestHeight = serverBestHeight;
		}

		int localHighscore = Singleton<SaveManager>.inst.highscore;
		int severHighscore = user.Get<int>("highscore");
		
		if (severHighscore < localHighscore) 
		{
			user["highscore"] = localHighscore;
		}
		else if (localHighscore < severHighscore)
		{
			Singleton<SaveManager>.inst.highscore = severHighscore;
		}

		// Heights and scores are merged above. Whether the rest of the progress is behind the
		// server is only reported here, and SyncFromServer does that copy.
		return GetServerProgressBetterThanLocal();
	}

	public void SyncFromServer ()
	{
		ParseUser user = ParseUser.CurrentUser;
		
		// Server values overwrite the local save outright, with no comparison.
		Singleton<SaveManager>.inst.playerLevel = user.Get<int>("playerLevel");
		Singleton<SaveManager>.inst.xp = user.Get<int>("xp");

		Singleton<SaveManager>.inst.activeMissions = new int[] { user.Get<int>("mission0"), user.Get<int>("mission1"), user.Get<int>("mission2") };

		Singleton<SaveManager>.inst.gummy = user.Get<int>("gummy");

		var upgradeTypes = System.Enum.GetValues(typeof(UpgradeType));
		foreach (UpgradeType upgradeType in upgradeTypes) 
		{
			if  (upgradeType == UpgradeType.Unknown) continue;
			
			Singleton<SaveManager>.inst.SetUnlockedLevel(upgradeType, user.Get<int>(Singleton<SaveManager>.inst.GetKey(upgradeType)));
		}
	}

	/// <summary>
	/// Compares in two tiers, and any local lead returns false at once. Player level and upgrade
	/// levels come first; a server lead in either returns true. Only when these all tie do xp and
	/// gummy decide. Example: equal levels and upgrades, server xp 500 against local 400, equal
	/// gummy, gives true.
	/// </summary>
	bool GetServerProgressBetterThanLocal ()
	{
		ParseUser user = ParseUser.CurrentUser;
		bool metaProgressIsBetter = false;

		// keep at/lower number if local is worse
		if (Singleton<SaveManager>.inst.playerLevel > user.Get<int>("playerLevel"))
			return false;
		else if (user.Get<int>("playerLevel") > Singleton<SaveManager>.inst.playerLevel)
			metaProgressIsBetter = true;

		bool upgradesAreBetter = false;

		var upgradeTypes = System.Enum.GetValues(typeof(UpgradeType));
		foreach (UpgradeType upgradeType in upgradeTypes) 
		{
			if  (upgradeType == UpgradeType.Unknown) continue;

			int serverLevel = user.Get<int>(Singleton<SaveManager>.inst.GetKey(upgradeType));
			int localLevel = Singleton<SaveManager>.inst.GetUnlockedLevel(upgradeType);

			if (localLevel > serverLevel)
			{
				return false;
			}
			else if (serverLevel > localLevel)
			{
				upgradesAreBetter = true;
			}
		}

		// if it was already better in one or the other, return the result
		if (metaProgressIsBetter || upgradesAreBetter)
			return true;

		bool xpIsBetter = false;
		bool gummyIsBetter = false;

		// keep at/lower number if local is worse
		if (Singleton<SaveManager>.inst.xp > user.Get<int>("xp"))
			return false;
		else if (user.Get<int>("xp") > Singleton<SaveManager>.inst.xp)
			xpIsBetter = true;

		// keep at/lower number if local is worse
		if (Singleton<SaveManager>.inst.gummy > user.Get<int>("gummy"))
			return false;
		else if (user.Get<int>("gummy") > Singleton<SaveManager>.inst.gummy)
			gummyIsBetter = true;
		
		// only reaches here if both completely tie OR one is better for some but other is better for other
		if (xpIsBetter || gummyIsBetter)
			return true;
		
		return false;
	}

	void FacebookPlayerAndFriendsComplete (bool success, ProfileData player, List<ProfileData> friends)
	{
		if (!success || player == null)
		{
			_onFBPlayerAndFriendsComplete(false);
			return;
		}
		
		playerProfile = player;
		// The "player" placeholder is re-keyed under the Facebook id. Friends whose ids are
		// already present keep their existing entries.
		_friendProfiles.Remove("player");
		_friendProfiles.Add(playerProfile.facebookId, playerProfile);

		for (int i = 0; i < friends.Count; i++)
		{
			if (!_friendProfiles.ContainsKey(friends[i].facebookId))
				_friendProfiles.Add(friends[i].facebookId, friends[i]);
		}

		_onFBPlayerAndFriendsComplete(true);
	}

	public void CreateFriendsForPickup ()
	{
		// The pickup list is rebuilt from all profiles except the player and the two built-ins. If
		// a built-in was filtered out earlier, GetProfileData returns null and that Remove simply
		// does nothing.
		_friendsForPickup = _friendProfiles.Values.ToList();
		_friendsForPickup.Remove(playerProfile);
		_friendsForPickup.Remove(GetProfileData("spiker"));
		_friendsForPickup.Remove(GetProfileData("gummy"));

		_friendsForPickup.Shuffle();
		_pickupFriendIndex = 0;
	}

	public void FilterOutRemovedFriends ()
	{
		List<string> removals = new List<string>();

		foreach (var friendProfile in _friendProfiles)
		{
			// Any profile whose best height is zero or below is dropped, including built-ins or
			// the player. Ids are collected first because removing entries while iterating the
			// dictionary would throw.
			if (friendProfile.Value.bestHeight <= 0)
			{
				removals.Add(friendProfile.Value.facebookId);
			}
		}

		foreach (string removeId in removals)
		{
			_friendProfiles.Remove(removeId);
		}
	}
	
	public List<ProfileData> GetFriendsOrderedByHeightAscending ()
	{		
		var orderedProfiles = from pd in _friendProfiles.Values
			orderby pd.bestHeight
			select pd;
		
		return orderedProfiles.ToList();
	}

	public void LoadTopFriendsFocussedOnPlayer (bool isBestHeight)
	{
		System.Linq.IOrderedEnumerable<ProfileData> orderedProfiles;

		if (isBestHeight)
		{
			orderedProfiles = from pd in _friendProfiles.Values
				orderby pd.bestHeight descending
				select pd;
		}
		else
		{
			orderedProfiles = from pd in _friendProfiles.Values
				orderby pd.highscore descending
				select pd;
		}
		
		// Rank is the 1-based position of the logged-in Facebook user in the sorted order. If that
		// user is absent, the loop ends with rank equal to the profile count.
		int rank = 0;
		foreach (ProfileData pd in orderedProfiles)
		{
			rank++;
			
			if (pd.facebookId.Equals(FB.UserId))
			{
				break;
			}
		}
		
		int startIndex = ListHelper.GetStartIndex(6, rank, orderedProfiles.Count(), 2);
		
		// The total passed out is the whole dictionary size, and the page holds at most six
		// profiles starting at startIndex.
		onTopListReady(startIndex, _friendProfiles.Count, orderedProfiles.Skip(startIndex).Take(6).ToList(), isBestHeight);
	}

	public void LoadTopFriendsFromIndex (int startIndex, bool isBestHeight)
	{
		System.Linq.IOrderedEnumerable<ProfileData> orderedProfiles;

		if (isBestHeight)
		{
			orderedProfiles = from pd in _friendProfiles.Values
				orderby pd.bestHeight descending
				select pd;
		}
		else
		{
			orderedProfiles = from pd in _friendProfiles.Values
				orderby pd.highscore descending
				select pd;
		}

		// The start is clamped to the last index. For example, 10 profiles with a requested start
		// of 12 gives 9, a one-entry page.
		startIndex = Mathf.Min(startIndex, orderedProfiles.Count() - 1);

		onTopListReady(startIndex, _friendProfiles.Count, orderedProfiles.Skip(startIndex).Take(6).ToList(), isBestHeight);
	}

	public void ClearGlobalProfiles ()
	{
		_globalProfiles.Clear();
	}

	public void AddGlobalProfileToLoad (ProfileData profileData)
	{
		_globalProfiles.Add(profileData);
	}

	public void LoadProfiles (int startIndex, int totalUsers, bool isBestHeight)
	{
		// The counter is set before any loads start, so every name callback, even one that returns
		// immediately, counts down correctly. The event fires once the last name arrives; with no
		// profiles it fires at once.
		_globalNamesToLoad = _globalProfiles.Count;
		if (_globalNamesToLoad == 0)
		{
			onTopListReady(startIndex, totalUsers, _globalProfiles, isBestHeight);
		}

		for (int i = 0; i < _globalProfiles.Count; i++)
		{
			_globalProfiles[i].onNameLoaded = (name) => {
				_globalNamesToLoad--;
				if (_globalNamesToLoad == 0)
				{
					onTopListReady(startIndex, totalUsers, _globalProfiles, isBestHeight);
				}
			};
			_globalProfiles[i].LoadName();
		}
	}

	public void ShowOfflineGlobal (bool isBestHeight)
	{
		// Offline, the global board shows only the player, starting at index 0 with a total of 1.
		_globalProfiles.Clear();
		
		_globalProfiles.Add(playerProfile);
		
		onTopListReady(0, 1, _globalProfiles, isBestHeight);
	}
}
