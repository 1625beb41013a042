/*
 * Wraps the Parse backend for login, player data, leaderboards and gummy gifts, with each public
 * method starting an async Parse query or save. Every task continuation is handed to AddAction
 * rather than run straight away, and Update then runs those queued actions from the Unity main
 * loop. Login comes first: ParseLogin reports New when the user has no facebookId, and
 * SetupParseUser then writes the id and the progress fields and saves. Shared state links some
 * calls. FetchGifts fills the gift list that RemoveGifts deletes, and FetchGlobalUsersAtPlayerPos
 * stores the user count that FetchOrderedUsers reports.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Parse;

public class ParseManager : Singleton<ParseManager> {
	/// <summary>
	/// Raised only when a page query succeeds, with the start index, the stored global user count,
	/// the page of users and the sort key. The empty delegate means raising it with no subscribers
	/// does not throw.
	/// </summary>
	public static event Action<int, int, List<ParseUser>, bool> onOrderedUsersFetched = delegate {};
	
	private List<Action> _actions;
	private int _globalUserCount;
	private List<ParseObject> _lastFetchedGifts;
    private int _numGiftsToRemove;
    
    protected ParseManager() {}
    
	/// <summary>
	/// Creates the action queue before any request can call AddAction, and keeps this object alive
	/// across scene loads.
	/// </summary>
	void Awake() {
		_actions = new List<Action>();
        _lastFetchedGifts = new List<ParseObject>();
        DontDestroyOnLoad(gameObject);
	}
	
	void Start() {
		ParseAnalytics.TrackAppOpenedAsync();
	}
	
	public void ParseLogin(Action<ParseLoginResult> onParseLoggedIn) {
		Task<ParseUser> task = ParseFacebookUtils.LogInAsync(FB.UserId, FB.AccessToken, FB.AccessTokenExpiresAt);
		task.ContinueWith(t => AddAction(() => {
			if (CheckTaskSuccess(t, "LogInTask")) {
                ParseUser parseUser = ParseUser.CurrentUser;
                
                // A user counts as New until SetupParseUserData has stored a non-empty facebookId
                // on the account.
                if (!parseUser.ContainsKey("facebookId") || string.IsNullOrEmpty(parseUser.Get<string>("facebookId"))) {
                    onParseLoggedIn(ParseLoginResult.New);
                } else {
                    onParseLoggedIn(ParseLoginResult.Returning);
                }
			} else {
				onParseLoggedIn(ParseLoginResult.Failed);
			}
		}));
	}
	
	public void SetupParseUser(Action<bool> onComplete) {
        ParseUser currentUser = ParseUser.CurrentUser;
        
        if (currentUser == null) {
            onComplete(false);
            return;
        }
        
		TaskUserByFacebookId(FB.UserId).ContinueWith(t => AddAction(() => {
            // Setup goes ahead only when the lookup faulted with ObjectNotFound, meaning no other
            // account has this facebookId. If an account is found, or the lookup fails for any
            // other reason, onComplete(false) is called.
            if (CheckTaskSuccess(t, "CheckForDouble(" + FB.UserId + ")") || !CheckTaskNotFound(t)) {
                onComplete(false);
            } else {
                SetupParseUserData(onComplete);
            }
        }));
	}
	
	public void LoadFriendScores(Dictionary<string, ProfileData> friends, Action<bool> onComplete) {
        // Because the query matches only the dictionary's own keys, each returned facebookId
        // indexes an existing ProfileData.
        TaskUsersByFacebookIds(new List<string>(friends.Keys)).ContinueWith(t => AddAction(() => {
            if (CheckTaskSuccess(t, "TaskUsersByFacebookIds")) {
                foreach (ParseUser user in t.Result) {
                    string facebookId = user.Get<string>("facebookId");
                    friends[facebookId].bestHeight = user.Get<int>("bestHeight");
                    friends[facebookId].highscore = user.Get<int>("highscore");
                }
                onComplete(true);
            } else {
                onComplete(false);
            }
        }));
	}
	
	public void SavePlayer(Action<bool> onSaveComplete = null) {
		ParseUser currentUser = ParseUser.CurrentUser;
		
		// When no user is logged in nothing is saved and onSaveComplete is never called.
		if (currentUser != null) {
			currentUser.SaveAsync().ContinueWith(t => AddAction(() => {
				bool taskSuccessful = CheckTaskSuccess(t, "SavePlayer");
				if (onSaveComplete != null) {
					onSaveComplete(taskSuccessful);
				}
			}));
		}
	}
	
	/// <summary>
	/// Copies the values into the local user object only; SavePlayer must run afterwards to upload
	/// them. activeMissions needs at least three entries.
	/// </summary>
	public void SetPlayerProgress() {
		ParseUser currentUser = ParseUser.CurrentUser;
		
		if (currentUser != null) {
			currentUser["bestHeight"] = SaveManager.inst.bestHeight;
			currentUser["highscore"] = SaveManager.inst.highscore;
			currentUser["playerLevel"] = SaveManager.inst.playerLevel;
			currentUser["xp"] = SaveManager.inst.xp;
			currentUser["mission0"] = SaveManager.inst.activeMissions[0];
			currentUser["mission1"] = SaveManager.inst.activeMissions[1];
			currentUser["mission2"] = SaveManager.inst.activeMissions[2];
			currentUser["gummy"] = SaveManager.inst.gummy;
			
			Array values = Enum.GetValues(typeof(UpgradeType));
			// Stores one field per upgrade type except None, keyed by SaveManager.GetKey.
			foreach (UpgradeType upgradeType in values) {
				if (upgradeType != UpgradeType.None) {
					currentUser[SaveManager.inst.GetKey(upgradeType)] = SaveManager.inst.GetUnlockedLevel(upgradeType);	
				}
			}
		}
	}
	
	public void FetchOrderedUsers(int startIndex, int displayAmount, bool byHeight) {
		TaskOrderedUsers(startIndex, displayAmount, byHeight).ContinueWith(t => AddAction(() => {
			if (CheckTaskSuccess(t, "TaskOrderedUsers(" + startIndex + "," + displayAmount + "," + byHeight + ")")) {
				List<ParseUser> users = new List<ParseUser>();
				foreach (ParseUser user in t.Result) {
					users.Add(user);
				}
				
				// _globalUserCount is only set by FetchGlobalUsersAtPlayerPos, so a direct call
				// made before that reports 0.
				onOrderedUsersFetched(startIndex, _globalUserCount, users, byHeight);
			}
		}));
	}
	
	public void FetchGlobalUsersAtPlayerPos(int displayAmount, bool byHeight) {
		// Chains two queries, the player's rank and then the total user count, before fetching the
		// page. Each result passes through the main-thread queue.
		TaskPlayerPosition(byHeight).ContinueWith(t1 => AddAction(() => {
			if (CheckTaskSuccess(t1, "TaskPlayerPosition")) {
				TaskGlobalUserCount().ContinueWith(t2 => AddAction(() => {
					if (CheckTaskSuccess(t2, "TaskGlobalUserCount")) {
						int scoreRank = t1.Result - 1; // Zero Based
						int globalUserCount = t2.Result;
						_globalUserCount = globalUserCount;
						
						int startIndex = 0;
						// For example, if 15 users are at or above the player's score, scoreRank
						// is 14. With displayAmount 10, 14 > 9, so ListHelper picks the start
						// index. A rank of 0 to 9 keeps startIndex at 0, because the first page
						// already shows the player.
						if (scoreRank > displayAmount - 1) {
							startIndex = ListHelper.GetStartIndex(displayAmount, scoreRank, globalUserCount, 2);
						}
						
						FetchOrderedUsers(startIndex, displayAmount, byHeight);
					}
				}));				
			}
		}));
	}
    
    public void GiftFriends(List<GiftFriend> friends) {
        for (int i = 0; i < friends.Count; i++) {
            GiftFriend(friends[i].id, friends[i].amount);
        }
    }
    
    private void GiftFriend(string id, int amount) {
        var query = ParseObject.GetQuery("GummyGift")
          .WhereEqualTo("from", ProfileManager.inst.playerProfile.facebookId)
          .WhereEqualTo("to", id);
        
        // At most one GummyGift row exists per sender and receiver pair. If one is found, the
        // amount is added to it, so 3 plus 2 gives 5. If the lookup faults with ObjectNotFound, a
        // new row is created. Any other failure sends nothing, and the saves are not awaited.
        query.FirstAsync().ContinueWith(t => AddAction(() => {
            if (CheckTaskSuccess(t, "GiftFriendFetch(from:" + ProfileManager.inst.playerProfile.facebookId + ",to:" + id + ")")) {
                var gift = t.Result;
                gift["amount"] = gift.Get<int>("amount") + amount;
                gift.SaveAsync();
                GA.API.Design.NewEvent("Gift:Give", amount);
            } else if (CheckTaskNotFound(t)) {
                var newGift = new ParseObject("GummyGift");
                newGift["from"] = ProfileManager.inst.playerProfile.facebookId;
                newGift["to"] = id;
                newGift["amount"] = amount;
                newGift.SaveAsync();
                GA.API.Design.NewEvent("Gift:Give", amount);
            }
        }));
    }
    
    public void FetchGifts(Action<bool> onComplete) {
        // The list is cleared straight away, so a RemoveGifts call made before this query
        // completes sees no gifts.
        _lastFetchedGifts.Clear();
        
        TaskGiftsForPlayer().ContinueWith(t => AddAction(() => {
            if (CheckTaskSuccess(t, "TaskGiftsForPlayer")) {
                foreach (ParseObject giftObject in t.Result) {
                    _lastFetchedGifts.Add(giftObject);
                }
                onComplete(true);
            } else {
                onComplete(false);
            }
        }));
    }
    
    /// <summary>
    /// Works on the gifts from the last FetchGifts. The sender and amount of each gift are copied
    /// out before the deletes start. Each delete decrements _numGiftsToRemove whether it succeeds
    /// or fails, so onComplete runs once, after the last one. With no gifts it reports false
    /// immediately.
    /// </summary>
    public void RemoveGifts(Action<bool> onComplete) {
        _numGiftsToRemove = _lastFetchedGifts.Count;
        int giftAmount = _lastFetchedGifts.Count;
        if (giftAmount > 0) {
            List<GiftFriend> giftResult = new List<GiftFriend>();
            for (int i = 0; i < giftAmount; i++) {
                giftResult.Add(new GiftFriend(_lastFetchedGifts[i].Get<string>("from"), _lastFetchedGifts[i].Get<int>("amount")));
            }
        
            for (int i = 0; i < giftAmount; i++) {
                // Each closure gets its own copy of the index; the shared loop variable would have
                // moved on by the time the deletes complete.
                int index = i;
                _lastFetchedGifts[i].DeleteAsync().ContinueWith(t => AddAction(() => {
                    if (CheckTaskSuccess(t, "RemoveGift")) {
                        ProfileManager.inst.SetGiftAmount(giftResult[index].id, giftResult[index].amount);
                    }
                    
                    _numGiftsToRemove--;
                    if (_numGiftsToRemove == 0) {
                        onComplete(ProfileManager.inst.giftAmount > 0);
                    }
                }));
            }
        } else {
            onComplete(false);
        }
    }
	
	Task<int> TaskPlayerPosition(bool byHeight) {
		string key = byHeight ? "bestHeight" : "highscore";
		int value = byHeight ? SaveManager.inst.bestHeight : SaveManager.inst.highscore;
		// Counts every user whose value is at or above the player's, so tied users rank ahead and
		// the result is a 1-based rank.
		return ParseUser.Query.WhereGreaterThanOrEqualTo(key, value).CountAsync();
	}
	
	Task<IEnumerable<ParseUser>> TaskOrderedUsers(int startIndex, int count, bool byHeight) {
		string key = byHeight ? "bestHeight" : "highscore";
		ParseQuery<ParseUser> query = ParseUser.Query.OrderByDescending(key);
		// Sorts descending and returns one page: Skip 20 with Limit 10 gives entries 21 to 30.
		query = query.Skip(startIndex).Limit(count);
		return query.FindAsync();
	}
	
	Task<int> TaskGlobalUserCount() {
		return ParseUser.Query.CountAsync();
	}
	
	Task<ParseUser> TaskUserByFacebookId(string facebookId) {
		var query = ParseUser.Query.WhereEqualTo("facebookId", facebookId);
        return query.FirstAsync();
	}
	
	Task<IEnumerable<ParseUser>> TaskUsersByFacebookIds(List<string> facebookIds) {
		var query = ParseUser.Query.WhereContainedIn("facebookId", facebookIds);
		return query.FindAsync();
	}
    
    Task<IEnumerable<ParseObject>> TaskGiftsForPlayer() {
        var query = ParseObject.GetQuery("GummyGift").WhereEqualTo("to", ProfileManager.inst.playerProfile.facebookId);
        return query.FindAsync();
    }
	
	void SetupParseUserData(Action<bool> onComplete) {
		ParseUser currentUser = ParseUser.CurrentUser;
		
		if (currentUser != null) {
			currentUser["facebookId"] = FB.UserId;
			currentUser["version"] = CurrentBundleVersion.version;
		}
		
		SetPlayerProgress();
		SavePlayer(onComplete);
	}
	
	/// <summary>
	/// Task continuations may run off the main thread. The lock lets them queue work that Update
	/// later runs on the Unity thread.
	/// </summary>
	void AddAction(Action action) {
		lock (_actions) {
			_actions.Add(action);
		}
	}
	
	void Update() {
		lock (_actions) {
			// Runs the queue from last to first and removes each action after it runs. An action
			// queued from inside the loop lands above index i, so it stays until the next frame.
			for (int i = _actions.Count - 1; i >= 0; i--) {
				_actions[i]();
				_actions.RemoveAt(i);
			}
		}
	}
	
	bool CheckTaskSuccess(Task task, string taskDescription) {
		if (task.IsFaulted) {
			return false;
		}
		
		if (task.IsCanceled) {
			return false;
		}
		
		return true;
	}
	
	bool CheckTaskNotFound(Task task) {
		// A faulted task wraps its error, so the ParseException is taken from InnerException. Only
		// ObjectNotFound, which callers treat as a FirstAsync with no match, returns true.
		ParseException exception = task.IsFaulted ? task.Exception.InnerException as ParseException : null;
		return exception != null && exception.Code == ParseException.ErrorCode.ObjectNotFound;
	}
}
