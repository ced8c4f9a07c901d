using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using com.unity3d.player;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The headset's input as commands, one a line, each running the frames it needs at about 60
	/// a second: look NAME [X Y Z], look, turn X Y Z, tap, back, drag DX DY, wait N,
	/// send OBJECT METHOD [ARG], pause, resume, dump, quit.
	/// </summary>
	public class Commands
	{
		public int FrameMilliseconds = 16;
		readonly Stopwatch m_clock = Stopwatch.StartNew();
		long m_next_frame;

		/// <summary>
		/// Returns false when the program should end: on quit, or once the app has quit.
		/// </summary>
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return true;
			switch (words[0])
			{
				case "look":
					// A name may hold spaces; three numbers at the end are the point.
					string[] parts = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					int name_end = parts.Length;
					float x, y, z;
					Vector3? point = null;
					if (parts.Length >= 5 && IsNumber(parts[parts.Length - 3], out x) && IsNumber(parts[parts.Length - 2], out y) && IsNumber(parts[parts.Length - 1], out z))
					{
						point = new Vector3(x, y, z);
						name_end -= 3;
					}
					Physics.Look(name_end > 1 ? string.Join(" ", parts, 1, name_end - 1) : null, point);
					Frames(1);
					break;
				case "turn":
					GameObject.Find("CardboardHead").transform.localRotation = Quaternion.Euler(Number(words[1]), Number(words[2]), Number(words[3]));
					Frames(1);
					break;
				case "tap":
					Input.Press(true);
					Frames(1);
					Input.Press(false);
					Frames(1);
					break;
				case "back":
					Input.PressKey(KeyCode.Escape);
					Frames(1);
					break;
				case "drag":
					Input.Press(true);
					Frames(2);
					Input.Press(true, Number(words[1]), Number(words[2]));
					Frames(1);
					Input.Press(false);
					Frames(1);
					break;
				case "wait":
					Frames(int.Parse(words[1]));
					break;
				case "send":
					UnityPlayer.UnitySendMessage(words[1], words[2], words.Length > 3 ? words[3] : string.Empty);
					Frames(1);
					break;
				case "pause":
					PlayerLoop.Pause(true);
					break;
				case "resume":
					PlayerLoop.Pause(false);
					break;
				case "dump":
					Dump(Console.Out);
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
			return !PlayerLoop.hasQuit;
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		static bool IsNumber(string text, out float value)
		{
			return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count && !PlayerLoop.hasQuit; i++)
			{
				PlayerLoop.RunFrame();
				long now = m_clock.ElapsedMilliseconds;
				m_next_frame = Math.Max(m_next_frame + FrameMilliseconds, now);
				if (m_next_frame > now)
					Thread.Sleep((int)(m_next_frame - now));
			}
		}

		/// <summary>
		/// Every object active in the hierarchy: its path, text, texture and colour (a text's
		/// colour tinted by its material's), then the Head's rotation.
		/// </summary>
		public static void Dump(TextWriter writer)
		{
			foreach (GameObject obj in PlayerLoop.objects)
			{
				if (!obj.activeInHierarchy)
					continue;
				string line = obj.name;
				for (Transform t = obj.transform.parent; t != null; t = t.parent)
					line = t.name + "/" + line;
				Renderer renderer = obj.GetComponent<Renderer>();
				TextMesh text = obj.GetComponent<TextMesh>();
				if (text != null)
					line += " text=\"" + text.text.Replace("\r", string.Empty).Replace("\n", "|") + "\"";
				if (renderer != null)
				{
					Color color = renderer.material.color;
					if (text != null)
						color = new Color(color.r * text.color.r, color.g * text.color.g, color.b * text.color.b, color.a * text.color.a);
					if (renderer.material.mainTexture != null)
						line += " texture=" + renderer.material.mainTexture.name;
					line += " color=" + color;
				}
				writer.WriteLine(line);
			}
			Transform head = GameObject.Find("Head").transform;
			writer.WriteLine("Head rotation=" + head.rotation + " euler=" + head.rotation.eulerAngles);
		}
	}
}
