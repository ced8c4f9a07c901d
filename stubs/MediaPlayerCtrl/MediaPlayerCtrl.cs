// A plain stand-in for the video plugin's MediaPlayerCtrl: no decoding. An open becomes ready a
// frame later with a texture of a nominal video size and a nominal duration, then plays: the seek
// position advances a frame's time each frame until it is paused or reaches the end.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public const int NOMINAL_WIDTH = 1920;
	public const int NOMINAL_HEIGHT = 1080;
	public const int NOMINAL_DURATION = 60000;

	public delegate void VideoReady();
	public delegate void VideoEnd();

	public Texture2D m_OutputTexture;
	public VideoReady OnReady;
	public VideoEnd OnEnd;

	string m_path;
	bool m_opening = false;
	bool m_playing = false;
	int m_duration = 0;
	int m_position = 0;
	float m_volume = 1.0f;

	void Update()
	{
		if (m_opening)
		{
			m_opening = false;
			m_OutputTexture = new Texture2D(NOMINAL_WIDTH, NOMINAL_HEIGHT);
			m_OutputTexture.name = m_path;
			m_duration = NOMINAL_DURATION;
			m_position = 0;
			m_playing = true;
			if (OnReady != null)
				OnReady();
		}
		else if (m_playing)
		{
			m_position += 1000 / 60;
			if (m_position >= m_duration)
			{
				m_position = m_duration;
				m_playing = false;
				if (OnEnd != null)
					OnEnd();
			}
		}
	}

	public void Load(string strFileName)
	{
		m_path = strFileName;
		m_OutputTexture = null;
		m_opening = true;
		m_playing = false;
	}

	public void UnLoad()
	{
		m_OutputTexture = null;
		m_opening = false;
		m_playing = false;
		m_duration = 0;
		m_position = 0;
	}

	public Texture2D GetVideoTexture()
	{
		return m_OutputTexture;
	}

	public int GetVideoWidth()
	{
		return m_OutputTexture == null ? 0 : m_OutputTexture.width;
	}

	public int GetVideoHeight()
	{
		return m_OutputTexture == null ? 0 : m_OutputTexture.height;
	}

	public int GetDuration()
	{
		return m_duration;
	}

	public int GetSeekPosition()
	{
		return m_position;
	}

	public void SeekTo(int iSeek)
	{
		m_position = System.Math.Max(0, System.Math.Min(iSeek, m_duration));
	}

	public void SetVolume(float fVolume)
	{
		m_volume = fVolume;
	}

	public void Play()
	{
		if (m_OutputTexture != null)
			m_playing = true;
	}

	public void Pause()
	{
		m_playing = false;
	}
}
