// The engine's input and screen for the example: starts a scene, reads commands, one a line, hands
// them to the loaded objects as Unity's event system would, runs frames at 30 a second and prints
// the active hierarchy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Every simulated frame lasts this long, so Wait turns seconds into frames at 30 a second, and
	/// click, hover and leave each run one such frame after their events.
	/// </summary>
	const float FrameTime = 1 / 30f;
	/// <summary>
	/// Drag and Scroll both spread their movement over this many equal steps, one frame each.
	/// </summary>
	const int DragSteps = 5;
	const string Usage = "commands: wait S | click NAME | drag NAME TARGET | drag NAME X Y | hover NAME | leave NAME | scroll DX | show [NAME]";

	public static void Main(string[] args)
	{
		// With no argument the program starts in the title scene.
		Start(args.Length > 0 ? args[0] : "title");
		string line;
		// ReadLine gives null at the end of input, which ends the loop and the program.
		while ((line = Console.ReadLine()) != null)
		{
			Run(line, Console.Out);
		}
	}

	/// <summary>
	/// Loads the scene and runs its first frame, in which its objects start, as Unity does before
	/// any input.
	/// </summary>
	public static void Start(string scene)
	{
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame(FrameTime);
	}

	public static void Run(string line, TextWriter output)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The key is the first word plus the word count, so one verb can have several forms: "drag
		// Bed Room" becomes "drag 3" and "drag Bed 100 200" becomes "drag 4". A wrong count falls
		// to the default case and prints the usage, and a blank line gives "" and does nothing.
		string command = words.Length > 0 ? words[0] + " " + words.Length : "";
		try
		{
			switch (command)
			{
				case "":
					break;
				case "wait 2":
					Wait(Number(words[1]));
					break;
				case "click 2":
					// GetComponent gives null when the object has no Button, and that is reported
					// with the same kind of message as a missing name.
					Button button = Find(words[1]).GetComponent<Button>();
					if (button == null)
					{
						throw new KeyNotFoundException(words[1] + " is not a button");
					}
					// The click calls the button's listeners directly, without pointer events,
					// then runs one frame so their effects advance before the next command.
					button.onClick.Invoke();
					Engine.Frame(FrameTime);
					break;
				case "drag 3":
					Drag(Find(words[1]), ScreenPoint(Find(words[2])));
					break;
				case "drag 4":
					Drag(Find(words[1]), new Vector3(Number(words[2]), Number(words[3]), 0));
					break;
				case "hover 2":
					GameObject entered = Find(words[1]);
					// Only components on the named object itself get the event; its parents and
					// children are not asked.
					foreach (IPointerEnterHandler handler in entered.GetComponents<IPointerEnterHandler>())
					{
						handler.OnPointerEnter(new PointerEventData { position = ScreenPoint(entered) });
					}
					Engine.Frame(FrameTime);
					break;
				case "leave 2":
					GameObject left = Find(words[1]);
					foreach (IPointerExitHandler handler in left.GetComponents<IPointerExitHandler>())
					{
						handler.OnPointerExit(new PointerEventData { position = ScreenPoint(left) });
					}
					Engine.Frame(FrameTime);
					break;
				case "scroll 2":
					Scroll(Number(words[1]));
					break;
				case "show 1":
					foreach (Transform root in Engine.Roots)
					{
						Show(root, 0, output);
					}
					break;
				case "show 2":
					// "show NAME" prints just that object's subtree, indented from zero.
					Show(Find(words[1]).transform, 0, output);
					break;
				default:
					output.WriteLine(Usage);
					break;
			}
		}
		catch (FormatException)
		{
			// A bad number, or a non-numeric "#" suffix in a name, throws FormatException and
			// prints the usage; other exception types are not caught here.
			output.WriteLine(Usage);
		}
		catch (KeyNotFoundException e)
		{
			// Missing or inactive names and objects that are not buttons print their message
			// instead.
			output.WriteLine(e.Message);
		}
	}

	public static void Wait(float seconds)
	{
		// The frame count is seconds times 30, rounded: "wait 2" runs 60 frames, "wait 0.5" runs
		// 15, and "wait 0.01" or a negative time runs none.
		for (int frame = Mathf.RoundToInt(seconds * 30); frame > 0; frame--)
		{
			Engine.Frame(FrameTime);
		}
	}

	/// <summary>
	/// The active object of that name, or with NAME#2 the second one, in hierarchy order.
	/// </summary>
	public static GameObject Find(string name)
	{
		// "Guest#2" splits into "Guest" and 2 and picks the second active match; a plain name
		// takes the first. Matches are collected from every root in order, each object before its
		// children.
		string[] parts = name.Split('#');
		int wanted = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		var found = new List<GameObject>();
		foreach (Transform root in Engine.Roots)
		{
			Collect(root, parts[0], found);
		}
		// "Guest#0", or a number past the last match, throws, and Run reports it as "no active
		// object Guest#0".
		if (wanted < 1 || wanted > found.Count)
		{
			throw new KeyNotFoundException("no active object " + name);
		}
		return found[wanted - 1];
	}

	public static Vector3 ScreenPoint(GameObject target)
	{
		// The point comes from the main camera, so it depends on where the scene put that camera;
		// a drag target's point is taken once, when the command starts.
		return Camera.main.WorldToScreenPoint(target.transform.position);
	}

	static void Collect(Transform transform, string name, List<GameObject> found)
	{
		// activeSelf is tested before descending, so an inactive object hides its whole subtree,
		// such as the prefab holder.
		if (transform.gameObject.activeSelf)
		{
			if (transform.name == name)
			{
				found.Add(transform.gameObject);
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				Collect(transform.GetChild(i), name, found);
			}
		}
	}

	/// <summary>
	/// Begin-drag at the item's screen point, drag to the point in a few frames, end-drag there.
	/// </summary>
	static void Drag(GameObject item, Vector3 to)
	{
		Vector3 from = ScreenPoint(item);
		var pointer = new PointerEventData { position = from };
		// Drag and end handlers are gathered before OnBeginDrag runs, so the same components get
		// every later call whatever begin-drag changes.
		IDragHandler[] dragHandlers = item.GetComponents<IDragHandler>();
		IEndDragHandler[] endHandlers = item.GetComponents<IEndDragHandler>();
		foreach (IBeginDragHandler handler in item.GetComponents<IBeginDragHandler>())
		{
			handler.OnBeginDrag(pointer);
		}
		Engine.Frame(FrameTime);
		// Steps 1 to 5 move the pointer a fifth of the way each frame: from x 100 to 300 it passes
		// 140, 180, 220, 260 and 300, so end-drag is reported exactly at the target, and a drag
		// takes seven frames in all.
		for (int step = 1; step <= DragSteps; step++)
		{
			pointer.position = Vector3.Lerp(from, to, step / (float)DragSteps);
			foreach (IDragHandler handler in dragHandlers)
			{
				handler.OnDrag(pointer);
			}
			Engine.Frame(FrameTime);
		}
		foreach (IEndDragHandler handler in endHandlers)
		{
			handler.OnEndDrag(pointer);
		}
		Engine.Frame(FrameTime);
	}

	/// <summary>
	/// Presses the mouse mid-screen, moves it sideways over a few frames, releases it and lets a
	/// second pass.
	/// </summary>
	static void Scroll(float dx)
	{
		var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		// Step 0 presses at the middle itself, so there are six pressed frames: dx 100 gives
		// offsets 0, 20, 40, 60, 80 and 100. The release at the full offset is followed by one
		// second, 30 frames.
		for (int step = 0; step <= DragSteps; step++)
		{
			Input.SetMouse(middle + new Vector3(dx * step / DragSteps, 0, 0), true);
			Engine.Frame(FrameTime);
		}
		Input.SetMouse(middle + new Vector3(dx, 0, 0), false);
		Wait(1);
	}

	static void Show(Transform transform, int depth, TextWriter output)
	{
		if (!transform.gameObject.activeSelf)
		{
			return;
		}
		Vector3 angles = transform.rotation.eulerAngles;
		var line = new StringBuilder(new string(' ', depth * 2) + transform.name + " " + transform.position);
		// Each angle is rounded and reduced mod 360, so 359.7 prints as 0 rather than 360.
		line.AppendFormat(" rot ({0}, {1}, {2})", Mathf.RoundToInt(angles.x) % 360, Mathf.RoundToInt(angles.y) % 360, Mathf.RoundToInt(angles.z) % 360);
		// The scale is compared by its text, so any scale that prints as (1, 1, 1) counts as
		// unscaled and is left out.
		if (transform.localScale.ToString() != "(1, 1, 1)")
		{
			line.Append(" scale " + transform.localScale);
		}
		RectTransform rect = transform as RectTransform;
		// The size is shown only when it is not zero, with a culture-free decimal point and at
		// most two decimals: 100 prints "100" and 0.1 prints "0.1".
		if (rect != null && (rect.sizeDelta.x != 0 || rect.sizeDelta.y != 0))
		{
			line.AppendFormat(CultureInfo.InvariantCulture, " size ({0:0.##}, {1:0.##})", rect.sizeDelta.x, rect.sizeDelta.y);
		}
		GameObject go = transform.gameObject;
		foreach (Text text in go.GetComponents<Text>())
		{
			// Newlines are escaped so that each object stays on one output line; a null text
			// prints as "".
			line.Append(" text \"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
		}
		foreach (Image image in go.GetComponents<Image>())
		{
			line.Append(" color " + image.color);
		}
		foreach (SpriteRenderer renderer in go.GetComponents<SpriteRenderer>())
		{
			line.Append(" sprite " + (renderer.sprite == null ? "none" : renderer.sprite.name));
		}
		foreach (Light light in go.GetComponents<Light>())
		{
			line.Append(" light " + light.intensity.ToString("0.##", CultureInfo.InvariantCulture));
		}
		foreach (AudioSource source in go.GetComponents<AudioSource>())
		{
			// Only sources that are playing are listed, by clip name.
			if (source.isPlaying)
			{
				line.Append(" plays " + source.clip.name);
			}
		}
		output.WriteLine(line);
		for (int i = 0; i < transform.childCount; i++)
		{
			Show(transform.GetChild(i), depth + 1, output);
		}
	}

	static float Number(string word)
	{
		// The invariant culture makes "0.5" parse the same under any system locale; malformed text
		// throws FormatException, which Run answers with the usage.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
