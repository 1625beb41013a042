// Stands in for the Facebook Unity SDK's FB class (with FBResult, FacebookDelegate, InitDelegate and
// Facebook.HttpMethod). Sign-in is not rebuilt: FB starts logged out, and Login is refused unless a test has
// called FB.SetTestUser; the Graph API calls are answered from that user and friends as JSON text, and
// pictures come back as a blank Texture2D. App requests are recorded in FB.AppRequests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}
}

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	readonly string _text;
	readonly string _error;
	readonly Texture2D _texture;

	public FBResult(string text, string error, Texture2D texture)
	{
		_text = text;
		_error = error;
		_texture = texture;
	}

	public string Text
	{
		get { return _text; }
	}

	public string Error
	{
		get { return _error; }
	}

	public Texture2D Texture
	{
		get { return _texture; }
	}
}

public static class FB
{
	class Person
	{
		public string Id;
		public string FirstName;
	}

	class Field
	{
		public string Name;
		public int Limit = -1;
		public List<Field> Fields;
	}

	const int DefaultPictureSize = 50;

	static Person _testUser;
	static readonly List<Person> _testFriends = new List<Person>();
	static bool _isInitialized;
	static bool _isLoggedIn;
	static string _userId = "";
	static string _accessToken = "";
	static DateTime _accessTokenExpiresAt = DateTime.MinValue;
	static int _tokenCount;

	// Every app request sent: its message, recipients and title.
	public static readonly List<(string message, string[] to, string title)> AppRequests = new List<(string message, string[] to, string title)>();

	// Test only: the Facebook account that Login signs in, and its friends. Nothing logs in without it.
	public static void SetTestUser(string id, string firstName, params (string id, string firstName)[] friends)
	{
		_testUser = new Person { Id = id, FirstName = firstName };
		_testFriends.Clear();
		foreach ((string id, string firstName) friend in friends)
		{
			_testFriends.Add(new Person { Id = friend.id, FirstName = friend.firstName });
		}
	}

	// Test only: back to the start: not initialised, logged out, no test user, no app requests.
	public static void ResetForTests()
	{
		_testUser = null;
		_testFriends.Clear();
		_isInitialized = false;
		_tokenCount = 0;
		AppRequests.Clear();
		Logout();
	}

	public static bool IsInitialized
	{
		get { return _isInitialized; }
	}

	public static bool IsLoggedIn
	{
		get { return _isLoggedIn; }
	}

	public static string UserId
	{
		get { return _userId; }
	}

	public static string AccessToken
	{
		get { return _accessToken; }
	}

	public static DateTime AccessTokenExpiresAt
	{
		get { return _accessTokenExpiresAt; }
	}

	public static void Init(InitDelegate onInitComplete)
	{
		_isInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		FBResult result;
		if (!_isInitialized)
		{
			result = new FBResult("", "FB is not initialized", null);
		}
		else if (_testUser == null)
		{
			result = new FBResult("{\"is_logged_in\":false}", "login refused", null);
		}
		else
		{
			if (!_isLoggedIn || _userId != _testUser.Id)
			{
				_tokenCount++;
				_isLoggedIn = true;
				_userId = _testUser.Id;
				_accessToken = "token-" + _testUser.Id + "-" + _tokenCount;
				_accessTokenExpiresAt = DateTime.UtcNow.AddDays(60);
			}
			result = new FBResult("{\"is_logged_in\":true,\"user_id\":" + Quote(_userId) + ",\"access_token\":" + Quote(_accessToken) + "}", null, null);
		}
		Answer(callback, result);
	}

	public static void Logout()
	{
		_isLoggedIn = false;
		_userId = "";
		_accessToken = "";
		_accessTokenExpiresAt = DateTime.MinValue;
	}

	// Answers "/me", "/{id}" (?fields=id,first_name,name,friends[.limit(n)][.fields(...)|{...}]),
	// "/me/friends" (?fields=...&limit=n) and "/{id}/picture" (?width=w&height=h).
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null)
	{
		if (!_isLoggedIn)
		{
			Answer(callback, new FBResult("", "not logged in", null));
			return;
		}
		if (method != HttpMethod.GET)
		{
			Answer(callback, new FBResult("", "only GET queries are answered", null));
			return;
		}
		string path = query ?? "";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		int questionMark = path.IndexOf('?');
		if (questionMark >= 0)
		{
			foreach (string pair in path.Substring(questionMark + 1).Split('&'))
			{
				int equals = pair.IndexOf('=');
				if (equals > 0)
				{
					parameters[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
				}
			}
			path = path.Substring(0, questionMark);
		}
		string[] segments = path.Trim('/').Split('/');
		string id = segments[0] == "me" ? _userId : segments[0];
		Person person = Find(id);
		List<Field> fields = null;
		string fieldText;
		if (parameters.TryGetValue("fields", out fieldText))
		{
			fields = ParseFields(fieldText);
		}

		if (segments.Length == 2 && segments[1] == "picture")
		{
			int width = ReadInt(parameters, "width", DefaultPictureSize);
			int height = ReadInt(parameters, "height", width);
			Texture2D picture = new Texture2D(width, height);
			picture.name = id + " picture";
			Answer(callback, new FBResult("", null, picture));
		}
		else if (person == null || id.Length == 0)
		{
			Answer(callback, new FBResult("", "unknown object: " + segments[0], null));
		}
		else if (segments.Length == 1)
		{
			Answer(callback, new FBResult(PersonJson(person, fields), null, null));
		}
		else if (segments.Length == 2 && segments[1] == "friends")
		{
			int limit = ReadInt(parameters, "limit", -1);
			Answer(callback, new FBResult(FriendsJson(person, fields, limit), null, null));
		}
		else
		{
			Answer(callback, new FBResult("", "unknown query: " + query, null));
		}
	}

	// Records the request; without recipients it goes to every friend, as if all were picked in the dialog.
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!_isLoggedIn)
		{
			Answer(callback, new FBResult("", "not logged in", null));
			return;
		}
		List<string> recipients = new List<string>();
		if (to != null)
		{
			recipients.AddRange(to);
		}
		else
		{
			foreach (Person friend in _testFriends)
			{
				recipients.Add(friend.Id);
			}
		}
		AppRequests.Add((message, recipients.ToArray(), title));
		StringBuilder json = new StringBuilder();
		json.Append("{\"request\":").Append(Quote(AppRequests.Count.ToString(CultureInfo.InvariantCulture))).Append(",\"to\":[");
		for (int i = 0; i < recipients.Count; i++)
		{
			json.Append(i > 0 ? "," : "").Append(Quote(recipients[i]));
		}
		json.Append("]}");
		Answer(callback, new FBResult(json.ToString(), null, null));
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null)
		{
			callback(result);
		}
	}

	static Person Find(string id)
	{
		if (_testUser != null && _testUser.Id == id)
		{
			return _testUser;
		}
		return _testFriends.Find(friend => friend.Id == id);
	}

	static string PersonJson(Person person, List<Field> fields)
	{
		if (fields == null)
		{
			fields = ParseFields("id,name");
		}
		StringBuilder json = new StringBuilder("{");
		foreach (Field field in fields)
		{
			string value;
			switch (field.Name)
			{
				case "id":
					value = Quote(person.Id);
					break;
				case "first_name":
				case "name":
					value = Quote(person.FirstName);
					break;
				case "friends":
					value = FriendsJson(person, field.Fields, field.Limit);
					break;
				default:
					continue;
			}
			json.Append(json.Length > 1 ? "," : "").Append(Quote(field.Name)).Append(':').Append(value);
		}
		return json.Append('}').ToString();
	}

	// Only the signed-in user's friends are known; anyone else has none.
	static string FriendsJson(Person person, List<Field> fields, int limit)
	{
		List<Person> friends = person == _testUser ? _testFriends : new List<Person>();
		StringBuilder json = new StringBuilder("{\"data\":[");
		int count = limit >= 0 ? Math.Min(limit, friends.Count) : friends.Count;
		for (int i = 0; i < count; i++)
		{
			json.Append(i > 0 ? "," : "").Append(PersonJson(friends[i], fields));
		}
		json.Append("],\"summary\":{\"total_count\":").Append(friends.Count.ToString(CultureInfo.InvariantCulture)).Append("}}");
		return json.ToString();
	}

	// Reads "a,b,friends.limit(10).fields(id,first_name)" or "a,friends{id,first_name}".
	static List<Field> ParseFields(string text)
	{
		List<Field> fields = new List<Field>();
		foreach (string part in SplitTopLevel(text, ','))
		{
			string item = part.Trim();
			if (item.Length == 0)
			{
				continue;
			}
			Field field = new Field();
			int brace = IndexOfTopLevel(item, '{');
			if (brace >= 0 && item.EndsWith("}"))
			{
				field.Fields = ParseFields(item.Substring(brace + 1, item.Length - brace - 2));
				item = item.Substring(0, brace);
			}
			List<string> pieces = SplitTopLevel(item, '.');
			field.Name = pieces[0].Trim();
			for (int i = 1; i < pieces.Count; i++)
			{
				string piece = pieces[i].Trim();
				int open = piece.IndexOf('(');
				if (open < 0 || !piece.EndsWith(")"))
				{
					continue;
				}
				string argument = piece.Substring(open + 1, piece.Length - open - 2);
				string modifier = piece.Substring(0, open);
				int limit;
				if (modifier == "limit" && int.TryParse(argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out limit))
				{
					field.Limit = limit;
				}
				else if (modifier == "fields")
				{
					field.Fields = ParseFields(argument);
				}
			}
			fields.Add(field);
		}
		return fields;
	}

	static List<string> SplitTopLevel(string text, char separator)
	{
		List<string> parts = new List<string>();
		int depth = 0;
		int start = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '(' || c == '{')
			{
				depth++;
			}
			else if (c == ')' || c == '}')
			{
				depth--;
			}
			else if (c == separator && depth == 0)
			{
				parts.Add(text.Substring(start, i - start));
				start = i + 1;
			}
		}
		parts.Add(text.Substring(start));
		return parts;
	}

	static int IndexOfTopLevel(string text, char wanted)
	{
		int depth = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == wanted && depth == 0)
			{
				return i;
			}
			if (c == '(' || c == '{')
			{
				depth++;
			}
			else if (c == ')' || c == '}')
			{
				depth--;
			}
		}
		return -1;
	}

	static int ReadInt(Dictionary<string, string> parameters, string key, int fallback)
	{
		string text;
		int value;
		if (parameters.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return fallback;
	}

	static string Quote(string text)
	{
		StringBuilder json = new StringBuilder("\"");
		foreach (char c in text ?? "")
		{
			switch (c)
			{
				case '"':
					json.Append("\\\"");
					break;
				case '\\':
					json.Append("\\\\");
					break;
				case '\n':
					json.Append("\\n");
					break;
				case '\r':
					json.Append("\\r");
					break;
				case '\t':
					json.Append("\\t");
					break;
				default:
					if (c < ' ')
					{
						json.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					}
					else
					{
						json.Append(c);
					}
					break;
			}
		}
		return json.Append('"').ToString();
	}
}
