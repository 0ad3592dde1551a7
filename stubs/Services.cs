// Stand-ins, in memory: the app store's Billing, Ads, GameServices (leaderboards, achievements), GameServer (the game's server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class Product
{
	public string id, name;
	public string NameLocalized() => name;
}

public static class Billing
{
	public static Product[] Products = "Purse Sack Chest Cart Vault".Split(' ').Select((size, index) => new Product { id = "gold" + index, name = size + " of gold" }).ToArray();
	// Every purchase answers unpaid; only a test's own call sets this.
	public static bool Paid;
	public static bool Purchase(string id) => Paid;
}

public static class Ads { public static int Shown; }
public static class GameServices { public static Dictionary<string, int> Scores = new Dictionary<string, int>(), Achievements = new Dictionary<string, int>(); }

public static class GameServer
{
	public static Dictionary<string, List<string>> Crews = new Dictionary<string, List<string>>();
	public static HashSet<string> Online = new HashSet<string>();
	public static DateTime Now() => DateTime.UtcNow;
	public static Dictionary<string, float> Tunes() => !File.Exists("tunes.txt") ? new Dictionary<string, float>() :
		File.ReadLines("tunes.txt").Select(line => line.Split(' ')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1]));
	public static List<string> Members(string tag) => Crews.GetValueOrDefault(tag) ?? new List<string>();
	public static bool Kick(string tag, string member) => Members(tag).Remove(member);
	public static int Raid(int populationSent) => 1 + populationSent / 10;
	// The tower board: the crews, largest first.
	public static string Tower() => string.Join("\n", Crews.OrderBy(crew => -crew.Value.Count).Select(crew => crew.Key + " " + crew.Value.Count));
}
