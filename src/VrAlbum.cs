/*
 * Copies an album and its entries out of Android Java objects, field by field by name, into plain
 * C# fields.
 */
using UnityEngine;
using LitJson;

public class VrAlbumItem
{
	public string fileName;
	public string title;
	public int type;
	public string thumbnailImgPath;
	
	public VrAlbumItem(AndroidJavaObject jObject)
	{
		this.fileName = jObject.Get<string>("filePath");
		this.title = jObject.Get<string>("title");
		this.type = jObject.Get<int>("type");
		this.thumbnailImgPath = jObject.Get<string>("thumbnailImgPath");
	}
}
 
public class VrAlbum
{
	public AndroidJavaObject jo;
	public string folderName;
	public string imagePath;
	public int childSize;
	public VrAlbumItem[] items;
	
	/// <summary>
	/// The Java object is kept in jo and childSize is always read. items is filled only when
	/// loadChildren is true and stays null otherwise.
	/// </summary>
	public VrAlbum(AndroidJavaObject jObject, bool loadChildren)
	{
		this.jo = jObject;
		this.folderName = jo.Get<string>("coverFolderName");
		this.imagePath = jo.Get<string>("coverImgPath");
		this.childSize = jo.Get<int>("childSize");
		if (loadChildren)
		{
			AndroidJavaObject[] childObjects = jo.Get<AndroidJavaObject[]>("childContentsDataArray");
			items = new VrAlbumItem[childObjects.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new VrAlbumItem(childObjects[i]);
			}
		}
	}
}
