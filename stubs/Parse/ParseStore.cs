// Stands in for the Parse server (parse.com) behind the Parse Unity SDK: a plain in-memory table of saved
// records per class, so that what the game saves can be queried back in the same run. Tests clear it with Reset().
using System;
using System.Collections.Generic;

namespace Parse
{
	public static class ParseStore
	{
		internal class Record
		{
			public string ObjectId;
			public Dictionary<string, object> Data = new Dictionary<string, object>();
			public DateTime CreatedAt;
			public DateTime UpdatedAt;
			public long Order;
			public string FacebookId;
		}

		static readonly object _lock = new object();
		static readonly Dictionary<string, Dictionary<string, Record>> _classes = new Dictionary<string, Dictionary<string, Record>>();
		static long _nextId = 1;

		// Clears every class table, logs the current user out and forgets what was tracked.
		public static void Reset()
		{
			lock (_lock)
			{
				_classes.Clear();
				_nextId = 1;
			}
			ParseUser.LogOut();
		}

		static Dictionary<string, Record> Table(string className)
		{
			Dictionary<string, Record> table;
			if (!_classes.TryGetValue(className, out table))
			{
				table = new Dictionary<string, Record>();
				_classes[className] = table;
			}
			return table;
		}

		// Inserts a new record and returns its id.
		internal static Record Insert(string className, Dictionary<string, object> data)
		{
			lock (_lock)
			{
				long order = _nextId++;
				Record record = new Record();
				record.ObjectId = order.ToString("D10");
				record.Data = new Dictionary<string, object>(data);
				record.CreatedAt = DateTime.UtcNow;
				record.UpdatedAt = record.CreatedAt;
				record.Order = order;
				Table(className)[record.ObjectId] = record;
				return Copy(record);
			}
		}

		// Writes the changed keys and removes the removed keys of a stored record; null when it is gone.
		internal static Record Update(string className, string objectId, Dictionary<string, object> changed, IEnumerable<string> removed)
		{
			lock (_lock)
			{
				Record record;
				if (!Table(className).TryGetValue(objectId, out record))
				{
					return null;
				}
				foreach (string key in removed)
				{
					record.Data.Remove(key);
				}
				foreach (KeyValuePair<string, object> pair in changed)
				{
					record.Data[pair.Key] = pair.Value;
				}
				record.UpdatedAt = DateTime.UtcNow;
				return Copy(record);
			}
		}

		internal static bool Delete(string className, string objectId)
		{
			lock (_lock)
			{
				return Table(className).Remove(objectId);
			}
		}

		// Copies of every record of a class, in the order they were created.
		internal static List<Record> All(string className)
		{
			lock (_lock)
			{
				List<Record> records = new List<Record>();
				foreach (Record record in Table(className).Values)
				{
					records.Add(Copy(record));
				}
				records.Sort((a, b) => a.Order.CompareTo(b.Order));
				return records;
			}
		}

		internal static Record FindByFacebookId(string className, string facebookId)
		{
			lock (_lock)
			{
				foreach (Record record in Table(className).Values)
				{
					if (record.FacebookId == facebookId)
					{
						return Copy(record);
					}
				}
				return null;
			}
		}

		internal static void LinkFacebookId(string className, string objectId, string facebookId)
		{
			lock (_lock)
			{
				Record record;
				if (Table(className).TryGetValue(objectId, out record))
				{
					record.FacebookId = facebookId;
				}
			}
		}

		static Record Copy(Record record)
		{
			Record copy = new Record();
			copy.ObjectId = record.ObjectId;
			copy.Data = new Dictionary<string, object>(record.Data);
			copy.CreatedAt = record.CreatedAt;
			copy.UpdatedAt = record.UpdatedAt;
			copy.Order = record.Order;
			copy.FacebookId = record.FacebookId;
			return copy;
		}
	}
}
