/*
 * Snapshot of one content record read field by field from an Android Java object, covering
 * metadata, local paths and download progress.
 */
using UnityEngine;
using LitJson;
 
public class VrContent
{
	public string contentId;
	public string title;
	public string type;
	/// <summary>
	/// The constructor does not read this field, so it stays empty unless it is set later.
	/// </summary>
	public string subtype = string.Empty;
	public string posterImageUrl;
	public string imageFilePath;
	public string author;
	public string packageName;
	public string filePath;
	public long filesize;
	public long downloadedFilesize;
	public long downLoadTime;
	public string downloadState ;
	public int level;
	
	public VrContent(AndroidJavaObject jObject)
	{
		this.contentId = jObject.Get<string>("contentId");
		this.title = jObject.Get<string>("title");
		this.type = jObject.Get<string>("type");
		this.posterImageUrl = jObject.Get<string>("posterImageUrl");
		this.imageFilePath = jObject.Get<string>("imageFilePath");
		this.packageName = jObject.Get<string>("packageName");
		this.filePath = jObject.Get<string>("filePath");
		this.filesize = jObject.Get<long>("filesize");
		// The Java field is named downloadFilesize, without the "ed".
		this.downloadedFilesize = jObject.Get<long>("downloadFilesize");
		this.downLoadTime = jObject.Get<long>("downLoadTime");
		this.downloadState = jObject.Get<string>("downloadState");
		this.level = jObject.Get<int>("level");
	}
}
