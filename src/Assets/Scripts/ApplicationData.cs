/*
 * Holds the mogumon, food and item catalogues plus a keyed string table, and builds dialog text
 * from them. The two loaders fill the private collections, and every Get method scans those
 * collections, so both loaders must run before any lookup. A failed lookup returns a shared static
 * dummy instead of null. The text builders join string-table entries chosen by a level or by
 * attribute digits.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Linq;
using UnityEngine;

using Common;

public class ApplicationData {
	/// <summary>
	/// Each list is replaced whole by LoadApplicationData and keeps file order, so lookups return
	/// the first entry whose Index matches.
	/// </summary>
	private ArrayList mogumons;
	private ArrayList foods;
	private ArrayList items;
	private Hashtable stringTable;

	public MapPlaceData MapData = new MapPlaceData();

	public ApplicationData() {
	}

	// XML参考用ダミーデータ.
	private static readonly Mogumon nullMogumon = new Mogumon();
	private static readonly GameFood nullFood = new GameFood();
	private static readonly GameItem nullItem = new GameItem();

	/// <summary>
	/// This does two lookups: the entry for index, then the entry named by its NextEvoIndex. When
	/// index is missing, the dummy's NextEvoIndex is the one looked up.
	/// </summary>
	public Mogumon GetEvolveMogumonData(int index) {
		return GetMogumonData(GetMogumonData(index).NextEvoIndex);
	}

	public Mogumon GetSpecialEvolveMogumonData(int index) {
		return GetMogumonData(GetMogumonData(index).NextSpecialEvoIndex);
	}
	
	/// <summary>
	/// The scan is linear, and every miss returns the same dummy object, so a change to it is seen
	/// by all later misses.
	/// </summary>
	public GameItem GetGameItem(int index) {
		foreach (GameItem MyGameItem in items) {
			if (MyGameItem.Index == index) {
				return MyGameItem;
			}
		}
		return nullItem;
	}

	public GameFood GetGameFood(int index) {
		foreach (GameFood MyGameFood in foods) {
			if (MyGameFood.Index == index) {
				return MyGameFood;
			}
		}
		return nullFood;
	}

	public Mogumon GetMogumonData(int index) {
		foreach (Mogumon MyMogumon in mogumons) {
			if (MyMogumon.Index == index) {
				return MyMogumon;
			}
		}
		return nullMogumon;
	}
	
	/// <summary>
	/// A missing key yields an empty string rather than an exception, so the builders below
	/// silently drop absent entries.
	/// </summary>
	public string GetString(string key) {
		if (!stringTable.ContainsKey(key)) {
			return string.Empty;
		}
		return stringTable[key] as string;
	}

	/// <summary>
	/// Step0 is always added, plus one step per level up to 3. For example, level 2 gives
	/// step0+step1+step2, levels of 0 or below give step0 only, and levels above 3 give the same as
	/// 3.
	/// </summary>
	public string GetReachableString(int level) {

		StringBuilder sb = new StringBuilder();
		sb.Append(GetString("moguDialog.placeStep0"));

		if (level >= 1) {
			sb.Append(GetString("moguDialog.placeStep1"));
		}

		if (level >= 2) {
			sb.Append(GetString("moguDialog.placeStep2"));
		}

		if (level >= 3) {
			sb.Append(GetString("moguDialog.placeStep3"));
		}

		return sb.ToString();
	}

	/// <summary>
	/// The value is read as two decimal digits: the tens digit picks a comment1 phrase and the ones
	/// digit picks a comment2 phrase, wrapped in head and tail. For example, 23 gives
	/// head+comment1Slim+comment2Stamina+tail.
	/// </summary>
	public string GetSkillString(int attrValue) {
		if (attrValue==0) {
			return GetString("moguDialog.commentNone");
		}
		int tens = attrValue / 10;
		int ones = attrValue % 10;
		
		StringBuilder sb = new StringBuilder();
		sb.Append(GetString("moguDialog.commentHead"));
		
		// Equal digits skip the first phrase, so 44 gives head+comment2Sweet+tail. A tens digit of
		// 0 with a nonzero ones digit, such as 5, adds commentNone first. Digits above 6 match no
		// case and add nothing.
		if (tens != ones) {
			switch(tens) {
			case 0:
				sb.Append(GetString("moguDialog.commentNone"));
				break;
			case 1:
				sb.Append(GetString("moguDialog.comment1Home"));
				break;
			case 2:
				sb.Append(GetString("moguDialog.comment1Slim"));
				break;
			case 3:
				sb.Append(GetString("moguDialog.comment1Stamina"));
				break;
			case 4:
				sb.Append(GetString("moguDialog.comment1Sweet"));
				break;
			case 5:
				sb.Append(GetString("moguDialog.comment1Spicy"));
				break;
			case 6:
				sb.Append(GetString("moguDialog.comment1Rich"));
				break;
			}
		}
		
		switch(ones) {
		case 0:
			sb.Append(GetString("moguDialog.commentNone"));
			break;
		case 1:
			sb.Append(GetString("moguDialog.comment2Home"));
			break;
		case 2:
			sb.Append(GetString("moguDialog.comment2Slim"));
			break;
		case 3:
			sb.Append(GetString("moguDialog.comment2Stamina"));
			break;
		case 4:
			sb.Append(GetString("moguDialog.comment2Sweet"));
			break;
		case 5:
			sb.Append(GetString("moguDialog.comment2Spicy"));
			break;
		case 6:
			sb.Append(GetString("moguDialog.comment2Rich"));
			break;
		}
		sb.Append(GetString("moguDialog.commentTail"));
		
		return sb.ToString();
	}

	public void LoadStringTable (string path) {
		SimplePropertyReader propertyReader = new SimplePropertyReader ();
		stringTable = propertyReader.Read (path);
	}

	/// <summary>
	/// Three XML assets share one layout: each item child under a top-level items element becomes a
	/// record built from its index, name, image and values attributes and its inner text. A missing
	/// attribute or a non-numeric index throws, and any list loaded before that point has already
	/// been replaced. Items load before foods.
	/// </summary>
	public void LoadApplicationData (string mogumonsPath, string foodsPath, string itemsPath) {

		// もぐもぐー
		{
			TextAsset textAsset = LocalResourceManager.Load(mogumonsPath) as TextAsset;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);

			mogumons = new ArrayList();

			foreach(XmlNode node in doc.ChildNodes) {
				if (node.Name != "items") continue;
				foreach(XmlNode item in node.ChildNodes)
				{
					if (item.Name != "item") continue;

					Mogumon mogumon = new Mogumon();
					mogumon.Index = int.Parse(item.Attributes["index"].Value);
					mogumon.Name = item.Attributes["name"].Value;
					mogumon.Image = item.Attributes["image"].Value;
					mogumon.Values = item.Attributes["values"].Value;
					mogumon.Text = item.InnerText;
					
					mogumons.Add(mogumon);
				}
			}
		}
		// おやつ
		{
			TextAsset textAsset = LocalResourceManager.Load(itemsPath) as TextAsset;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);

			items = new ArrayList();
			
			foreach(XmlNode node in doc.ChildNodes) {
				if (node.Name != "items") continue;
				foreach(XmlNode item in node.ChildNodes)
				{
					if (item.Name != "item") continue;
					
					GameItem gameItem = new GameItem();
					gameItem.Index = int.Parse(item.Attributes["index"].Value);
					gameItem.Name = item.Attributes["name"].Value;
					gameItem.Image = item.Attributes["image"].Value;
					gameItem.Values = item.Attributes["values"].Value;
					gameItem.Text = item.InnerText;

					items.Add(gameItem);
				}
			}
		}

		// 食事
		{
			TextAsset textAsset = LocalResourceManager.Load(foodsPath) as TextAsset;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			
			foods = new ArrayList();

			foreach(XmlNode node in doc.ChildNodes) {
				if (node.Name != "items") continue;
				foreach(XmlNode item in node.ChildNodes)
				{
					if (item.Name != "item") continue;
					
					GameFood gameFood = new GameFood();
					gameFood.Index = int.Parse(item.Attributes["index"].Value);
					gameFood.Name = item.Attributes["name"].Value;
					gameFood.Image = item.Attributes["image"].Value;
					gameFood.Values = item.Attributes["values"].Value;
					gameFood.Text = item.InnerText;

					foods.Add(gameFood);
				}
			}
		}

	}
}
