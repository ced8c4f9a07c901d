// A plain stand-in for the app's Java side: the Unity activity that AndroidFun calls through
// AndroidJavaObject. It keeps its state in a data folder (see README) and answers from it:
// preferences, content records and a stand-in download, albums from media/, a LAN share from
// share/NAME, installed packages. Billing always answers unpaid. Answers that come later go
// through UnityPlayer.UnitySendMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using com.unity3d.player;
using LitJson;

namespace AndroidApp
{
	/// <summary>
	/// A content record, with the Java object's field names. useTime is when it was last used.
	/// </summary>
	public class ContentRecord
	{
		public string contentId;
		public string title;
		public string type;
		public string subtype;
		public string author;
		public string posterImageUrl;
		public string imageFilePath;
		public string packageName;
		public string filePath;
		public long filesize;
		public long downloadFilesize;
		public long downLoadTime;
		public long useTime;
		public string downloadState;
		public int level;
	}

	public class AlbumItemRecord
	{
		public string filePath;
		public string title;
		/// <summary>1 for a video, 0 for a picture.</summary>
		public int type;
		public string thumbnailImgPath;
	}

	public class AlbumRecord
	{
		public string coverFolderName;
		public string coverImgPath;
		public int childSize;
		public AlbumItemRecord[] childContentsDataArray;
	}

	/// <summary>
	/// An entry of a LAN share; a folder's path ends with "/".
	/// </summary>
	public class ShareEntry
	{
		readonly string m_name;
		readonly string m_path;

		public ShareEntry(string name, string path)
		{
			m_name = name;
			m_path = path;
		}

		public string getFileName() { return m_name; }
		public string getPath() { return m_path; }
		public bool isDir() { return m_path.EndsWith("/"); }
	}

	public class Intent
	{
		public readonly string packageName;

		public Intent(string packageName)
		{
			this.packageName = packageName;
		}
	}

	public class PackageManager
	{
		readonly UnityActivity m_activity;

		public PackageManager(UnityActivity activity)
		{
			m_activity = activity;
		}

		public Intent getLaunchIntentForPackage(string packageName)
		{
			return m_activity.isPackageInstalled(packageName) ? new Intent(packageName) : null;
		}
	}

	/// <summary>
	/// Files of the data folder: prefs.json and remote_prefs.json (the 3D and 2D sides'
	/// preferences), contents.json (content records; relative paths are taken from the folder),
	/// installed.txt (a package a line), media/ (each folder of pictures or videos an album) and
	/// share/NAME/ (the share of the LAN computer NAME, as smb://NAME/).
	/// </summary>
	public class UnityActivity
	{
		public const string LOCAL_RES_KEY = "local_res";
		const long NOMINAL_FILESIZE = 100 * 1024 * 1024;
		static readonly string[] PICTURES = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".webp" };
		static readonly string[] VIDEOS = { ".mp4", ".mov", ".mkv", ".flv", ".ts", ".m2ts", ".mpg", ".mpeg", ".rmvb", ".wmv", ".avi" };

		readonly string m_folder;
		readonly Dictionary<string, string> m_prefs;
		readonly Dictionary<string, string> m_remote_prefs;
		readonly List<ContentRecord> m_contents;
		readonly Dictionary<string, AlbumRecord[]> m_local_res = new Dictionary<string, AlbumRecord[]>();
		string m_share_path;

		public UnityActivity(string folder)
		{
			m_folder = Path.GetFullPath(folder);
			Directory.CreateDirectory(m_folder);
			m_prefs = Read<Dictionary<string, string>>("prefs.json") ?? new Dictionary<string, string>();
			m_remote_prefs = Read<Dictionary<string, string>>("remote_prefs.json") ?? new Dictionary<string, string>();
			m_contents = Read<List<ContentRecord>>("contents.json") ?? new List<ContentRecord>();
			foreach (ContentRecord record in m_contents)
			{
				record.filePath = Resolve(record.filePath);
				record.imageFilePath = Resolve(record.imageFilePath);
			}
			string[] computers = Directory.Exists(ShareRoot) ? Directory.GetDirectories(ShareRoot) : new string[0];
			Array.Sort(computers, StringComparer.Ordinal);
			if (computers.Length > 0)
				m_share_path = "smb://" + Path.GetFileName(computers[0]) + "/";
		}

		string ShareRoot { get { return Path.Combine(m_folder, "share"); } }

		T Read<T>(string name)
		{
			string path = Path.Combine(m_folder, name);
			return File.Exists(path) ? JsonMapper.ToObject<T>(File.ReadAllText(path)) : default(T);
		}

		void Write(string name, object value)
		{
			JsonWriter writer = new JsonWriter();
			writer.PrettyPrint = true;
			JsonMapper.ToJson(value, writer);
			File.WriteAllText(Path.Combine(m_folder, name), writer.ToString());
		}

		string Resolve(string path)
		{
			if (string.IsNullOrEmpty(path) || path.StartsWith("/") || path.Contains("://"))
				return path;
			return Path.Combine(m_folder, path);
		}

		public string getSPValue(string key)
		{
			string value;
			return m_prefs.TryGetValue(key, out value) ? value : string.Empty;
		}

		public void setSPValue(string key, string value)
		{
			m_prefs[key] = value;
			Write("prefs.json", m_prefs);
		}

		public string getSPValueRemote(string key)
		{
			string value;
			return m_remote_prefs.TryGetValue(key, out value) ? value : string.Empty;
		}

		public void setSPValueRemote(string key, string value)
		{
			m_remote_prefs[key] = value;
			Write("remote_prefs.json", m_remote_prefs);
		}

		public string getVersion() { return "1.0.0"; }
		public string getDeviceId() { return "standin-device"; }
		public int getUid() { return 0; }

		public void quit()
		{
			UnityEngine.Application.Quit();
		}

		public void exit(int delay)
		{
			UnityEngine.Application.Quit();
		}

		public ContentRecord getVrContent(string id)
		{
			return m_contents.Find(c => c.contentId == id);
		}

		public ContentRecord[] u3dGetVrContent(string type)
		{
			return m_contents.Where(c => c.type == type && c.downloadState == "DOWNLOADED").ToArray();
		}

		/// <summary>
		/// At most count downloaded records, the most recently used first.
		/// </summary>
		public ContentRecord[] getAllVrContent(int count)
		{
			return m_contents.Where(c => c.downloadState == "DOWNLOADED").OrderByDescending(c => c.useTime).Take(count).ToArray();
		}

		public void updateContentTime(string id)
		{
			ContentRecord record = getVrContent(id);
			if (record != null)
			{
				record.useTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
				Write("contents.json", m_contents);
			}
		}

		/// <summary>
		/// Starts (or restarts) a download: the record is DOWNLOADING from nothing.
		/// </summary>
		public void contentDownload(string id, string type, string poster, string title, string subtype, int price, string author)
		{
			ContentRecord record = getVrContent(id);
			if (record == null)
			{
				record = new ContentRecord();
				record.contentId = id;
				m_contents.Add(record);
			}
			record.type = type;
			record.posterImageUrl = poster;
			record.title = title;
			record.subtype = subtype;
			record.author = author;
			record.filesize = NOMINAL_FILESIZE;
			record.downloadFilesize = 0;
			record.downLoadTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
			record.downloadState = "DOWNLOADING";
			Write("contents.json", m_contents);
		}

		/// <summary>
		/// A plain stand-in of the download manager: each ask advances a download by a quarter,
		/// then answers "id:STATE:offset" (offset in tenths of a percent). Unknown ids get no
		/// answer.
		/// </summary>
		public void getVrContentAsync(string objectName, string id)
		{
			ContentRecord record = getVrContent(id);
			if (record == null)
				return;
			if (record.downloadState == "DOWNLOADING")
			{
				record.downloadFilesize = Math.Min(record.filesize, record.downloadFilesize + record.filesize / 4);
				if (record.downloadFilesize >= record.filesize)
					record.downloadState = "DOWNLOADED";
				Write("contents.json", m_contents);
			}
			long offset = record.filesize > 0 ? record.downloadFilesize * 1000 / record.filesize : 0;
			UnityPlayer.UnitySendMessage(objectName, "getVrContentReturn", id + ":" + record.downloadState + ":" + offset);
		}

		public int isContentPurchased(string id)
		{
			return 0;
		}

		public bool isPackageInstalled(string packageName)
		{
			string path = Path.Combine(m_folder, "installed.txt");
			return !string.IsNullOrEmpty(packageName) && File.Exists(path)
				&& File.ReadAllLines(path).Any(line => line.Trim() == packageName);
		}

		public PackageManager getPackageManager()
		{
			return new PackageManager(this);
		}

		public void startActivity(Intent intent)
		{
			Console.WriteLine("[android] launch " + intent.packageName);
		}

		public long getTotalRxBytes()
		{
			return NetworkInterface.GetAllNetworkInterfaces().Sum(n => n.GetIPStatistics().BytesReceived);
		}

		/// <summary>
		/// Scans media/ and answers objectName's getLocalResReturn with the key of the result.
		/// </summary>
		public void getLocalResAsync(string objectName)
		{
			List<AlbumRecord> albums = new List<AlbumRecord>();
			string media = Path.Combine(m_folder, "media");
			string[] folders = Directory.Exists(media) ? Directory.GetDirectories(media, "*", SearchOption.AllDirectories) : new string[0];
			Array.Sort(folders, StringComparer.Ordinal);
			foreach (string folder in folders)
			{
				List<AlbumItemRecord> items = new List<AlbumItemRecord>();
				string[] files = Directory.GetFiles(folder);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					string ext = Path.GetExtension(file).ToLowerInvariant();
					bool picture = PICTURES.Contains(ext);
					if (!picture && !VIDEOS.Contains(ext))
						continue;
					AlbumItemRecord item = new AlbumItemRecord();
					item.filePath = file;
					item.title = Path.GetFileName(file);
					item.type = picture ? 0 : 1;
					item.thumbnailImgPath = picture ? file : null;
					items.Add(item);
				}
				if (items.Count == 0)
					continue;
				AlbumRecord album = new AlbumRecord();
				album.coverFolderName = Path.GetFileName(folder);
				AlbumItemRecord cover = items.Find(i => i.type == 0);
				album.coverImgPath = cover == null ? null : cover.filePath;
				album.childSize = items.Count;
				album.childContentsDataArray = items.ToArray();
				albums.Add(album);
			}
			m_local_res[LOCAL_RES_KEY] = albums.ToArray();
			UnityPlayer.UnitySendMessage(objectName, "getLocalResReturn", LOCAL_RES_KEY);
		}

		public AlbumRecord[] getSavedLocalRes(string key)
		{
			AlbumRecord[] albums;
			return m_local_res.TryGetValue(key, out albums) ? albums : new AlbumRecord[0];
		}

		public AlbumRecord getLocalResThumbnail(AlbumRecord album)
		{
			return album;
		}

		public ShareEntry[] getShareCurrentList()
		{
			return ListShare();
		}

		public ShareEntry[] getShareChildList(ShareEntry entry)
		{
			m_share_path = entry.getPath();
			return ListShare();
		}

		public ShareEntry[] getShareParentList()
		{
			if (m_share_path != null && m_share_path.Count(c => c == '/') > 3)
			{
				string path = m_share_path.TrimEnd('/');
				m_share_path = path.Substring(0, path.LastIndexOf('/') + 1);
			}
			return ListShare();
		}

		/// <summary>
		/// The folders, then the files, of the current share folder.
		/// </summary>
		ShareEntry[] ListShare()
		{
			List<ShareEntry> entries = new List<ShareEntry>();
			if (m_share_path == null)
				return entries.ToArray();
			string local = Path.Combine(ShareRoot, m_share_path.Substring("smb://".Length));
			string[] folders = Directory.GetDirectories(local);
			string[] files = Directory.GetFiles(local);
			Array.Sort(folders, StringComparer.Ordinal);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string folder in folders)
				entries.Add(new ShareEntry(Path.GetFileName(folder), m_share_path + Path.GetFileName(folder) + "/"));
			foreach (string file in files)
				entries.Add(new ShareEntry(Path.GetFileName(file), m_share_path + Path.GetFileName(file)));
			return entries.ToArray();
		}

		/// <summary>
		/// The address the app's own HTTP server would stream the share's file from.
		/// </summary>
		public string smbToHttpUrl(string path)
		{
			string[] parts = path.Substring("smb://".Length).Split('/');
			return "http://localhost:8089/smb/" + string.Join("/", parts.Select(Uri.EscapeDataString));
		}
	}
}
