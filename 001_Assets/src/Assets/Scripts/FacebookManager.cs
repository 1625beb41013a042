/*
 * Logs the player into Facebook and reads their id, first name and friends. Init passes the SDK's
 * ready callback on to ConnectionManager.Login. LoadPlayerAndFriends logs in only when needed, and
 * LoadMe then queries the Graph API. Each path calls onComplete exactly once: with true and the
 * profiles, or with false and two nulls after a failed login or an API error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook;

public class FacebookManager : Singleton<FacebookManager>
{
	protected FacebookManager ()
	{}

	public void Init ()
	{
		FB.Init(OnInitComplete);
	}

	void OnInitComplete ()
	{
		Singleton<ConnectionManager>.inst.Login();
	}

	public void LoadPlayerAndFriends (Action<bool, ProfileData, List<ProfileData>> onComplete)
	{
		if (FB.IsLoggedIn)
		{
			LoadMe(onComplete);
			return;
		}

		FB.Login("public_profile,user_friends", (result) => {
			if (FB.IsLoggedIn)
				LoadMe(onComplete);
			else
				onComplete(false, null, null);
		});
	}

	void LoadMe (Action<bool, ProfileData, List<ProfileData>> onComplete)
	{
		// friends.limit(100) returns at most 100 friends, and only this single response is read.
		FB.API("/me?fields=id,first_name,friends.limit(100).fields(id,first_name)", HttpMethod.GET, (result) => {
			if (!string.IsNullOrEmpty(result.Error))
			{
				onComplete(false, null, null);
				return;
			}

			ProfileData player;
			List<ProfileData> friends = new List<ProfileData>();

			using (JsonDocument json = JsonDocument.Parse(result.Text))
			{
				JsonElement me = json.RootElement;

				// the player's records are the local ones until the server sync
				player = new ProfileData(me.GetProperty("id").GetString(), me.GetProperty("first_name").GetString(), null, Singleton<SaveManager>.inst.bestHeight, Singleton<SaveManager>.inst.highscore);

				JsonElement friendList;
				// A response with no friends field leaves the list empty but still reports
				// success.
				if (me.TryGetProperty("friends", out friendList))
				{
					foreach (JsonElement friend in friendList.GetProperty("data").EnumerateArray())
					{
						friends.Add(new ProfileData(friend.GetProperty("id").GetString(), friend.GetProperty("first_name").GetString(), null, 0, 0));
					}
				}
			}

			onComplete(true, player, friends);
		});
	}
}
