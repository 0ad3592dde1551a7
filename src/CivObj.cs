/*
 * Holds the game's data types. CivObj is one building, resource, upgrade or unit, built from a
 * one-line spec. RowData binds a UI row's child objects to its fields by name. The small holder
 * classes carry counters that Game reads and writes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class CivObj
{
	public string id, name, type, subType = "normal", place = "home", alignment = "player", needs;
	public float owned, DurationQuantity, duration, timer, strength = 1;
	public bool safe;
	public CivObj storage;
	public Sprite image;
	public Dictionary<string, float> cost = new Dictionary<string, float>();

	public CivObj(string spec)
	{
		var words = spec.Split(' ');
		type = words[0];
		name = id = words[1];
		// Words after the id come in resource–amount pairs, so "unit soldier unemployed 1 metal 2"
		// costs one unemployed and two metal.
		for(var index = 2; index < words.Length; index += 2) cost[words[index]] = float.Parse(words[index + 1]);
	}

	public bool HasTimer => duration > 0;
	public virtual bool vulnerable() => !safe && place == "home";
	public virtual float Duration() => timer;
	/// <summary>
	/// No storage means no cap. Barn storage allows 200 plus 200 per barn, so 2 barns give 600;
	/// other storage allows 5 per owned, so 3 graveyards give 15.
	/// </summary>
	public virtual float limit() => storage == null ? float.MaxValue : storage.id == "barn" ? 200 + storage.owned * 200 : storage.owned * 5;
	public virtual void init(float n)
	{
		owned = n;
		timer = DurationQuantity = 0;
	}
}

public class RowData
{
	public GameObject Row;
	public Text Name, Top, Value, PurchaseValuePText;
	public Image Image, PurchaseButtonIcon;
	public Button PurchaseButtonP, PurchaseButtonN;

	public RowData(GameObject row)
	{
		Row = row;
		// Skip(1) leaves out the first field reflection returns. Each remaining field is filled
		// from the direct child of the row whose name equals the field's name.
		foreach(var field in GetType().GetFields().Skip(1)) field.SetValue(this, row.transform.Find(field.Name).GetComponent(field.FieldType));
	}
}

public class PopulationClass { public float current; }
public class WonderClass { public float progress; }
public class RaidingClass { public float plunder; }

public class TraderClass { public RowData Row; public CivObj resource; }

public class Crew
{
	public string Tag = Saver.Get("CrewTag");
	public List<string> Members => GameServer.Members(Tag);
}

public static class App { public static Product[] IAPProducts = Billing.Products; }
public static class TownNames { public static string[] Names = { "Oakvale", "Ashford", "Millhaven", "Ravenmoor" }; }
public static class RulerNames { public static string[] Names = { "Aldric", "Brenna", "Cedric", "Dagny" }; }
