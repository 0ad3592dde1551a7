// Stand-in for the host (the Unity player), the start command: builds the scene, calls Start, runs frames, takes typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	const string Layout = "tap:ResourceTotals PlusesMenu:Plus0,Plus1 TickerMenu:Ticker0 buildings:BuildingsPanePanel " +
		"population:PopulationPanePanel PopulationPanePanel:PopulationPurchaseRow conquest:ConquestPanePanel ConquestPlunder:ConquestPlunderButton " +
		"ConquestPanePanel:ConquestRaidMenu,ConquestRaidRally,ConquestPlunder,ConquestSecondsText wonder:WonderMenu WonderMenu:WonderTitle,WonderProgress " +
		"trade:TradePanePanel TradePanePanel:TradeTraderPurchaseRow crew:CrewPanePanel,TowerPrize,TowerBoard " +
		"upgrades:UpgradesPanePanel profile:ProfileHistoryText,ProfileLevel TapBanner:TapBannerTitle ProfileGoal:ProfileGoalText " +
		"PopupMenu:PopupText,PopupButton0,PopupButton1,PopupButton0Text,PopupButton1Text,PopupNameEntry PopupNameEntry:PopupNameEntryText,PopupNameEntryPlaceholder";
	static Dictionary<string, GameObject> objects;

	static GameObject Obj(string name) => objects.TryGetValue(name, out var found) ? found : objects[name] = new GameObject(name);

	static object Make(Type type, string name)
	{
		if(type.IsArray)
		{
			// Every array field gets five generated items, unlike a Unity scene, where array
			// contents come from serialized inspector data.
			var items = Array.CreateInstance(type.GetElementType(), 5);
			for(var index = 0; index < 5; index++) items.SetValue(Make(type.GetElementType(), name + index), index);
			return items;
		}
		if(type == typeof(Sprite)) return new Sprite();
		// Clips last a fixed 90 seconds and sprites are empty here, whereas Unity supplies the
		// real assets.
		if(type == typeof(AudioClip)) return new AudioClip { length = 90 };
		if(type == typeof(GameObject)) return Obj(name);
		if(type == typeof(RectTransform))
		{
			Obj(name).transform.sizeDelta.x = 800;
			return Obj(name).transform;
		}
		return typeof(Component).IsAssignableFrom(type) ? Obj(name).AddComponent(type) : null;
	}

	static void AddButton(string name, string parent, Action click)
	{
		(Obj(name).AddComponent(typeof(Button)) as Button).onClick.AddListener(click);
		Obj(name).transform.parent = Obj(parent).transform;
	}

	public static GameObject Scene()
	{
		MonoBehaviour.StopAll();
		objects = new Dictionary<string, GameObject>();
		var root = Obj("Game");
		var components = new[] { typeof(Splash), typeof(Menus), typeof(Game) }.Select(root.AddComponent).ToArray();
		foreach(var component in components)
			foreach(var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if(Make(field.FieldType, field.Name) is object value) field.SetValue(component, value);
		var game = components[2] as Game;
		var menus = components[1] as Menus;
		foreach(var group in Layout.Split(' ').Select(group => group.Split(':')))
			foreach(var child in group[1].Split(',')) Obj(child).transform.parent = Obj(group[0]).transform;
		foreach(var name in "Plus0 Plus1 Ticker0".Split(' ')) Obj(name).AddComponent(typeof(Text));
		foreach(var pane in "tap buildings population conquest wonder trade crew upgrades profile".Split(' '))
		{
			Obj(pane).transform.parent = game.Panes.transform;
			AddButton(pane + "Tab", "Game", () => game.paneSelect(pane));
		}
		foreach(var id in "food wood stone".Split(' ')) AddButton(id, "tap", () => game.Tap(id));
		AddButton("Increment", "Game", () => game.ChangeIncrement(game.Increment * 10 % 999));
		AddButton("Rename", "profile", game.Rename);
		game.PopupButton0.onClick.AddListener(() => menus.PopupAnswer(true));
		game.PopupButton1.onClick.AddListener(() => menus.PopupAnswer(false));
		game.ConquestPlunderButton.onClick.AddListener(game.Plunder);
		foreach(var pair in objects.ToList())
		{
			if(pair.Key.EndsWith("Prefab") || pair.Key.EndsWith("PurchaseRow"))
				foreach(var field in typeof(RowData).GetFields().Skip(1))
					new GameObject(field.Name).AddComponent(field.FieldType).transform.parent = pair.Value.transform;
			if(pair.Value.transform.parent == null && pair.Value != root && !pair.Key.EndsWith("Prefab")) pair.Value.transform.parent = root.transform;
		}
		game.TheCanvasRect.sizeDelta = new Vector2 { x = 1280, y = 720 };
		game.PopupNameEntry.textComponent = game.PopupNameEntryText;
		game.PopupNameEntry.gameObject.SetActive(false);
		menus.PopupMenu.SetActive(false);
		foreach(var component in components) component.GetType().GetMethod("Start")?.Invoke(component, null);
		return root;
	}

	static IEnumerable<(string path, GameObject shown)> Shown(Transform parent, string path) =>
		parent.Cast<Transform>().Where(child => child.gameObject.activeSelf).SelectMany(child =>
			Shown(child, path + child.gameObject.name + "/").Prepend((path + child.gameObject.name, child.gameObject)));

	public static string Screen(GameObject root) => string.Join("\n", from pair in Shown(root.transform, "")
		let text = pair.shown.GetComponent<Text>()?.text where text?.Length > 0 select pair.path + ": " + text);

	public static string Click(GameObject root, string path)
	{
		var found = Shown(root.transform, "").Where(pair => pair.path == path || pair.path.EndsWith("/" + path))
			.Select(pair => pair.shown.GetComponent<Button>()).FirstOrDefault(button => button != null);
		if(found == null) return "No button " + path;
		if(!found.interactable) return path + " can't be pressed";
		found.onClick.Invoke();
		return null;
	}

	public static void Wait(float seconds)
	{
		// Time advances in fixed 0.125-second frames, unlike the Unity player, whose frames follow
		// real time.
		for(var time = 0f; time < seconds; time += 0.125f) MonoBehaviour.Frame(0.125f);
	}

	static void Main(string[] args)
	{
		Application.persistentDataPath = Path.GetFullPath("save");
		if(args.Length > 0) Application.systemLanguage = args[0];
		var root = Scene();
		for(var line = Console.ReadLine(); line != null && line != "quit"; line = Console.ReadLine())
		{
			var words = (line + " ").Split(' ', 2);
			string said = null;
			var seconds = 0.125f;
			if(words[0] == "click") said = Click(root, words[1].Trim());
			else if(words[0] == "type" && InputField.selected?.gameObject.activeSelf == true) InputField.selected.text = words[1].Trim();
			else if(words[0] != "wait" || !float.TryParse(words[1], out seconds)) said = "Commands: click, type, wait, quit";
			Wait(seconds);
			Console.WriteLine("> " + line + "\n" + said + "\n" + Screen(root) + "\n");
		}
		var game = root.GetComponent<Game>();
		game.StartCoroutine(game.OnApplicationPause(true));
	}
}
