// A stand-in for the Unity engine: the frame loop that runs behaviours, coroutines and messages,
// and the input, gaze ray, resources and application state that the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// One frame: Start() once before a behaviour's first Update(), Update(), FixedUpdate(), then
	/// the coroutines resumed, then the messages queued before the frame delivered. Only behaviours
	/// of objects active in the hierarchy are called; an exception in a callback is printed and the
	/// loop goes on.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> s_coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly List<string[]> s_messages = new List<string[]>();
		static string s_last_error;
		internal static bool s_quit_requested;

		public static int frameCount { get; private set; }
		public static bool hasQuit { get; private set; }

		/// <summary>
		/// The objects of the scene, in the order they were made.
		/// </summary>
		public static GameObject[] objects { get { return s_objects.ToArray(); } }

		public static void Reset()
		{
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			lock (s_messages)
				s_messages.Clear();
			s_last_error = null;
			s_quit_requested = false;
			frameCount = 0;
			hasQuit = false;
			Input.Release();
			Physics.Look(null, null);
		}

		public static void RunFrame()
		{
			if (hasQuit)
				return;
			++frameCount;
			string[][] messages;
			lock (s_messages)
			{
				messages = s_messages.ToArray();
				s_messages.Clear();
			}
			MonoBehaviour[] behaviours = Running();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.m_started && IsRunning(behaviour))
				{
					behaviour.m_started = true;
					Invoke(behaviour, "Start");
				}
			}
			foreach (string callback in new string[] { "Update", "FixedUpdate" })
			{
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (behaviour.m_started && IsRunning(behaviour))
						Invoke(behaviour, callback);
				}
			}

			List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = s_coroutines;
			s_coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> pair in coroutines)
			{
				if (IsRunning(pair.Key))
					Resume(pair.Key, pair.Value);
			}

			foreach (string[] message in messages)
			{
				GameObject target = GameObject.Find(message[0]);
				if (target != null)
					target.SendMessage(message[1], message[2]);
			}

			Input.EndFrame();
			FinishQuit();
		}

		static void FinishQuit()
		{
			if (s_quit_requested && !hasQuit)
			{
				SendToAll("OnApplicationQuit");
				hasQuit = true;
			}
		}

		/// <summary>
		/// The app leaves (true) or comes back (false), as Android tells the player. A quit asked
		/// for meanwhile ends the app.
		/// </summary>
		public static void Pause(bool paused)
		{
			if (paused)
			{
				SendToAll("OnApplicationFocus", false);
				SendToAll("OnApplicationPause", true);
			}
			else
			{
				SendToAll("OnApplicationPause", false);
				SendToAll("OnApplicationFocus", true);
			}
			FinishQuit();
		}

		/// <summary>
		/// Queues a message for the named object; it is delivered at the end of the next frame. Safe
		/// from any thread.
		/// </summary>
		public static void Post(string objectName, string methodName, string value)
		{
			lock (s_messages)
				s_messages.Add(new string[] { objectName, methodName, value });
		}

		static void SendToAll(string method, params object[] args)
		{
			foreach (MonoBehaviour behaviour in Running())
				Invoke(behaviour, method, args);
		}

		static MonoBehaviour[] Running()
		{
			s_behaviours.RemoveAll(b => b.m_destroyed);
			return s_behaviours.ToArray();
		}

		static bool IsRunning(MonoBehaviour behaviour)
		{
			return behaviour != null && behaviour.gameObject.activeInHierarchy;
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
					s_coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
			}
			catch (Exception e)
			{
				LogException(owner.GetType().Name + " coroutine", e);
			}
		}

		/// <summary>
		/// Calls the method by name, private ones too. Missing arguments take the parameter's
		/// default; a value of another type is converted where it can be.
		/// </summary>
		internal static void Invoke(MonoBehaviour behaviour, string method, params object[] args)
		{
			MethodInfo info = null;
			for (Type type = behaviour.GetType(); info == null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (info == null && m.Name == method && m.GetParameters().Length <= 1)
						info = m;
				}
			}
			if (info == null)
				return;
			ParameterInfo[] parameters = info.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				object value = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : (type.IsValueType ? Activator.CreateInstance(type) : null);
				if (i < args.Length && args[i] != null)
				{
					try
					{
						value = type.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
					}
				}
				values[i] = value;
			}
			try
			{
				info.Invoke(behaviour, values);
			}
			catch (TargetInvocationException e)
			{
				LogException(behaviour.GetType().Name + "." + method, e.InnerException);
			}
		}

		/// <summary>
		/// Prints an exception as the player's log does, the same one only once in a row.
		/// </summary>
		static void LogException(string where, Exception e)
		{
			string trace = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			string text = "[exception] " + where + ": " + e.GetType().Name + ": " + e.Message + " " + trace;
			if (text != s_last_error)
				Console.WriteLine(text);
			s_last_error = text;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Ends the app at the end of this frame: OnApplicationQuit reaches every behaviour.
		/// </summary>
		public static void Quit()
		{
			PlayerLoop.s_quit_requested = true;
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>
	/// One touch stands for the mouse button, as on a phone.
	/// </summary>
	public static class Input
	{
		static bool s_button;
		static float s_axis_x;
		static float s_axis_y;
		static KeyCode s_key_down;

		public static int touchCount { get { return s_button ? 1 : 0; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_button;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == s_key_down;
		}

		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
				return s_axis_x;
			if (axisName == "Mouse Y")
				return s_axis_y;
			return 0;
		}

		/// <summary>
		/// Host side: the button held (or not) with this frame's movement.
		/// </summary>
		public static void Press(bool down, float axis_x = 0, float axis_y = 0)
		{
			s_button = down;
			s_axis_x = axis_x;
			s_axis_y = axis_y;
		}

		/// <summary>
		/// Host side: a key pressed in the next frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			s_key_down = key;
		}

		internal static void Release()
		{
			Press(false);
			s_key_down = KeyCode.None;
		}

		internal static void EndFrame()
		{
			s_key_down = KeyCode.None;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	/// <summary>
	/// No geometry: a line hits the object the host says is looked at, if it is active, has a
	/// collider and is not on the Ignore Raycast layer.
	/// </summary>
	public static class Physics
	{
		static string s_look_name;
		static Vector3? s_look_point;

		/// <summary>
		/// Host side: the object looked at by name (null: nothing), and optionally the world point
		/// on it; without one, its position.
		/// </summary>
		public static void Look(string name, Vector3? point)
		{
			s_look_name = name;
			s_look_point = point;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject obj in PlayerLoop.s_objects)
			{
				if (obj.name != s_look_name || !obj.activeInHierarchy || obj.layer == 2)
					continue;
				Collider collider = obj.GetComponent<Collider>();
				if (collider != null)
				{
					hitInfo.collider = collider;
					hitInfo.point = s_look_point ?? obj.transform.position;
					return true;
				}
			}
			return false;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "Ignore Raycast": return 2;
				case "LeftLayer": return 8;
				case "RightLayer": return 9;
			}
			return -1;
		}
	}

	/// <summary>
	/// No assets are shipped: a model is a blank object with a renderer and a collider, and anything
	/// else a blank texture named by its path.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if ((path == "HalfSphere" || path == "Shpere") && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				GameObject model = new GameObject(path, false);
				model.AddComponent<Renderer>();
				model.AddComponent<Collider>();
				return model;
			}
			Texture2D texture = new Texture2D(2, 2);
			texture.name = path;
			return texture;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		public static ScreenOrientation orientation { get; set; }
	}
}
