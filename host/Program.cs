// The start: does the engine's part for the game's scripts (see README).
// dotnet run --project host -- [--data DIR] [--server URL] [--fill N] <objects> [step ...]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Options that take a value consume the next argument; any other word, or an option given last
/// with no value, goes into rest, so rest[0] is the objects argument and the remaining entries are
/// the steps.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		string data = "data";
		var rest = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--server" && i + 1 < args.Length) Engine.ServerRedirect = args[++i];
			else if (args[i] == "--fill" && i + 1 < args.Length) Engine.FillCount = int.Parse(args[++i]);
			else rest.Add(args[i]);
		}
		if (rest.Count == 0)
		{
			Console.Error.WriteLine("usage: host [--data DIR] [--server URL] [--fill N] <objects> [step ...]");
			return 2;
		}
		Engine.Logged += line => Console.WriteLine(line);
		Engine.Reset(data);
		// The snapshot is taken before Build, so the report at the end compares against prefs as
		// they were before the objects were built and the steps ran.
		Dictionary<string, string> before = PlayerPrefs.Snapshot();
		GameObject first = Engine.Build(rest[0]);
		var steps = rest.Skip(1).ToList();
		// Without steps the engine is still run once, with 1f, so the built objects get to act
		// before the report.
		if (steps.Count == 0) Engine.Run(1f);
		foreach (string step in steps)
		{
			if (Engine.QuitRequested) break;
			Console.WriteLine("> " + step);
			Engine.Step(step, first);
		}
		PlayerPrefs.Save();
		Console.WriteLine("== on screen ==");
		foreach (var t in Engine.ScreenTexts()) Console.WriteLine(t.Key + ": " + t.Value.Replace("\n", "\\n"));
		Console.WriteLine("== PlayerPrefs changed ==");
		Dictionary<string, string> after = PlayerPrefs.Snapshot();
		// A key is reported when it is new or its value differs, in ordinal key order; keys
		// missing from the later snapshot are then printed as deleted.
		foreach (var kv in after.Where(kv => !before.TryGetValue(kv.Key, out string v) || v != kv.Value).OrderBy(kv => kv.Key, StringComparer.Ordinal))
			Console.WriteLine(kv.Key + " = " + kv.Value);
		foreach (string k in before.Keys.Where(k => !after.ContainsKey(k))) Console.WriteLine(k + " (deleted)");
		return 0;
	}
}
