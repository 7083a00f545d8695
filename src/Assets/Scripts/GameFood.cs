/*
 * Holds one food or special-item record, filling its stats from a comma-separated string.
 */
using System;
using System.Xml.XPath;

public class GameFood {
	public int Index;
	public string Name;
	public string Image;
	private string values;
	public string Text;
	
	public int Home;
	public int Slim;
	public int Stamina;
	public int Sweet;
	public int Spicy;
	public int Rich;

	public int Manzoku;
	public int Rare;
	public int Price;
	
	/// <summary>
	/// The split at index 71 makes each record exactly one of food or special item.
	/// </summary>
	public bool IsFood
	{
		get {
			return Index < 71;
		}
	}
	
	public bool IsSpecialItem
	{
		get {
			return Index >= 71;
		}
	}
	
	/// <summary>
	/// Fields are read in order from Home to Price; with fewer than nine, only the raw string is
	/// stored and the stats stay unchanged.
	/// </summary>
	public string Values
	{
		set {
			values = value;
			string[] array = values.Split(',');
			if (array.Length < 9) {
				return;
			}
			Home = int.Parse(array[0]);
			Slim = int.Parse(array[1]);
			Stamina = int.Parse(array[2]);
			Sweet = int.Parse(array[3]);
			Spicy = int.Parse(array[4]);
			Rich = int.Parse(array[5]);
			Manzoku = int.Parse(array[6]);
			
			Rare = int.Parse (array [7]);
			Price = int.Parse (array [8]);
		}
	}
}
