// Stand-in for the Unity player (UnityEngine), not Unity's code: the loaded objects, the frame loop
// that the example drives, scene loading, Time, Input, Screen, Debug.Log and the layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: the example registers how each scene is built and runs the frames.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string sceneToLoad;

		public static Transform[] Roots { get { return roots.ToArray(); } }

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Starts afresh with the named scene: every object, kept ones too, goes.
		/// </summary>
		public static void LoadScene(string name)
		{
			sceneToLoad = null;
			Load(name, false);
		}

		static void Load(string name, bool keepMarked)
		{
			foreach (Transform root in roots.ToArray())
			{
				if (!keepMarked || !root.gameObject.keepOnLoad)
				{
					Object.Destroy(root.gameObject);
				}
			}
			scenes[name]();
		}

		/// <summary>
		/// One frame: Awake and Start for behaviours that have not had them, Update on every active
		/// behaviour, the tweens, then a scene load that was asked for.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var behaviours = new List<MonoBehaviour>();
			foreach (Transform root in roots.ToArray())
			{
				behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.RunAwake();
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && behaviour.started)
				{
					behaviour.Call("Update");
				}
			}
			DG.Tweening.Tweener.UpdateAll(deltaTime);
			Input.EndFrame();
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				sceneToLoad = null;
				Load(name, true);
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		static bool held;
		static bool pressedThisFrame;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// Set by the host before a frame: where the mouse is and whether its button is held.
		/// </summary>
		public static void SetMouse(Vector3 position, bool buttonHeld)
		{
			mousePosition = position;
			pressedThisFrame = buttonHeld && !held;
			held = buttonHeld;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && pressedThisFrame; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }

		internal static void EndFrame()
		{
			pressedThisFrame = false;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		/// <summary>
		/// Loads the scene at the end of the frame; objects passed to DontDestroyOnLoad stay.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.sceneToLoad = name;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "rooms" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}
	}
}
