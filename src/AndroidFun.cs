/*
 * Forwards each call by name to the Java activity in m_activity, passing arguments through and
 * returning strings and numbers unchanged. Java objects that come back are wrapped. A null object
 * or null array becomes null, and each array element gets its own wrapper in the same order.
 * VrAlbum and VrShare keep their Java object as jo, which getLocalResThumbnail and
 * getShareChildList hand back to Java. The async methods return nothing, and getSavedLocalRes
 * needs the key that the reply to getLocalResAsync carries.
 */
using UnityEngine;

/// <summary>
/// The bridge to the app's Java side. Each method calls the Java method of the same name on the
/// Unity activity and wraps the Java objects that come back in VrContent, VrAlbum and VrShare.
/// </summary>
public class AndroidFun
{
	/// <summary>
	/// Set once in the constructor and never replaced, so every call of this instance goes to the
	/// same activity object.
	/// </summary>
	AndroidJavaObject m_activity;
	
	public AndroidFun()
	{
		m_activity = Tools.GetUnityActivity();
	}
	
	public string getSPValue(string key)
	{
		return m_activity.Call<string>("getSPValue", key);
	}
	
	public void setSPValue(string key, string value)
	{
		m_activity.Call("setSPValue", key, value);
	}
	
	public string getSPValueRemote(string key)
	{
		return m_activity.Call<string>("getSPValueRemote", key);
	}
	
	public void setSPValueRemote(string key, string value)
	{
		m_activity.Call("setSPValueRemote", key, value);
	}
	
	public string getVersion()
	{
		return m_activity.Call<string>("getVersion");
	}
	
	public string getDeviceId()
	{
		return m_activity.Call<string>("getDeviceId");
	}
	
	public int getUid()
	{
		return m_activity.Call<int>("getUid");
	}
	
	public void quit()
	{
		m_activity.Call("quit");
	}
	
	public void exit(int delay)
	{
		m_activity.Call("exit", delay);
	}
	
	public VrContent getVrContent(string id)
	{
		AndroidJavaObject jo = m_activity.Call<AndroidJavaObject>("getVrContent", id);
		// A null Java object yields null rather than a VrContent wrapping null, so callers must
		// test the result.
		if (jo == null)
			return null;
		return new VrContent(jo);
	}
	
	public VrContent[] getAllVrContent(int count)
	{
		return ToContents(m_activity.Call<AndroidJavaObject[]>("getAllVrContent", count));
	}
	
	public VrContent[] u3dGetVrContent(string type)
	{
		return ToContents(m_activity.Call<AndroidJavaObject[]>("u3dGetVrContent", type));
	}
	
	public void updateContentTime(string id)
	{
		m_activity.Call("updateContentTime", id);
	}
	
	public void contentDownload(string id, string type, string poster, string title, string subtype, int price, string author)
	{
		m_activity.Call("contentDownload", id, type, poster, title, subtype, price, author);
	}
	
	/// <summary>
	/// The answer comes later to objectName's getVrContentReturn as "id:state:offset".
	/// </summary>
	public void getVrContentAsync(string objectName, string id)
	{
		m_activity.Call("getVrContentAsync", objectName, id);
	}
	
	public int isContentPurchased(string id)
	{
		return m_activity.Call<int>("isContentPurchased", id);
	}
	
	public bool isPackageInstalled(string packageName)
	{
		return m_activity.Call<bool>("isPackageInstalled", packageName);
	}
	
	public long getTotalRxBytes()
	{
		return m_activity.Call<long>("getTotalRxBytes");
	}
	
	/// <summary>
	/// The answer comes later to objectName's getLocalResReturn with the key to read it by.
	/// </summary>
	public void getLocalResAsync(string objectName)
	{
		m_activity.Call("getLocalResAsync", objectName);
	}
	
	/// <summary>
	/// Each album is wrapped with false, where getLocalResThumbnail uses true; a null array stays
	/// null.
	/// </summary>
	public VrAlbum[] getSavedLocalRes(string key)
	{
		AndroidJavaObject[] objects = m_activity.Call<AndroidJavaObject[]>("getSavedLocalRes", key);
		if (objects == null)
			return null;
		VrAlbum[] albums = new VrAlbum[objects.Length];
		for (int i = 0; i < albums.Length; i++)
		{
			albums[i] = new VrAlbum(objects[i], false);
		}
		return albums;
	}
	
	public VrAlbum getLocalResThumbnail(VrAlbum album)
	{
		// Passes the album's own Java object back and wraps the answer as a new VrAlbum, leaving
		// the argument as it was.
		return new VrAlbum(m_activity.Call<AndroidJavaObject>("getLocalResThumbnail", album.jo), true);
	}
	
	public VrShare[] getShareCurrentList()
	{
		return ToShares(m_activity.Call<AndroidJavaObject[]>("getShareCurrentList"));
	}
	
	public VrShare[] getShareChildList(VrShare share)
	{
		// The share is named to Java by jo, the Java object it wraps.
		return ToShares(m_activity.Call<AndroidJavaObject[]>("getShareChildList", share.jo));
	}
	
	public VrShare[] getShareParentList()
	{
		return ToShares(m_activity.Call<AndroidJavaObject[]>("getShareParentList"));
	}
	
	public string smbToHttpUrl(string path)
	{
		return m_activity.Call<string>("smbToHttpUrl", path);
	}
	
	/// <summary>
	/// Keeps null apart from empty: a null array gives null, while a Java array of three objects
	/// gives three VrContents in the same order.
	/// </summary>
	static VrContent[] ToContents(AndroidJavaObject[] objects)
	{
		if (objects == null)
			return null;
		VrContent[] contents = new VrContent[objects.Length];
		for (int i = 0; i < contents.Length; i++)
		{
			contents[i] = new VrContent(objects[i]);
		}
		return contents;
	}
	
	/// <summary>
	/// Works like ToContents, wrapping each element as a VrShare.
	/// </summary>
	static VrShare[] ToShares(AndroidJavaObject[] objects)
	{
		if (objects == null)
			return null;
		VrShare[] shares = new VrShare[objects.Length];
		for (int i = 0; i < shares.Length; i++)
		{
			shares[i] = new VrShare(objects[i]);
		}
		return shares;
	}
}
