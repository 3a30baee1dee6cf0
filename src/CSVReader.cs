/*
 * Loads a CSV text asset from Resources and returns a table keyed by the first column, with each
 * row mapping header names to cell text. Lines split on any line-break style, and cells split only
 * on commas outside quotes. Columns whose lower-cased name is in excludedHeaders are dropped, and
 * numeric cells are rewritten through int or float parsing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CSVReader
{
	/// <summary>
	/// Matches a comma only when an even number of quote marks follow it, that is, when the comma
	/// is not inside a quoted field.
	/// </summary>
	static string SPLIT_RE = ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";
	static string LINE_SPLIT_RE = "\\r\\n|\\n\\r|\\n|\\r";
	static char[] TRIM_CHARS = { '"' };

	static string[] excludedKeys = new string[0];
	static string[] excludedHeaders = new string[] { "notes" };

	public static Dictionary<string, Dictionary<string, string>> Read(string file)
	{
		Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();

		TextAsset asset = Resources.Load(file) as TextAsset;

		string[] lines = Regex.Split(asset.text, LINE_SPLIT_RE);

		// An empty file, or one with only a header, gives an empty table.
		if(lines.Length <= 1)
		{
			return result;
		}

		string[] header = Regex.Split(lines[0], SPLIT_RE);

		for(int i = 1; i < lines.Length; i++)
		{
			string[] values = Regex.Split(lines[i], SPLIT_RE);
			if(values.Length == 0 || values[0] == string.Empty)
			{
				continue;
			}

			string key = values[0];
			if(!CheckIsValidKey(key))
			{
				continue;
			}

			Dictionary<string, string> entry = new Dictionary<string, string>();

			// Stops at the shorter of the header and the row, so a short row simply lacks the
			// later columns.
			for(int j = 1; j < header.Length && j < values.Length; j++)
			{
				if(!CheckIsValidHeader(header[j]))
				{
					continue;
				}

				string value = values[j];
				// Turns a literal backslash followed by n into a real line break, then strips
				// surrounding quotes and any remaining backslashes.
				value = value.Replace("\\n", "\n");
				value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", string.Empty);

				string finalValue = value;
				int intValue;
				float floatValue;
				// Example: the cell 007 parses as int 7 and is stored as 7.
				if(int.TryParse(value, out intValue))
				{
					finalValue = intValue.ToString();
				}
				else if(float.TryParse(value, out floatValue))
				{
					finalValue = floatValue.ToString();
				}

				entry[header[j]] = finalValue;
			}

			// Add throws if two rows share the same first cell.
			result.Add(key, entry);
		}

		return result;
	}

	static bool CheckIsValidKey(string key)
	{
		// With excludedKeys empty, every key passes.
		if(excludedKeys.Length == 0)
		{
			return true;
		}

		if(Array.Exists(excludedKeys, element => element == key.ToLower()))
		{
			return false;
		}
		return true;
	}

	static bool CheckIsValidHeader(string header)
	{
		if(excludedHeaders.Length == 0)
		{
			return true;
		}

		if(Array.Exists(excludedHeaders, element => element == header.ToLower()))
		{
			return false;
		}
		return true;
	}
}
