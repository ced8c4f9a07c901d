// A stand-in for the Unity player on Android: AndroidJavaObject and AndroidJavaClass bridge to
// plain .NET objects that stand for Java ones, and UnityPlayer is the player's Java class.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Call and Get reach the method, field or property of that name. Objects coming back are
	/// wrapped, arrays of them too; wrapped arguments are unwrapped.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal object m_object;
		internal Type m_type;

		internal AndroidJavaObject(object obj)
		{
			m_object = obj;
			m_type = obj.GetType();
		}

		protected AndroidJavaObject()
		{
		}

		BindingFlags Flags
		{
			get { return BindingFlags.Public | (m_object == null ? BindingFlags.Static : BindingFlags.Instance); }
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(methodName, args));
		}

		public T Get<T>(string fieldName)
		{
			return Wrap<T>(Read(fieldName));
		}

		public T GetStatic<T>(string fieldName)
		{
			return Wrap<T>(Read(fieldName));
		}

		public void Dispose()
		{
		}

		object Invoke(string methodName, object[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject arg = args[i] as AndroidJavaObject;
				if (arg != null)
					args[i] = arg.m_object;
			}
			foreach (MethodInfo method in m_type.GetMethods(Flags))
			{
				if (method.Name == methodName && method.GetParameters().Length == args.Length)
				{
					try
					{
						return method.Invoke(m_object, args);
					}
					catch (TargetInvocationException e)
					{
						throw e.InnerException;
					}
				}
			}
			throw new MissingMethodException(m_type.FullName, methodName);
		}

		object Read(string fieldName)
		{
			FieldInfo field = m_type.GetField(fieldName, Flags);
			if (field != null)
				return field.GetValue(m_object);
			PropertyInfo property = m_type.GetProperty(fieldName, Flags);
			if (property != null)
				return property.GetValue(m_object);
			throw new MissingFieldException(m_type.FullName, fieldName);
		}

		static T Wrap<T>(object value)
		{
			if (value == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value);
			if (typeof(T) == typeof(AndroidJavaObject[]))
			{
				Array array = (Array)value;
				AndroidJavaObject[] objects = new AndroidJavaObject[array.Length];
				for (int i = 0; i < objects.Length; i++)
					objects[i] = array.GetValue(i) == null ? null : new AndroidJavaObject(array.GetValue(i));
				return (T)(object)objects;
			}
			return (T)Convert.ChangeType(value, typeof(T));
		}
	}

	/// <summary>
	/// A class is found by its Java name among the loaded .NET types; its static members are
	/// reached.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				m_type = assembly.GetType(className);
				if (m_type != null)
					return;
			}
			throw new TypeLoadException(className);
		}
	}
}

namespace com.unity3d.player
{
	/// <summary>
	/// The player's Java class: the host sets currentActivity, and the app's Java side calls
	/// UnitySendMessage, which the frame loop delivers.
	/// </summary>
	public class UnityPlayer
	{
		public static object currentActivity;

		public static void UnitySendMessage(string gameObject, string methodName, string message)
		{
			UnityEngine.PlayerLoop.Post(gameObject, methodName, message);
		}
	}
}
