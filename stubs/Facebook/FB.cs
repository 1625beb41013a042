// Stands in for the Facebook Unity SDK's FB class (with FBResult, FacebookDelegate, InitDelegate and
// Facebook.HttpMethod). Sign-in is not rebuilt: FB starts logged out, and Login is refused unless a test has
// called FB.SetTestUser. FB.API answers only the game's three queries, from that user and friends, with JSON
// text or a blank Texture2D. App requests go nowhere.
using System;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET
	}
}

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error, Texture2D texture)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; }
	public string Error { get; }
	public Texture2D Texture { get; }
}

public static class FB
{
	const string MeQuery = "/me?fields=id,first_name,friends.limit(100).fields(id,first_name)";

	static (string id, string firstName)? _testUser;
	static (string id, string firstName)[] _testFriends = Array.Empty<(string id, string firstName)>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";
	public static string AccessToken { get; private set; } = "";
	public static DateTime AccessTokenExpiresAt { get; private set; } = DateTime.MinValue;

	// Test only: the Facebook account that Login signs in, and its friends. Nothing logs in without it.
	public static void SetTestUser(string id, string firstName, params (string id, string firstName)[] friends)
	{
		_testUser = (id, firstName);
		_testFriends = friends;
	}

	// Test only: back to the start: not initialised, logged out, no test user.
	public static void ResetForTests()
	{
		_testUser = null;
		_testFriends = Array.Empty<(string id, string firstName)>();
		IsInitialized = false;
		Logout();
	}

	public static void Init(InitDelegate onInitComplete)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (IsInitialized && _testUser != null)
		{
			IsLoggedIn = true;
			UserId = _testUser.Value.id;
			AccessToken = "token-" + UserId;
			AccessTokenExpiresAt = DateTime.UtcNow.AddDays(60);
		}
		callback(new FBResult("", IsLoggedIn ? null : "login refused", null));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
		AccessTokenExpiresAt = DateTime.MinValue;
	}

	// Answers MeQuery, "/{id}/picture?width=128&height=128" and "/{id}?fields=first_name"; anything else is an error.
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		string[] path = query.Split('?')[0].Trim('/').Split('/');
		string id = path[0] == "me" ? UserId : path[0];
		string firstName = FirstNameOf(id);
		if (!IsLoggedIn)
		{
			callback(new FBResult("", "not logged in", null));
		}
		else if (path.Length == 2 && path[1] == "picture")
		{
			Texture2D picture = new Texture2D(128, 128);
			picture.name = id + " picture";
			callback(new FBResult("", null, picture));
		}
		else if (firstName == null)
		{
			callback(new FBResult("", "unknown object: " + path[0], null));
		}
		else if (query == MeQuery)
		{
			var friends = _testFriends.Take(100).Select(friend => new { id = friend.id, first_name = friend.firstName });
			callback(new FBResult(JsonSerializer.Serialize(new { id = id, first_name = firstName, friends = new { data = friends } }), null, null));
		}
		else if (query == "/" + path[0] + "?fields=first_name")
		{
			callback(new FBResult(JsonSerializer.Serialize(new { first_name = firstName }), null, null));
		}
		else
		{
			callback(new FBResult("", "unknown query: " + query, null));
		}
	}

	public static void AppRequest(string message, string title)
	{
	}

	static string FirstNameOf(string id)
	{
		if (_testUser != null && _testUser.Value.id == id)
		{
			return _testUser.Value.firstName;
		}
		foreach ((string id, string firstName) friend in _testFriends)
		{
			if (friend.id == id)
			{
				return friend.firstName;
			}
		}
		return null;
	}
}
