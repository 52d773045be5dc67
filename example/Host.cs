// The host's side of the engine: runs frames and plays the player's clicks and the outside world
// (launch monitor, sign-in service, saved preferences) from commands, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Processes commands until the reader returns null. Each line runs in its own try, so a
	/// failing command prints its message and the lines after it still run.
	/// </summary>
	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			// Splitting on single spaces with empty entries removed lets words be separated by any
			// number of spaces. Blank lines and lines whose first word starts with # are skipped.
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			try
			{
				Execute(words);
			}
			catch (Exception e)
			{
				// Methods, property setters and constructors reached through reflection report
				// their failures wrapped in TargetInvocationException, so the inner exception is
				// printed to show the game's own message.
				var inner = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine("exception: " + inner.Message);
			}
			// A level name left pending by the command is built after the command ends. It is then
			// cleared so that the level is built only once.
			if (Application.loadedLevelName != null)
			{
				Scene.Build(Application.loadedLevelName);
				Application.loadedLevelName = null;
			}
		}
	}

	static void Execute(string[] w)
	{
		// A command with too few words throws IndexOutOfRangeException, which Run reports like any
		// other failure.
		switch (w[0])
		{
			case "frame":
				// "frame 5" runs five frames, each with a delta of 0.1 seconds and preceded by a
				// 10 ms sleep; without a count one frame runs.
				for (int i = 0; i < (w.Length > 1 ? int.Parse(w[1]) : 1); i++)
				{
					System.Threading.Thread.Sleep(10);
					MonoBehaviour.RunFrame(0.1f);
				}
				break;
			case "click":
				Click(Find(w[1]), w[2], w.Skip(3).ToArray());
				break;
			case "set":
				// The words after the member name are joined back with single spaces, so "set
				// Title text Hello world" sets "Hello world".
				SetMember(Find(w[1]), w[2], string.Join(" ", w.Skip(3)));
				break;
			case "show":
				Show(Find(w[1]).transform, 0);
				break;
			case "connect":
				Security.SecurityWrapperService.Instance.Connect(w[1], w[2], int.Parse(w[3]));
				break;
			case "member":
				Security.SecurityWrapperService.Instance.SetMemberData(w[1], w[2]);
				break;
			case "state":
				// The state name is matched against the enum without regard to case.
				ConnectedStatus.Instance.currentState = (ConnectedStatus.BOX_CONNECTION_STATE)Enum.Parse(typeof(ConnectedStatus.BOX_CONNECTION_STATE), w[1], true);
				break;
			case "login":
				// For example, "login 42 left" replaces the profile with customer 42, handedness
				// "left", and marks the user signed in.
				ApplicationDataManager.instance.currentPlayerProfile = new PlayerProfile { customerID = int.Parse(w[1]), handedness = w[2] };
				ApplicationDataManager.instance.isUserLoggedIn = true;
				break;
			case "shot":
				// "shot Driver 150 12.5 250 270 -3" gives ball speed 150, launch angle 12.5, carry
				// 250, total 270 and offline -3; numbers use a dot for decimals whatever the
				// culture.
				var shot = w.Skip(2).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				CSimulationManager.instance.LaunchBall(new TFlightData { Club = w[1], BallSpeed = shot[0], LaunchAngle = shot[1], Carry = shot[2], Total = shot[3], Offline = shot[4] });
				break;
			case "pref":
				// A value that parses as a number is stored as a float, anything else as a string,
				// so "pref Volume 0.5" and even "pref Count 3" store floats.
				if (float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) { PlayerPrefs.SetFloat(w[1], f); }
				else { PlayerPrefs.SetString(w[1], w[2]); }
				break;
			case "prefs":
				foreach (var pair in PlayerPrefs.values) { Console.WriteLine(pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)); }
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
	}

	/// <summary>
	/// "Name#n" picks the n-th object with that name in SceneObjects order, counting from 1, so
	/// "Title#2" skips the first Title; without # the first is taken.
	/// </summary>
	public static GameObject Find(string name)
	{
		var parts = name.Split('#');
		var index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		var found = MonoBehaviour.SceneObjects.Where(go => go.name == parts[0]).Skip(index - 1).FirstOrDefault();
		if (found == null) { throw new ArgumentException("no object " + name); }
		return found;
	}

	/// <summary>
	/// Components are tried in their order, and on each every public method with that name and
	/// argument count. An overload whose arguments throw FormatException while parsing is skipped,
	/// and the first that parses is invoked and ends the search. Other parse failures end the
	/// command.
	/// </summary>
	static void Click(GameObject go, string method, string[] args)
	{
		foreach (var c in go.GetComponents<Component>())
		{
			foreach (var m in c.GetType().GetMethods().Where(x => x.Name == method && x.GetParameters().Length == args.Length))
			{
				object[] values;
				try { values = m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray(); }
				catch (FormatException) { continue; }
				m.Invoke(c, values);
				return;
			}
		}
		throw new ArgumentException("no method " + method + " on " + go.name);
	}

	static void SetMember(GameObject go, string member, string value)
	{
		// "active" is handled before any component is searched, so a component member named active
		// cannot be set this way.
		if (member == "active")
		{
			go.SetActive(bool.Parse(value));
			return;
		}
		// The first component with a public field or property of that name wins, and on one
		// component a field is preferred over a property.
		foreach (var c in go.GetComponents<Component>())
		{
			var field = c.GetType().GetField(member);
			var property = c.GetType().GetProperty(member);
			if (field != null) { field.SetValue(c, Parse(value, field.FieldType)); return; }
			if (property != null) { property.SetValue(c, Parse(value, property.PropertyType)); return; }
		}
		throw new ArgumentException("no member " + member + " on " + go.name);
	}

	/// <summary>
	/// Turns a command word into a value of the parameter or member type. Enum names ignore case.
	/// Floats use the invariant culture. Types with no case of their own go through
	/// Convert.ChangeType, e.g. "3" for int or "true" for bool.
	/// </summary>
	static object Parse(string text, Type type)
	{
		if (type == typeof(string)) { return text; }
		if (type.IsEnum) { return Enum.Parse(type, text, true); }
		if (type == typeof(float)) { return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture); }
		if (type == typeof(Vector2))
		{
			var xy = text.Split(',');
			// Throwing FormatException for a wrong count such as "1,2,3" lets Click move on to the
			// next overload. The parts must not contain spaces, as Run splits on them.
			if (xy.Length != 2) { throw new FormatException(text); }
			return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}
		if (typeof(Delegate).IsAssignableFrom(type))
		{
			// Every delegate gets a handler that prints its text and the object passed in.
			// CreateDelegate binds it only to delegate types that take one GameObject and return
			// nothing, and throws ArgumentException for others.
			Action<GameObject> print = go => Console.WriteLine("handler " + text + ": " + go.name);
			return Delegate.CreateDelegate(type, print.Target, print.Method);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints the active tree under t, indented two spaces per level. An inactive object is left
	/// out with its whole subtree; only an inactive starting object prints "(inactive)".
	/// </summary>
	static void Show(Transform t, int depth)
	{
		var go = t.gameObject;
		if (!go.activeInHierarchy)
		{
			if (depth == 0) { Console.WriteLine(go.name + " (inactive)"); }
			return;
		}
		var line = new StringBuilder(new string(' ', depth * 2) + go.name);
		var label = go.GetComponent<UILabel>();
		var sprite = go.GetComponent<UISprite>();
		var renderer = go.GetComponent<MeshRenderer>();
		if (label != null) { line.Append(" \"" + label.text + "\""); }
		// Colour channels are scaled to 0–255 and rounded, so (1, 0.2, 0) prints as
		// color=(255,51,0).
		if (sprite != null) { line.Append(string.Format(" color=({0},{1},{2})", Mathf.RoundToInt(sprite.color.r * 255), Mathf.RoundToInt(sprite.color.g * 255), Mathf.RoundToInt(sprite.color.b * 255))); }
		if (renderer != null && renderer.material != null) { line.Append(" material=" + renderer.material.name); }
		var toggle = go.GetComponent<UIToggle>();
		var slider = go.GetComponent<UISlider>();
		if (toggle != null && toggle.value) { line.Append(" on"); }
		// The format drops trailing zeros: 0.5 prints as "0.5" and one third as "0.333".
		if (slider != null) { line.Append(" value=" + slider.value.ToString("0.###", CultureInfo.InvariantCulture)); }
		if (t.localPosition != Vector3.zero) { line.Append(" at " + t.localPosition); }
		Console.WriteLine(line);
		var texture = go.GetComponent<UITexture>();
		// A texture is drawn as text under its line, '#' where alpha is above zero and '.'
		// elsewhere. Rows start at y = height − 1 because GetPixel counts y from the bottom.
		if (texture != null && texture.mainTexture is Texture2D tex)
		{
			for (int y = tex.height - 1; y >= 0; y--)
			{
				var row = new StringBuilder(new string(' ', depth * 2 + 2));
				for (int x = 0; x < tex.width; x++) { row.Append(tex.GetPixel(x, y).a > 0 ? '#' : '.'); }
				Console.WriteLine(row);
			}
		}
		for (int i = 0; i < t.childCount; i++) { Show(t.GetChild(i), depth + 1); }
	}
}
