// Drives the example as the player does: a fresh start with no saved data, commands one a line,
// and the game's printed lines captured.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "hill-tests-prefs.txt");

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		File.Delete(prefs);
		UnityEngine.Advertisements.Advertisement.ready = true;
		UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
		Console.SetOut(output);
		Program.Start();
	}

	public void Dispose() { Console.SetOut(console); }

	/// <summary>Runs the commands, one a line, and returns what was printed meanwhile.</summary>
	protected string Do(string commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in commands.Split('\n')) Program.Command(line);
		return output.ToString();
	}

	protected static GameObject Obj(string name) { return Program.Find(name); }
	protected static T Get<T>(string name) { return Program.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static int Coins { get { return PlayerPrefs.GetInt("Coins"); } }
	protected static void Save(string key, int value) { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }

	/// <summary>Into a run with the car on the ground; as from the menu, a car is chosen.</summary>
	protected void Run()
	{
		if (PlayerPrefs.GetInt("Car_Selected") == 0) Save("Car_Selected", 1);
		Do("load LoadingTracks\nwait 0.1\ntouch FrontTire Ground0\ntouch RearTire Ground0");
	}

	/// <summary>Runs frames until the condition holds, for at most ten seconds; a download may be slow.</summary>
	protected void WaitFor(Func<bool> condition)
	{
		for (int i = 0; i < 100 && !condition(); i++) Do("wait 0.1");
		Assert.True(condition());
	}

	/// <summary>Turns the car through these angles, a few frames each.</summary>
	protected void Turn(params float[] angles)
	{
		foreach (float angle in angles)
		{
			Obj("Car").transform.eulerAngles = new Vector3(0, 0, angle);
			Do("wait 0.05");
		}
	}

	/// <summary>Centres a card in its list, then taps it.</summary>
	protected void Choose(string card) { Do("click " + card + "\nwait 1.5\nclick " + card + "\nwait 0.5"); }

	/// <summary>Opens the store from the unlock popup of a track too dear for the coins.</summary>
	protected void OpenStore(string track) { Choose(track); Do("send PopupControl OkClicked\nwait 0.5"); }

	/// <summary>Into the home menu, its lists centred.</summary>
	protected void Menu() { Do("load LoadingHomeMenu\nwait 1.5"); }
}
