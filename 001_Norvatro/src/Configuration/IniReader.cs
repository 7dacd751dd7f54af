using System;
using System.IO;

namespace Norvatro.Configuration
{
	/// <summary>
	/// Reads values from an INI file as GetPrivateProfileString does: sections and keys match
	/// without case, values are trimmed, a missing file, section or key gives the default.
	/// </summary>
	public class IniReader
	{
		string path;

		public IniReader(string path)
		{
			this.path = path;
		}

		public string ReadString(string section, string key, string defaultValue)
		{
			if (!File.Exists(path))
				return defaultValue;
			bool inSection = false;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
				else if (inSection && line.IndexOf('=') > 0
					&& string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
					return line.Substring(line.IndexOf('=') + 1).Trim();
			}
			return defaultValue;
		}
	}
}
