// Stands in for the Parse Unity SDK's ParseFacebookUtils: signs in the ParseUser linked to a Facebook id,
// creating and linking a new one in the in-memory ParseStore the first time that id is seen.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseFacebookUtils
	{
		public static Task<ParseUser> LogInAsync(string facebookId, string accessToken, DateTime expiration)
		{
			if (string.IsNullOrEmpty(facebookId) || string.IsNullOrEmpty(accessToken))
			{
				return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.OtherCause, "A Facebook id and access token are needed to log in."));
			}
			if (expiration.ToUniversalTime() <= DateTime.UtcNow)
			{
				return Task.FromException<ParseUser>(new ParseException(ParseException.ErrorCode.InvalidSessionToken, "The Facebook access token has expired."));
			}
			ParseStore.Record record = ParseStore.FindByFacebookId(ParseUser.UserClassName, facebookId);
			if (record == null)
			{
				record = ParseStore.Insert(ParseUser.UserClassName, new Dictionary<string, object>());
				ParseStore.LinkFacebookId(ParseUser.UserClassName, record.ObjectId, facebookId);
			}
			ParseUser user = new ParseUser();
			user.Load(record);
			ParseUser.SetCurrentUser(user);
			return Task.FromResult(user);
		}
	}
}
