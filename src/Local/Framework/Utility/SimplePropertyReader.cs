/*
 * Reads a text resource line by line and keeps the lines that start with a quoted key, an equals
 * sign, a quoted value and a semicolon. The text inside the quotes is stored as written, with
 * escapes left undecoded, and a repeated key keeps its last value.
 */
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// "key" = "value"; 形式 (Apple の .strings) の文字列表を読む.
/// </summary>
public class SimplePropertyReader {
	private static readonly Regex entryPattern = new Regex("^\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*=\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*;");

	public Hashtable Read(string path) {
		Hashtable table = new Hashtable();
		TextAsset textAsset = LocalResourceManager.Load(path) as TextAsset;
		using (StringReader reader = new StringReader(textAsset.text)) {
			string line;
			while ((line = reader.ReadLine()) != null) {
				Match m = entryPattern.Match(line);
				if (m.Success) {
					table[m.Groups[1].Value] = m.Groups[2].Value;
				}
			}
		}
		return table;
	}
}
