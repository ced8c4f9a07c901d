/*
 * Sends one analytics hit per Send call without waiting for it, combining key and value with the
 * device id, version and user id last given to SetParameters.
 */
using UnityEngine;

public class Statistics
{	
	static string m_version = "0.0.0.0";
	static string m_device_id = "deviceid";
	static string m_uid = string.Empty;
	
	public static void SetParameters(string version, string device_id, string uid)
	{
		m_version = version;
		m_device_id = device_id;
		m_uid = uid;
	}
	
	public static void Send(string key, string value)
	{
		string url = "http://stats.example/?u=xmpconv2&u1=" + m_device_id + "&u2=" + m_version + "&u3=" + key + "&u4=" + value + "&u5=" + m_uid;
		
		WWW w = new WWW(url);
	}
}
