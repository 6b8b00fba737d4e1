// The start: does Unity's part for the game's scripts. It builds each scene in code (Scenes.cs),
// runs frames at 60 a second and reads commands from standard input, one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.moreGamesUrl = args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("MOREGAMES_URL") ?? Scenes.moreGamesUrl;
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
	}

	/// <summary>Starts the game as the player does: saved data read, scene Start loaded.</summary>
	public static void Start()
	{
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.Boot();
		EngineHost.LoadLevel("Start");
		EngineHost.Frame(1f / 60);
	}

	public static GameObject Find(string name)
	{
		GameObject[] all = EngineHost.SceneObjects();
		return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? all.FirstOrDefault(o => o.name == name);
	}

	/// <summary>Runs one command; every command but wait is followed by one frame.</summary>
	public static void Command(string line)
	{
		string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try
		{
			switch (w[0])
			{
				case "wait": EngineHost.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return;
				case "key": EngineHost.SetKey(Enum.Parse<KeyCode>(w[1]), w[2] == "down"); break;
				case "click": UICamera.Notify(Find(w[1]), "OnPress", true); UICamera.Notify(Find(w[1]), "OnClick", null); break;
				case "send": Send(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
				case "touch": Touch(Find(w[1]), Find(w[2]), true); break;
				case "leave": Touch(Find(w[1]), Find(w[2]), false); break;
				case "move": Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0); break;
				case "load": EngineHost.LoadLevel(w[1]); break;
				case "gui": EngineHost.ClickGui(line.Trim().Substring(4)); break;
				case "show": Show(); return;
				default: Console.WriteLine("unknown command: " + w[0]); return;
			}
		}
		catch (Exception e) when (e is NullReferenceException || e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidCastException)
		{
			Console.WriteLine("cannot do: " + line);
			return;
		}
		EngineHost.Frame(1f / 60);
	}

	/// <summary>
	/// As a wired button or trigger calls a method of the object's scripts, with the value bound to
	/// the parameter's type (an object's name for a Transform or a GameObject).
	/// </summary>
	static void Send(GameObject go, string method, string value)
	{
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo mi = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (mi == null) continue;
			object[] args = mi.GetParameters().Select(p =>
				p.ParameterType == typeof(Transform) ? Find(value).transform :
				p.ParameterType == typeof(GameObject) ? Find(value) :
				Convert.ChangeType(value, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			try { mi.Invoke(m, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
			return;
		}
		Console.WriteLine("no method " + method + " on " + go.name);
	}

	/// <summary>The two colliders meet (enter and stay) or part (exit): a trigger if the first one is.</summary>
	static void Touch(GameObject a, GameObject b, bool meet)
	{
		Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
		if (ca.isTrigger)
		{
			if (!meet) return;
			foreach (string m in new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
			{
				EngineHost.Contact(a, m, cb);
				EngineHost.Contact(b, m, ca);
			}
			return;
		}
		foreach (string m in meet ? new[] { "OnCollisionEnter2D", "OnCollisionStay2D" } : new[] { "OnCollisionExit2D" })
		{
			EngineHost.Contact(a, m, new Collision2D { collider = cb });
			EngineHost.Contact(b, m, new Collision2D { collider = ca });
		}
	}

	static void Show()
	{
		Console.WriteLine("level: " + Application.loadedLevelName + ", coins: " + PlayerPrefs.GetInt("Coins"));
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>()) Console.WriteLine("  " + l.name + ": " + l.text.Replace("\n", " | "));
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) Console.WriteLine("  " + t.name + ": " + t.text);
	}
}
