using UnityEngine;
using Parse;

public class ConnectionManager : Singleton<ConnectionManager>
{
	public bool isConnected { get; private set; }
	public bool isConnecting { get; private set; }

	protected ConnectionManager ()
	{}

	// Facebook, then Parse, then the friends' scores; ends with EventManager.onConnectionComplete either way
	public void Login ()
	{
		if (isConnecting || isConnected) return;

		isConnecting = true;
		EventManager.FireStartConnecting();
		Singleton<ProfileManager>.inst.LoadPlayerAndFriendsFacebook(OnFacebookComplete);
	}

	public void Logout ()
	{
		FB.Logout();
		ParseUser.LogOut();
		isConnected = false;
		EventManager.FireConnectionComplete(false);
	}

	void OnFacebookComplete (bool success)
	{
		if (!success)
		{
			ConnectionComplete(false);
			return;
		}

		Singleton<ParseManager>.inst.ParseLogin(OnParseLogin);
	}

	void OnParseLogin (ParseLoginResult result)
	{
		if (result == ParseLoginResult.New)
		{
			// the new Parse user gets this device's progress
			Singleton<ParseManager>.inst.SetupParseUser(OnParseUserReady);
		}
		else if (result == ParseLoginResult.Returning)
		{
			SyncReturningPlayer();
			OnParseUserReady(true);
		}
		else
		{
			ConnectionComplete(false);
		}
	}

	void SyncReturningPlayer ()
	{
		ProfileManager profileManager = Singleton<ProfileManager>.inst;
		string linkedFacebookId = Singleton<SaveManager>.inst.linkedFacebookId;

		if (string.IsNullOrEmpty(linkedFacebookId) || linkedFacebookId == FB.UserId)
		{
			// this device's progress is this player's (or nobody's yet): keep the better of device and server
			if (profileManager.SyncPlayerStats())
				profileManager.SyncFromServer();
		}
		else
		{
			// this device's progress belongs to another Facebook account: take this player's from the server
			ParseUser user = ParseUser.CurrentUser;
			Singleton<SaveManager>.inst.bestHeight = user.Get<int>("bestHeight");
			Singleton<SaveManager>.inst.highscore = user.Get<int>("highscore");
			profileManager.SyncFromServer();
		}

		Singleton<ParseManager>.inst.SetPlayerProgress();
		Singleton<ParseManager>.inst.SavePlayer();
	}

	void OnParseUserReady (bool success)
	{
		if (!success)
		{
			ConnectionComplete(false);
			return;
		}

		Singleton<SaveManager>.inst.linkedFacebookId = FB.UserId;
		Singleton<ProfileManager>.inst.LoadFriendScores(OnFriendScoresLoaded);
	}

	void OnFriendScoresLoaded (bool success)
	{
		Singleton<ProfileManager>.inst.FilterOutRemovedFriends();
		Singleton<ProfileManager>.inst.CreateFriendsForPickup();
		ConnectionComplete(true);
	}

	void ConnectionComplete (bool success)
	{
		isConnecting = false;
		isConnected = success;
		EventManager.FireConnectionComplete(success);
	}
}
