// Stand-in for the Windows INI calls (kernel32's GetPrivateProfileString and
// WritePrivateProfileString), which exist on Windows only: a managed reader and writer of the
// same "[section]" and "key=value" file.
#if !WINDOWS
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LinkedinLeadExtractor
{
	public partial class LinkedinLeadExtractor
	{
		/// <summary>
		/// Copies the value (or the default) into retVal, at most retVal.Length - 1 bytes and a
		/// terminating zero, and returns the number of bytes copied.
		/// </summary>
		private static int GetPrivateProfileString(string section, string key, string def, byte[] retVal, int size, string filePath)
		{
			string value = def ?? "";
			List<string> lines = ReadProfile(filePath);
			int index = FindProfileKey(lines, section, key);
			if (index >= 0)
			{
				value = lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
			}
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			int count = Math.Min(bytes.Length, Math.Min(size, retVal.Length) - 1);
			Array.Copy(bytes, retVal, count);
			retVal[count] = 0;
			return count;
		}

		private static long WritePrivateProfileString(string section, string key, string val, string filePath)
		{
			List<string> lines = ReadProfile(filePath);
			int index = FindProfileKey(lines, section, key);
			if (index >= 0)
			{
				lines[index] = key + "=" + val;
			}
			else
			{
				int sectionIndex = lines.FindIndex(line => line.Trim().Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase));
				if (sectionIndex < 0)
				{
					lines.Add("[" + section + "]");
					sectionIndex = lines.Count - 1;
				}
				lines.Insert(sectionIndex + 1, key + "=" + val);
			}
			File.WriteAllLines(filePath, lines);
			return 1;
		}

		private static List<string> ReadProfile(string filePath)
		{
			return File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath)) : new List<string>();
		}

		private static int FindProfileKey(List<string> lines, string section, string key)
		{
			bool inSection = false;
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("["))
				{
					inSection = line.Equals("[" + section + "]", StringComparison.OrdinalIgnoreCase);
				}
				else if (inSection && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}
	}
}
#endif
