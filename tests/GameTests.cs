/*
 * These xunit tests drive the game scene. Each test calls Launch to write a tunes file, point the
 * persistent data path and system language at test values, and build a fresh scene. The test then
 * clicks UI paths, overrides owned amounts, advances time with Player.Wait and checks the screen
 * text, owned amounts and saved values. Launch sets the shared root and game fields, so it must
 * run before any helper. Tests run one at a time because they share static state such as
 * Application settings, tunes.txt and GameServer.Online.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	GameObject root;
	Game game;

	/// <summary>
	/// Passing a folder reuses an earlier save directory, as ReturningLaunchAfterPause does.
	/// Otherwise each launch gets a new temporary directory. The tunes text, empty by default, is
	/// written before the scene is built.
	/// </summary>
	void Launch(string folder = null, string language = "English", string tunes = "")
	{
		File.WriteAllText("tunes.txt", tunes);
		Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory().FullName;
		Application.systemLanguage = language;
		root = Player.Scene();
		game = root.GetComponent<Game>();
	}

	string Screen() => Player.Screen(root);
	/// <summary>
	/// Paths are separated by spaces and clicked in order. Each click must return null, which
	/// counts as accepted, while Refused expects a non-null result.
	/// </summary>
	void Click(string paths) => Array.ForEach(paths.Split(' '), path => Assert.Null(Player.Click(root, path)));
	void Refused(string path) => Assert.NotNull(Player.Click(root, path));
	/// <summary>
	/// Amounts come back joined by spaces in the order the ids were given, for example "81 0 0".
	/// </summary>
	string Owned(string ids) => string.Join(" ", ids.Split(' ').Select(id => game.civData[id].owned));

	void Set(string amounts)
	{
		// Each "id=amount" pair overwrites the owned amount directly, so wood=199.5 sets exactly
		// 199.5.
		foreach(var pair in amounts.Split(' ').Select(pair => pair.Split('='))) game.civData[pair[0]].owned = float.Parse(pair[1]);
	}

	void Type(string text)
	{
		// Text goes into whichever InputField is selected, then a one-second wait lets the UI
		// react.
		InputField.selected.text = text;
		Player.Wait(1);
	}

	[Fact]
	public void FirstLaunch()
	{
		Launch();
		Player.Wait(3);
		Assert.Contains("tell me your name", Screen());
		Click("tradeTab");
		Assert.Contains("Gold4/Name: +20000", Screen());
		Assert.Same(game.Songs[4], game.MenuMusic.clip);
	}

	[Fact]
	public void ReturningLaunchAfterPause()
	{
		Launch();
		Click("PopupButton1 food");
		var town = game.CivName;
		GameServer.Online.Add(Menus.PlayerName);
		game.StartCoroutine(game.OnApplicationPause(true));
		Assert.Empty(GameServer.Online);
		// Clearing the name before relaunching with the same folder means the final assert can
		// only pass if the name is restored from the save.
		Menus.PlayerName = null;
		Launch(Application.persistentDataPath);
		Assert.DoesNotContain("Welcome", Screen());
		Assert.Equal(town + " " + Menus.PlayerName + " 1", game.CivName + " " + Saver.Get("PlayerName") + " " + Owned("food"));
	}

	[Fact]
	public void RowsBuyAndSell()
	{
		Launch();
		Set("food=100 wood=2 standard=1 metal=2");
		Click("food populationTab");
		Refused("unemployed/PurchaseButtonP");
		Click("buildingsTab tent/PurchaseButtonP populationTab unemployed/PurchaseButtonP farmer/PurchaseButtonP");
		Assert.Contains("farmer/Value: 1", Screen());
		Assert.Equal("81 0 0", Owned("food wood unemployed"));
		Click("farmer/PurchaseButtonN conquestTab soldier/PurchaseButtonP");
		// At five seconds the soldier is still 0, and one more second brings it to 1.
		Player.Wait(5);
		Assert.Equal("0 0", Owned("farmer soldier"));
		Player.Wait(1);
		Assert.Equal("1", Owned("soldier"));
	}

	[Fact]
	public void TickProducesAndCaps()
	{
		Launch(tunes: "TuneStoneAdded 50\nTuneGoldAdded 100");
		Set("tent=2 farmer=2 woodcutter=1 food=100 wood=199.5");
		Player.Wait(2);
		// Wood starts at 199.5 and is held at 200. Stone 50 and gold 100 match the two tune
		// values.
		Assert.Equal("102 200 1 0.5 50", Owned("food wood herbs skins stone"));
		Assert.Equal(100, Saver.GetInt("Gold"));
	}

	[Fact]
	public void DeathsAndRaids()
	{
		Launch();
		Set("tent=2 unemployed=3");
		Player.Wait(1);
		Assert.Equal("1 2", Owned("unemployed corpses"));
		Set("graveyard=1 healer=1 totalSick=1 herbs=1");
		Player.Wait(1);
		Assert.Equal("0 0 3", Owned("totalSick corpses graves"));
		Set("tent=5 unemployed=5 food=100");
		game.StartCoroutine(game.CheckAsyncRaid(true));
		Player.Wait(1);
		Assert.Equal("4 4 85 0", Owned("unemployed tent food raider"));
		Set("soldier=3 raider=1");
		Player.Wait(1);
		Click("conquestTab ConquestPlunderButton");
		Assert.Equal("2 0 10", Owned("soldier raider wood"));
	}

	[Fact]
	public void VerifiedTime()
	{
		Launch();
		Player.Wait(10);
		// In the first launch the clock advances from Splash.TheTime by the waited seconds. In the
		// second, the kill-switch tune makes it stay within a second of DateTime.Now.
		Assert.Equal(Splash.TheTime.AddSeconds(10), Game.NowTime());
		Launch(tunes: "TuneVerifyKillSwitch 1");
		Player.Wait(10);
		Assert.True((DateTime.Now - Game.NowTime()).Duration() < TimeSpan.FromSeconds(1));
	}

	[Fact]
	public void GoldShop()
	{
		Launch();
		Click("tradeTab Gold0/PurchaseButtonP");
		Assert.Contains("purchase failed", Screen());
		// Paid is reset right after the purchase so later tests see unpaid billing.
		Billing.Paid = true;
		Click("Gold1/PurchaseButtonP");
		Billing.Paid = false;
		Assert.Equal(600, Saver.GetInt("Gold"));
	}

	[Fact]
	public void Naming()
	{
		Launch();
		Click("PopupButton0");
		Refused("PopupButton0");
		Type("Ann");
		Click("PopupButton0");
		Player.Wait(1.5f);
		Assert.Contains("famished", Screen());
		game.CurrentGoal = 6;
		Set("wood=300");
		Player.Wait(1);
		// Giving the player name Ann again is refused, while Oakton is accepted and appears on the
		// banner.
		Click("PopupButton0");
		Type("Ann");
		Refused("PopupButton0");
		Type("Oakton");
		Click("PopupButton0");
		Player.Wait(1);
		Assert.Contains("TapBannerTitle: Oakton", Screen());
	}

	[Fact]
	public void RussianLaunch()
	{
		Launch(language: "Russian");
		Player.Wait(1);
		// The (.|\n)* part lets the pattern span line breaks in the screen text.
		Assert.Matches("Gold 0, Еда 0/200(.|\n)*, Хутор", Screen());
		Assert.DoesNotContain("Welcome", Screen());
	}
}
