/*
 * Keeps the save as an in-memory key-value table, read from save.txt under the persistent data
 * path on first use and written back only by Save. Each line is a key and a value split at the
 * first space, so values may contain spaces. Loc reads its translation table in the same format.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Saver
{
	static Dictionary<string, string> Values;
	static string FileName;

	public static Dictionary<string, string> Read(string file) => !File.Exists(file) ? new Dictionary<string, string>() :
		File.ReadLines(file).Select(line => line.Split(' ', 2)).ToDictionary(pair => pair[0], pair => pair[1]);

	static Dictionary<string, string> Data()
	{
		var file = Path.Combine(Application.persistentDataPath, "save.txt");
		// Reloads only when the computed path differs from the cached one.
		if(file != FileName) Values = Read(FileName = file);
		return Values;
	}

	public static string Get(string key) => Data().GetValueOrDefault(key, "");
	/// <summary>
	/// Missing or non-integer values read as 0.
	/// </summary>
	public static int GetInt(string key) => int.TryParse(Get(key), out var value) ? value : 0;
	public static bool GetBoolean(string key) => Get(key) == "True";
	public static void Set(string key, object value) => Data()[key] = value.ToString();

	public static void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(FileName, Data().Select(pair => pair.Key + " " + pair.Value));
	}
}

public static class Settings
{
	public static string Language => Application.systemLanguage;
}

// A "key text" file per language beside the program.
public static class Loc
{
	static Dictionary<string, string> Table;

	/// <summary>
	/// Loads its table once, on first lookup; unknown keys come back as themselves.
	/// </summary>
	public static string L(string key) => (Table ??= Saver.Read(Path.Combine(AppContext.BaseDirectory, Settings.Language + ".txt"))).GetValueOrDefault(key, key);
}
