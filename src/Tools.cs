/*
 * Static helpers shared across the app: Android calls through AndroidJavaObject, battery and clock
 * readouts, text fitting for TextMesh and for fixed-width lines, a file-extension check and a
 * millisecond clock formatter. None of them keep state between calls.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;
using LitJson;

public class Tools {
	
	public const float LIST_ALPHA_RANGE = 2.0f;
	
	public const string TYPE_GAME = "game";
	public const string TYPE_VIDEO = "video";
	public const string TYPE_GLOBAL = "global";
	public const string TYPE_NORMAL = "normal";
	public const string TYPE_PICTURE = "picture";
	
	/// <summary>
	/// Each flag is its type name followed by an underscore, for example "game_".
	/// </summary>
	public const string TYPE_FLAG_GAME = TYPE_GAME + "_";
	public const string TYPE_FLAG_VIDEO = TYPE_VIDEO + "_";
	public const string TYPE_FLAG_GLOBAL = TYPE_GLOBAL + "_";
	public const string TYPE_FLAG_NORMAL = TYPE_NORMAL + "_";
	public const string TYPE_FLAG_PICTURE = TYPE_PICTURE + "_";
	
	public const int IS_TEST = 0;
	
	[DllImport("desmond")]
	public static extern int addNum(int a, int b);
	
	/// <summary>
	/// The class wrapper is disposed here, but the returned activity object is left for the caller
	/// to dispose.
	/// </summary>
	public static AndroidJavaObject GetUnityActivity()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		jc.Dispose();
		return jo;
	}
 
	public static int GetBatteryLevel()
	{        
        try
		{
			string text = File.ReadAllText("/sys/class/power_supply/battery/capacity");
			// int.Parse accepts the trailing newline of the sysfs file. A missing file, denied
			// access or non-numeric text all end in the catch and give 0.
			return int.Parse(text);
		}
        catch (System.SystemException)
		{
		}
		return 0;
	}
	
	public static string GetSystemTime()
	{
		DateTime time = DateTime.Now;
		// The minutes are padded to two digits, so 9:05 comes out as "9:05".
		return string.Format("{0}:{1:00}", time.Hour, time.Minute);
	}
	
	public static Home GetHomeScript()
	{
		return GameObject.Find("CardboardHead").GetComponent("Home") as Home;
	}
	
	/// <summary>
	/// Trims one character at a time until the rendered width is below width or fewer than 5
	/// characters remain, then appends "..." if anything was cut.
	/// </summary>
	public static void SetMeshText(TextMesh mesh, string text, float width = 1)
	{
		string s = text;
		int len = s.Length;
		while (true)
		{
			mesh.text = s;
			Vector3 size = mesh.GetComponent<Renderer>().bounds.size;			
			if (size.x < width)
			{
				break;
			}
			s = s.Substring(0, s.Length - 1);
			if (s.Length < 5)
				break;
		}
		if (s.Length < len)
			s = s + "...";
		mesh.text = s;
	}
	
	/// <summary>
	/// Returns how many leading characters fit in width columns, counting characters above 0xFF as
	/// two columns. For "ab中d" with width 3, the count runs a=1, b=2, 中=4, and 4 exceeds 3, so 2 is
	/// returned; empty text gives 0.
	/// </summary>
	public static int GetLineLength(string text, int width)
	{
		int j = 0;
		int len = 0;
		for (j = 0; j < text.Length; j++)
		{
			if (text[j] > 0xFF)
			{
				len += 2;
			}
			else
			{
				len += 1;
			}
			if (len > width)
				break;
		}
		return j;
	}
	
	/// <summary>
	/// Null or empty text returns a fixed placeholder. Otherwise line breaks become spaces and up
	/// to max_line_count lines are cut with GetLineLength, each ending in \r\n. If a further line
	/// remains, the last three characters (the final \r\n and one character) are replaced by "...".
	/// </summary>
	public static string SplitToMultiLines(string text, int line_width, int max_line_count)
	{
		if ((text == null) || (text == string.Empty))
			return "小编很懒哦，暂时没加介绍。";
		
		string s = text.Replace("\r\n", " ");
		s = s.Replace("\n\n", " ");
		s = s.Replace("\n", " ");
		string s2 = string.Empty;
		int line_count = 0;
		while (true)
		{
			int n = GetLineLength(s, line_width);
			if (n == 0)
				break;
			line_count++;
			if (line_count <= max_line_count)
			{
				s2 += s.Substring(0, n);
				s2 += "\r\n";
			}
			else
			{
				s2 = s2.Substring(0, s2.Length - 3) + "...";
				break;
			}
			s = s.Substring(n);
		}
		return s2;
	}
	
	public static bool IsVideo(string fileName)
	{
		// Contains is a case-sensitive substring test, so a match can occur anywhere in the name.
		// Audio extensions such as .mp3 also return true.
		string[] names = {".mp4", ".mov", ".mkv", ".flv", ".ts", ".mts", ".m2ts", ".mpg", ".mpeg", ".mp3", "mp2", ".rm", ".rmvb", ".wmv", ".wma", ".avi" };
		for (int k = 0; k < names.Length; k++)
		{
			if (fileName.Contains(names[k]))
				return true;
		}
		return false;
	}
	
	public static void OpenUnityApp(string packageName) 
	{ 
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager"); 
		AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName); 
		// A package without a launch activity has no intent, so nothing is started.
		if (launchIntent != null)
			jo.Call("startActivity", launchIntent); 
		
		jc.Dispose(); 
		jo.Dispose(); 
		packageManager.Dispose(); 
		if (launchIntent != null)
			launchIntent.Dispose();
	} 
	
	public static string TimeToString(int ms)
	{
		int _runningTime = ms / 1000;
		int _runninghour = _runningTime / 3600;
		_runningTime %= 3600;
		int _runningminute = _runningTime / 60;
		_runningTime %= 60;
		// For example, 3725000 ms is 3725 s, which gives 1 hour, 2 minutes and 5 seconds,
		// formatted "1:02:05"; hours are not padded.
		return _runninghour.ToString("0:") + _runningminute.ToString("00:") + _runningTime.ToString("00");
	}
}
