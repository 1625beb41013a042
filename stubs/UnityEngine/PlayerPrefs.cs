// Stand-in for UnityEngine.PlayerPrefs: a real key/value store kept in a file, so progress survives a restart
// of the host. The file is $CAVEUP_PLAYERPREFS, else ~/.caveup/playerprefs.txt; after EngineLoop.ResetWorld
// (tests) the store is fresh and kept in memory only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _path;

		static Dictionary<string, string> values
		{
			get
			{
				if (_values == null)
					Load(Environment.GetEnvironmentVariable("CAVEUP_PLAYERPREFS")
						?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".caveup", "playerprefs.txt"));
				return _values;
			}
		}

		static void Load(string path)
		{
			_path = path;
			_values = new Dictionary<string, string>();
			if (!File.Exists(path))
				return;
			foreach (var line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
			}
		}

		public static void Save()
		{
			if (_path == null || _values == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
			File.WriteAllLines(_path, _values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}

		/// <summary>
		/// Saves on every change; Unity keeps changes in memory until Save or quit.
		/// </summary>
		static void Set(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		/// <summary>
		/// Every value is kept as text, so a string that parses as an integer is returned here,
		/// unlike Unity, which gives the default for a key of another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			string s;
			int v;
			return values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string s;
			return values.TryGetValue(key, out s) ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		internal static void Reset()
		{
			_path = null;
			_values = new Dictionary<string, string>();
		}
	}
}
