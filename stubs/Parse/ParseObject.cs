// Stands in for the Parse Unity SDK's ParseObject: a record of a class with keyed values, saved to and
// deleted from the in-memory ParseStore through tasks that are already complete.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		readonly string _className;
		readonly Dictionary<string, object> _data = new Dictionary<string, object>();
		readonly HashSet<string> _changedKeys = new HashSet<string>();
		readonly HashSet<string> _removedKeys = new HashSet<string>();
		string _objectId;
		DateTime? _createdAt;
		DateTime? _updatedAt;

		public ParseObject(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				throw new ArgumentException("A ParseObject needs a class name.", "className");
			}
			_className = className;
		}

		public string ObjectId
		{
			get { return _objectId; }
		}

		public DateTime? CreatedAt
		{
			get { return _createdAt; }
		}

		public DateTime? UpdatedAt
		{
			get { return _updatedAt; }
		}

		public ICollection<string> Keys
		{
			get { return _data.Keys; }
		}

		public object this[string key]
		{
			get
			{
				object value;
				if (!_data.TryGetValue(key, out value))
				{
					throw new KeyNotFoundException("Key \"" + key + "\" is not in the ParseObject.");
				}
				return value;
			}
			set
			{
				_data[key] = value;
				_changedKeys.Add(key);
				_removedKeys.Remove(key);
			}
		}

		public bool ContainsKey(string key)
		{
			return _data.ContainsKey(key);
		}

		public T Get<T>(string key)
		{
			return ConvertTo<T>(this[key]);
		}

		public bool TryGetValue<T>(string key, out T result)
		{
			object value;
			if (_data.TryGetValue(key, out value))
			{
				try
				{
					result = ConvertTo<T>(value);
					return true;
				}
				catch (InvalidCastException)
				{
				}
			}
			result = default(T);
			return false;
		}

		public void Remove(string key)
		{
			if (_data.Remove(key))
			{
				_changedKeys.Remove(key);
				_removedKeys.Add(key);
			}
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		// A new object gets an id and a copy in the store; a saved one has its changes written to its stored record.
		public Task SaveAsync()
		{
			ParseStore.Record record;
			if (_objectId == null)
			{
				record = ParseStore.Insert(_className, _data);
			}
			else
			{
				Dictionary<string, object> changed = new Dictionary<string, object>();
				foreach (string key in _changedKeys)
				{
					changed[key] = _data[key];
				}
				record = ParseStore.Update(_className, _objectId, changed, _removedKeys);
				if (record == null)
				{
					return Task.FromException(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No " + _className + " with id " + _objectId + " to update."));
				}
			}
			_objectId = record.ObjectId;
			_createdAt = record.CreatedAt;
			_updatedAt = record.UpdatedAt;
			_changedKeys.Clear();
			_removedKeys.Clear();
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			if (_objectId != null && !ParseStore.Delete(_className, _objectId))
			{
				return Task.FromException(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No " + _className + " with id " + _objectId + " to delete."));
			}
			return Task.CompletedTask;
		}

		// Builds the object a query hands back from a stored record (users come back as ParseUser).
		internal static ParseObject FromRecord(string className, ParseStore.Record record)
		{
			ParseObject obj = className == ParseUser.UserClassName ? new ParseUser() : new ParseObject(className);
			obj.Load(record);
			return obj;
		}

		internal void Load(ParseStore.Record record)
		{
			_data.Clear();
			foreach (KeyValuePair<string, object> pair in record.Data)
			{
				_data[pair.Key] = pair.Value;
			}
			_objectId = record.ObjectId;
			_createdAt = record.CreatedAt;
			_updatedAt = record.UpdatedAt;
			_changedKeys.Clear();
			_removedKeys.Clear();
		}

		// Stored numbers may be of any numeric type: read them as the numeric type asked for.
		internal static T ConvertTo<T>(object value)
		{
			if (value is T)
			{
				return (T)value;
			}
			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (value == null)
			{
				if (default(T) == null)
				{
					return default(T);
				}
				throw new InvalidCastException("Cannot read null as " + typeof(T).Name + ".");
			}
			if (IsNumber(value) && IsNumberType(target))
			{
				return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			// A stored list or dictionary is never converted to another element type here. The
			// Parse SDK wraps it as the type asked for.
			throw new InvalidCastException("Cannot read a " + value.GetType().Name + " as " + typeof(T).Name + ".");
		}

		internal static bool IsNumber(object value)
		{
			return value != null && IsNumberType(value.GetType());
		}

		static bool IsNumberType(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}
	}
}
