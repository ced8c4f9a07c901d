// A stand-in for the Unity engine: scene objects and components, with only the members the scripts
// call. Nothing is rendered; a renderer only keeps its material, and a text's bounds are estimated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, DXT1 = 10, DXT5 = 12 }

	public class Object
	{
		string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// A game object goes with its children and components; a component leaves its object.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
				go.DestroyTree();
			}
			else
			{
				Component component = obj as Component;
				if (component != null)
					component.gameObject.m_components.Remove(component);
				obj.m_destroyed = true;
			}
		}

		/// <summary>
		/// Clones a loaded model into the scene, with a renderer and a collider of its own.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			foreach (Component component in source.m_components)
			{
				if (!(component is Transform))
					clone.AddComponent(component.GetType());
			}
			return clone;
		}

		// Destroyed objects compare equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = ReferenceEquals(a, null) || a.m_destroyed;
			bool b_null = ReferenceEquals(b, null) || b.m_destroyed;
			if (a_null || b_null)
				return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		bool m_active = true;
		Transform m_transform;

		public int layer;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool in_scene)
		{
			this.name = name;
			m_transform = AddComponent<Transform>();
			if (in_scene)
				PlayerLoop.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_transform.parent;
				return m_active && !m_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			m_active = value;
		}

		/// <summary>
		/// Only objects active in the hierarchy are found. A name with '/' is a path whose last part
		/// is the object and whose other parts are its nearest ancestors.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject obj in PlayerLoop.s_objects)
			{
				if (!obj.activeInHierarchy || obj.name != parts[parts.Length - 1])
					continue;
				Transform t = obj.transform.parent;
				int i = parts.Length - 2;
				while (i >= 0 && t != null && t.name == parts[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0)
					return obj;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject obj = new GameObject(type.ToString());
			obj.AddComponent<Renderer>();
			obj.AddComponent<Collider>();
			return obj;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.m_game_object = this;
			m_components.Add(component);
			if (component is TextMesh && GetComponent<Renderer>() == null)
				AddComponent<Renderer>();
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				PlayerLoop.s_behaviours.Add(behaviour);
				PlayerLoop.Invoke(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component))
					return component;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component component in m_components)
			{
				if (component.GetType().Name == type)
					return component;
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name on each behaviour of this object, private ones too. A method
		/// without a parameter takes a message that has one; a text is converted to the parameter's
		/// type where it can be.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in m_components.ToArray())
			{
				if (component is MonoBehaviour)
					PlayerLoop.Invoke((MonoBehaviour)component, methodName, value);
			}
		}

		internal void DestroyTree()
		{
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.DestroyTree();
			foreach (Component component in m_components)
				component.m_destroyed = true;
			m_destroyed = true;
			PlayerLoop.s_objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_game_object;

		public GameObject gameObject { get { return m_game_object; } }
		public Transform transform { get { return m_game_object.transform; } }

		public override string name
		{
			get { return m_game_object.name; }
			set { m_game_object.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_game_object.GetComponent<T>();
		}
	}

	/// <summary>
	/// Setting the parent keeps the local values. World values follow the parents' position,
	/// rotation and scale.
	/// </summary>
	public class Transform : Component
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (m_parent != null)
					m_parent.m_children.Add(this);
			}
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get
			{
				if (m_parent == null)
					return localPosition;
				return m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition);
			}
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		/// <summary>
		/// Runs the routine to its first yield at once; the frame loop resumes it after each
		/// frame's updates.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Resume(this, routine);
		}
	}

	public class Collider : Component
	{
	}

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			mainTextureScale = value;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			mainTextureOffset = value;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}
	}

	public class Renderer : Component
	{
		Material m_material;

		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = new Material(Shader.Find("Standard"));
				return m_material;
			}
			set { m_material = value; }
		}

		/// <summary>
		/// A text is about half its font size wide a column (a character above 0xFF takes two) and
		/// its font size high a line, in tenths at scale 1; other objects are a unit cube at their
		/// world scale.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				scale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
				TextMesh mesh = GetComponent<TextMesh>();
				if (mesh == null)
					return new Bounds(transform.position, scale);
				string[] lines = (mesh.text ?? string.Empty).Split('\n');
				int columns = 0;
				foreach (string line in lines)
				{
					int n = 0;
					foreach (char c in line.TrimEnd('\r'))
						n += c > 0xFF ? 2 : 1;
					columns = Math.Max(columns, n);
				}
				float size = (mesh.fontSize == 0 ? 13 : mesh.fontSize) / 10f;
				return new Bounds(transform.position, new Vector3(columns * size * 0.5f * scale.x, lines.Length * size * scale.y, 0));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public int fontSize;
		public Color color = Color.white;
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
