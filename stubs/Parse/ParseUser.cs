// Stands in for the Parse Unity SDK's ParseUser: the "_User" class, the signed-in user and the user query.
namespace Parse
{
	public class ParseUser : ParseObject
	{
		internal const string UserClassName = "_User";

		static ParseUser _currentUser;

		public ParseUser()
			: base(UserClassName)
		{
		}

		public static ParseUser CurrentUser
		{
			get { return _currentUser; }
		}

		public static ParseQuery<ParseUser> Query
		{
			get { return new ParseQuery<ParseUser>(UserClassName); }
		}

		public static void LogOut()
		{
			_currentUser = null;
		}

		internal static void SetCurrentUser(ParseUser user)
		{
			_currentUser = user;
		}
	}
}
