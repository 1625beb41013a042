// Stands in for the Parse Unity SDK's ParseException: the error a failed task carries.
using System;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode
		{
			OtherCause = -1,
			ObjectNotFound = 101,
			InvalidSessionToken = 209
		}

		public ErrorCode Code { get; private set; }

		public ParseException(ErrorCode code, string message)
			: base(message)
		{
			Code = code;
		}
	}
}
