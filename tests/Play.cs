// The tests' start: boots a game through the Player's own code (Player.Game), on a fresh device folder,
// with the server stand-in (stubs/GameServer) running in this process.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static bool s_Server;
	static System.Collections.Generic.Dictionary<FieldInfo, object> s_StoreEvents;
	public static string DataDir;

	// a fresh device (UNITY_DATA_PATH), then the game's first scene; returns the device folder
	public static string Boot(string game)
	{
		Environment.SetEnvironmentVariable("UNITY_LOG", "0");
		// the server starts only once per process, since later boots reuse the same fixed ports
		if (!s_Server)
		{
			Player.Game.StartServer(18080, Path.Combine(Path.GetTempPath(), "vocadol-tests", "server-" + Guid.NewGuid().ToString("N")), 18123);
			s_Server = true;
		}
		DataDir = Path.Combine(Path.GetTempPath(), "vocadol-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataDir);
		// one process boots both games: the store stand-in starts uninitialised, as on a new device
		Type store = typeof(Soomla.Store.SoomlaStore);
		store.GetProperty("Initialized").SetValue(null, false, null);
		store.GetField("sAssets", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		// the event fields are captured once, at the first boot before any game has hooked them,
		// so later boots restore those first values
		if (s_StoreEvents == null) s_StoreEvents = typeof(Soomla.Store.StoreEvents).GetFields(BindingFlags.Static | BindingFlags.Public).ToDictionary(f => f, f => f.GetValue(null));
		// resetting the fields drops handlers the previous game added, so they never fire into the
		// new one
		foreach (var e in s_StoreEvents) e.Key.SetValue(null, e.Value);
		// exceptions left over from the previous test would otherwise fail this one's first
		// command
		UnityEngine.Host.Exceptions.Clear();
		Player.Game.Boot(game);
		return DataDir;
	}

	// runs Player commands in order and returns what the last one printed; a command that answers "error:", or an exception
	// logged by the game since the last check, fails the test
	public static string Run(params string[] commands)
	{
		// with no commands the answer is null
		string output = null;
		foreach (string c in commands)
		{
			output = Player.Game.Run(c);
			if (output.StartsWith("error:")) throw new Xunit.Sdk.XunitException(c + " answered " + output);
			if (UnityEngine.Host.Exceptions.Count > 0)
			{
				string e = string.Join("; ", UnityEngine.Host.Exceptions);
				UnityEngine.Host.Exceptions.Clear();
				throw new Xunit.Sdk.XunitException(c + ": exception logged: " + e);
			}
		}
		return output;
	}

	// a command whose "error:" answer a test expects (a button that is hidden): its answer, unchecked
	public static string Try(string command) { return Player.Game.Run(command); }
}
