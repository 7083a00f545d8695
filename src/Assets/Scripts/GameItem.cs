/*
 * Holds one item record whose setters parse text into numbers.
 */
using System;
using System.Xml.XPath;
using System.Text.RegularExpressions;

public class GameItem {
	public int Index;
	public string Name;
	public string Text;
	public int ItemEffect;
	public int ItemTeku;
	public int ImageId;

	public string Image
	{
		set {
			// Takes the first run of digits, so "item12" gives 12.
			Regex r = new Regex(@"(?<n>\d+)");
			Match m = r.Match(value);
			ImageId = int.Parse(m.Groups["n"].Value);
		}
	}
	
	public string Values
	{
		set {
			string[] array = value.Split(',');
			// With fewer than two fields, the previous values stay.
			if (array.Length <2) {
				return;
			}
			ItemEffect = int.Parse(array[0]);
			ItemTeku = int.Parse(array[1]);
		}
	}
}
