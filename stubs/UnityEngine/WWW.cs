// A stand-in for the Unity engine: WWW, loading file:// paths and http addresses in the background.
// Requests go through the standard proxy settings (http_proxy) of HttpClient.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient s_client;

		readonly string m_url;
		byte[] m_bytes = new byte[0];
		volatile bool m_done;

		public WWW(string url)
		{
			m_url = url;
			Task.Run(Load);
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_done; } }
		public string error { get; private set; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

		async Task Load()
		{
			try
			{
				if (m_url.StartsWith("file://"))
				{
					m_bytes = File.ReadAllBytes(m_url.Substring("file://".Length));
				}
				else
				{
					if (s_client == null)
						s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(20) };
					m_bytes = await s_client.GetByteArrayAsync(m_url);
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			m_done = true;
		}

		/// <summary>
		/// Takes the size of the PNG or JPEG received; the texture is left as it is for anything
		/// else.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = m_bytes;
			if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				SetSize(tex, b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
				return;
			}
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
				return;
			int i = 2;
			while (i + 8 < b.Length && b[i] == 0xFF)
			{
				int marker = b[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					SetSize(tex, b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
					return;
				}
				i += 2 + (b[i + 2] << 8 | b[i + 3]);
			}
		}

		/// <summary>
		/// Drops the bytes received.
		/// </summary>
		public void Dispose()
		{
			m_bytes = new byte[0];
		}

		void SetSize(Texture2D tex, int width, int height)
		{
			tex.width = width;
			tex.height = height;
			tex.name = m_url;
		}
	}
}
