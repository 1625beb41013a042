// Stands in for the Parse Unity SDK's ParseQuery<T>: conditions, order, skip and limit, evaluated for real on
// the records of the in-memory ParseStore. Each call returns a new query; the tasks are already complete.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string _className;
		readonly List<Func<Dictionary<string, object>, bool>> _conditions = new List<Func<Dictionary<string, object>, bool>>();
		readonly List<KeyValuePair<string, bool>> _order = new List<KeyValuePair<string, bool>>();
		int _skip;
		/// <summary>
		/// A limit of -1 means no limit, so a query without Limit returns every match here, unlike
		/// the Parse server, which returns at most 100 results by default.
		/// </summary>
		int _limit = -1;

		public ParseQuery(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				throw new ArgumentException("A ParseQuery needs a class name.", "className");
			}
			_className = className;
		}

		ParseQuery<T> Copy()
		{
			ParseQuery<T> copy = new ParseQuery<T>(_className);
			copy._conditions.AddRange(_conditions);
			copy._order.AddRange(_order);
			copy._skip = _skip;
			copy._limit = _limit;
			return copy;
		}

		ParseQuery<T> With(Func<Dictionary<string, object>, bool> condition)
		{
			ParseQuery<T> copy = Copy();
			copy._conditions.Add(condition);
			return copy;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return With(data =>
			{
				object stored;
				return data.TryGetValue(key, out stored) ? AreEqual(stored, value) : value == null;
			});
		}

		public ParseQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
		{
			return With(data =>
			{
				object stored;
				return data.TryGetValue(key, out stored) && IsComparable(stored, value) && Compare(stored, value) >= 0;
			});
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			List<object> allowed = new List<object>();
			foreach (TIn value in values)
			{
				allowed.Add(value);
			}
			return With(data =>
			{
				object stored;
				if (!data.TryGetValue(key, out stored))
				{
					return false;
				}
				foreach (object value in allowed)
				{
					if (AreEqual(stored, value))
					{
						return true;
					}
				}
				return false;
			});
		}

		public ParseQuery<T> OrderByDescending(string key)
		{
			ParseQuery<T> copy = Copy();
			copy._order.Clear();
			copy._order.Add(new KeyValuePair<string, bool>(key, true));
			return copy;
		}

		public ParseQuery<T> Skip(int count)
		{
			ParseQuery<T> copy = Copy();
			copy._skip = count;
			return copy;
		}

		public ParseQuery<T> Limit(int count)
		{
			ParseQuery<T> copy = Copy();
			copy._limit = count;
			return copy;
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			List<T> found = new List<T>();
			foreach (ParseStore.Record record in Run(true))
			{
				found.Add((T)ParseObject.FromRecord(_className, record));
			}
			return Task.FromResult<IEnumerable<T>>(found);
		}

		// As on the server: no match is an error (ObjectNotFound), which fails the task.
		public Task<T> FirstAsync()
		{
			List<ParseStore.Record> records = Run(true);
			if (records.Count == 0)
			{
				return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No " + _className + " matches the query."));
			}
			return Task.FromResult((T)ParseObject.FromRecord(_className, records[0]));
		}

		// Counts every match: order, skip and limit do not apply.
		public Task<int> CountAsync()
		{
			return Task.FromResult(Run(false).Count);
		}

		List<ParseStore.Record> Run(bool page)
		{
			List<ParseStore.Record> matches = new List<ParseStore.Record>();
			foreach (ParseStore.Record record in ParseStore.All(_className))
			{
				if (_conditions.TrueForAll(condition => condition(record.Data)))
				{
					matches.Add(record);
				}
			}
			if (!page)
			{
				return matches;
			}
			// A stable sort: records that tie stay in the order they were created.
			List<KeyValuePair<int, ParseStore.Record>> indexed = new List<KeyValuePair<int, ParseStore.Record>>();
			for (int i = 0; i < matches.Count; i++)
			{
				indexed.Add(new KeyValuePair<int, ParseStore.Record>(i, matches[i]));
			}
			indexed.Sort((a, b) =>
			{
				int result = CompareByOrder(a.Value, b.Value);
				return result != 0 ? result : a.Key.CompareTo(b.Key);
			});
			List<ParseStore.Record> paged = new List<ParseStore.Record>();
			for (int i = Math.Max(0, _skip); i < indexed.Count; i++)
			{
				if (_limit >= 0 && paged.Count >= _limit)
				{
					break;
				}
				paged.Add(indexed[i].Value);
			}
			return paged;
		}

		// A record without the key sorts below every value.
		int CompareByOrder(ParseStore.Record a, ParseStore.Record b)
		{
			foreach (KeyValuePair<string, bool> order in _order)
			{
				object valueA;
				object valueB;
				bool hasA = a.Data.TryGetValue(order.Key, out valueA) && valueA != null;
				bool hasB = b.Data.TryGetValue(order.Key, out valueB) && valueB != null;
				int result;
				if (hasA && hasB)
				{
					result = IsComparable(valueA, valueB) ? Compare(valueA, valueB) : 0;
				}
				else
				{
					result = hasA.CompareTo(hasB);
				}
				if (result != 0)
				{
					return order.Value ? -result : result;
				}
			}
			return 0;
		}

		static bool AreEqual(object a, object b)
		{
			if (ParseObject.IsNumber(a) && ParseObject.IsNumber(b))
			{
				return Compare(a, b) == 0;
			}
			return Equals(a, b);
		}

		static bool IsComparable(object a, object b)
		{
			if (a == null || b == null)
			{
				return false;
			}
			if (ParseObject.IsNumber(a) && ParseObject.IsNumber(b))
			{
				return true;
			}
			return a.GetType() == b.GetType() && a is IComparable;
		}

		static int Compare(object a, object b)
		{
			if (ParseObject.IsNumber(a) && ParseObject.IsNumber(b))
			{
				return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			}
			if (a is string)
			{
				return string.CompareOrdinal((string)a, (string)b);
			}
			return ((IComparable)a).CompareTo(b);
		}
	}
}
