/*
 * One tile of a scrolling list whose scene objects exist only while it is at least partly visible.
 * The constructor stores the content data and a position relative to a site object. Every later
 * change (move, alpha, brightness, texture, active flag) ends in update_state. That method
 * computes an edge fade from the offset of the tile inside the site. A positive fade creates the
 * cube, title, progress bar and optional play flag on demand and colours them, and a zero fade
 * destroys them.
 */
using UnityEngine;
using System;
 
public class VrItem
{
	VrItemList m_list;
	int m_index = -1;
 
	GameObject m_site;
	GameObject m_plane;
	GuiText m_text;
	GuiProgress m_progress;
	GameObject m_video_flag;
	bool m_h_scroll;
 
	Vector3 m_item_position;
	/// <summary>
	/// m_item_position is the offset from the site. m_local_position is in the space of the site's
	/// parent, lifted by PLANE_FLOAT_DISTANCE, and it changes with move(). For a site at (1, 0, 2)
	/// and an offset of (0.5, 0, 0), it starts at (1.5, 0.12, 2).
	/// </summary>
	Vector3 m_local_position;		
	float m_w;
	float m_h;
	const float PLANE_FLOAT_DISTANCE = 0.12f;
	const float TEXT_WIDTH = 1;
 
	string m_id = string.Empty;
	string m_type = string.Empty;
	string m_subtype = string.Empty;
	string m_poster = string.Empty;
	string m_poster_file = string.Empty;
	string m_imageFilePath = string.Empty;
	string m_title = string.Empty;
	string m_author = string.Empty;
	string m_packagename = string.Empty;
	int m_price = 0;
	VrAlbum m_album;
	int m_album_type = 0;
	VrShare m_share;
 
	/// <summary>
	/// -1 means no progress has been set yet; create_objects shows the bar only for values of 0 or
	/// more.
	/// </summary>
	int m_percent = -1;
 
	bool m_texture_loading = false;
	Texture m_texture = null;
 
	bool m_active = true;
	/// <summary>
	/// The plane alpha is fade * m_alpha * m_plane_alpha, where m_plane_alpha is 0.66 before a
	/// texture arrives and 1 after. m_bright sets the grey level of the plane.
	/// </summary>
	float m_alpha = 1.0f;
	float m_plane_alpha = 0.5f;
	float m_bright = 0.5f;
 
	bool m_selected = false;
 
	public VrItem(VrItemList list, int index, GameObject site, bool h_scroll, 
		Vector3 item_position, float w, float h, 
		string id, string type, string subtype, 
		string poster, string poster_file, 
		string title, string author, 
		string packagename, int price,
		VrAlbum album, int album_type, VrShare share)
	{
		m_list = list;
		m_index = index;
		m_site = site;
		m_h_scroll = h_scroll;
		m_item_position = item_position;		
		m_w = w;
		m_h = h;	
		m_local_position = new Vector3(
			m_site.transform.localPosition.x + m_item_position.x, 
			m_site.transform.localPosition.y + m_item_position.y + PLANE_FLOAT_DISTANCE, 
			m_site.transform.localPosition.z + m_item_position.z);
		m_id = id;
		m_type = type;
		m_subtype = subtype;
		m_poster = poster;
		m_poster_file = poster_file;
		// Escaped quotes (a backslash followed by a quote) in the title become plain quotes.
		m_title = title.Replace("\\'", "'");

		m_author = author;
		m_packagename = packagename;
 
		m_price = price;
 
		m_album = album;
		m_album_type = album_type;

		m_share = share;
		// The tile's objects may be created right away here if the initial position lies inside
		// the fade bounds.
		update_state();
	}
 
	public VrItem GetPrevItem()
	{
		return m_list.get_item(m_index - 1);
	}
 
	public VrItem GetNextItem()
	{
		return m_list.get_item(m_index + 1);
	}
 
	public GameObject get_plane_object()
	{
		return m_plane;
	}
	public GameObject get_progress_object()
	{
		if (m_progress == null)
		{
			return null;
		}
		return m_progress.GetGameObject();
	}
	public string get_id()
	{
		return m_id;
	}
 
	public string get_type()
	{
		return m_type;
	}
 
	public string get_subtype()
	{
		return m_subtype;
	}
 
	public string get_poster()
	{
		return m_poster;
	}
 
	public string get_poster_file()
	{
		return m_poster_file;
	}
 
	public string get_title()
	{
		return m_title;
	}
 
	public string get_author()
	{
		return m_author;
	}
 
	public string get_packagename()
	{
		return m_packagename;
	}
 
	public int get_price()
	{
		return m_price;
	}
 
	public VrAlbum get_album()
	{
		return m_album;
	}
 
	public int get_album_type()
	{
		return m_album_type;
	}
	
	public VrShare get_share()
	{
		return m_share;
	}
 
	public void set_texture_loading()
	{
		m_texture_loading = true;
	}
	public bool is_texture_loading()
	{
		return m_texture_loading;
	}
 
	public Texture get_texture()
	{
		return m_texture;
	}
	public void set_texture(Texture texture)
	{
		m_texture = texture;
		if (m_plane != null)
		{
			m_plane.GetComponent<Renderer>().material.mainTexture = m_texture;

			// Full opacity is only set when the plane already exists. create_objects starts the
			// plane at 0.66, or at full opacity once the texture is loaded.
			m_plane_alpha = 1.0f;
		}
		update_state();
	}
 
	public float get_x()
	{
		return m_local_position.x - m_site.transform.localPosition.x;
	}
	public float get_y()
	{
		return m_local_position.y - m_site.transform.localPosition.y;
	}
	public float get_z()
	{
		return m_local_position.z - m_site.transform.localPosition.z;
	}
 
	/// <summary>
	/// Shifts the stored position and any existing objects by the same offset. m_text and
	/// m_progress exist whenever m_plane does, because create_objects makes them together.
	/// </summary>
	public void move(float x_offset, float y_offset, float z_offset)
	{
		Vector3 move_offset = new Vector3(x_offset, y_offset, z_offset);
		m_local_position = m_local_position + move_offset;
		if (m_plane != null)
		{
			m_plane.transform.localPosition = m_plane.transform.localPosition + move_offset;
			m_text.Move(move_offset);
			m_progress.Move(move_offset);
			if (m_video_flag != null)
			{
				m_video_flag.transform.localPosition = m_video_flag.transform.localPosition + move_offset;
			}
		}
		update_state();
	}
 
	public void set_active(bool value)
	{
		m_active = value;
		// update_state runs first and may call create_objects and then set_active again. That
		// inner call finds m_plane already set, so the recursion stops after one level.
		update_state();
		if (m_plane != null)
		{
			m_plane.SetActive(m_active);
			m_text.GetGameObject().SetActive(m_active);
			m_progress.GetGameObject().SetActive(m_active);
			if (m_video_flag != null)
			{
				m_video_flag.SetActive(m_active);
			}
		}
	}

	public void set_alpha(float alpha)
	{
		m_alpha = alpha;
		update_state();
	}
 
	public void set_bright(float bright)
	{
		m_bright = bright;
		update_state();
	}
 
	public void set_progress(int percent, bool visible)
	{
		m_percent = percent;
		if (m_progress != null)
		{
			m_progress.SetProgress(percent, visible);
		}
	}
	public void set_text(string text)
	{
		if (m_text != null)
		{
			m_text.SetText(text);
		}
	}
 
	public bool get_selected()
	{
		return m_selected;
	}
	public void set_selected(bool selected)
	{
		// The tile moves only when the state changes, so repeated calls with the same value never
		// stack the 0.7 raise.
		if (m_selected != selected)
		{
			m_selected = selected;
			float offset = 0.7f;
			if (m_selected)
			{
				move(0, offset, 0);
			}
			else
			{
				move(0, -offset, 0);
			}
		}
	}
 
	public void destroy()
	{
		if (m_plane != null)
		{
			// Materials made with new Material are not freed with their GameObject, so each one is
			// destroyed explicitly. Clearing m_plane lets the next visible update_state rebuild
			// everything.
			UnityEngine.Object.Destroy(m_plane.GetComponent<Renderer>().material);
			UnityEngine.Object.Destroy(m_plane);
			m_text.Destroy();
			m_progress.Destroy();
			if (m_video_flag != null)
			{
				UnityEngine.Object.Destroy(m_video_flag.GetComponent<Renderer>().material);
				UnityEngine.Object.Destroy(m_video_flag);
			}
 
			m_plane = null;
			// The selection is cleared with its 0.7 raise.
			if (m_selected)
				m_local_position.y -= 0.7f;
			m_selected = false;
		}
	}
 
	void create_objects()
	{
		if (m_plane != null)
			return;
	
		// The height splits into 4/5 for the image and 1/5 for the text strip; with m_h 1.5 that
		// gives h 1.2 and h2 0.3.
		const float IMAGE_HEIGHT_RATIO = 4.0f / 5.0f;
		float w = m_w;
		float h = m_h * IMAGE_HEIGHT_RATIO;
		float h2 = m_h - h;
		m_plane = GameObject.CreatePrimitive(PrimitiveType.Cube);
		// The plane is parented to the site's parent, the same space m_local_position is measured
		// in, so the site's own scale does not apply to it.
		m_plane.transform.parent = m_site.transform.parent.transform;
		m_plane.name = m_id;
		m_plane.transform.localEulerAngles = m_site.transform.localEulerAngles;
		m_plane.transform.localScale = new Vector3(w / 10.0f, 0.01f, h / 10.0f);
		m_plane.transform.localPosition = new Vector3(m_local_position.x, m_local_position.y, m_local_position.z);
		m_plane.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/Default"));
		m_plane_alpha = 0.66f;
		if (m_texture != null)
		{
			m_plane.GetComponent<Renderer>().material.mainTexture = m_texture;
			m_plane_alpha = 1.0f;
		}
		// The title sits h/2 + h2 past the plane centre on z, and the progress bar sits halfway
		// between, at h/2 + h2/2.
		Vector3 text_position = new Vector3(m_plane.transform.localPosition.x, 
			m_plane.transform.localPosition.y, 
			m_plane.transform.localPosition.z + (h / 2.0f + h2));
		m_text = new GuiText(m_site, this.m_id, text_position, m_w, h2);
		Tools.SetMeshText(m_text.GetTextMesh(), m_title, TEXT_WIDTH);
		Vector3 progress_position = new Vector3(m_plane.transform.localPosition.x, 
			m_plane.transform.localPosition.y, 
			m_plane.transform.localPosition.z + (h / 2.0f + h2 / 2.0f));
		m_progress = new GuiProgress(m_site, this.m_id, progress_position, m_w * 0.99f, h2);
		if (m_percent >= 0)
		{
		    m_progress.SetProgress(m_percent, true);
		}

		// Album type 1 adds a half-size play icon from the Resources asset "Play", lifted another
		// 0.12 above the plane.
		if (m_album_type == 1)
		{
			m_video_flag = GameObject.CreatePrimitive(PrimitiveType.Cube);
			m_video_flag.transform.parent = m_plane.transform.parent;
			m_video_flag.name = m_id;
			m_video_flag.transform.localEulerAngles = m_plane.transform.localEulerAngles;
			m_video_flag.transform.localScale = new Vector3(w / 10.0f / 2.0f, 0.01f, h / 10.0f / 2.0f);
			m_video_flag.transform.localPosition = new Vector3(m_plane.transform.localPosition.x, 
				m_plane.transform.localPosition.y + PLANE_FLOAT_DISTANCE, 
				m_plane.transform.localPosition.z);
			m_video_flag.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/Default"));
			m_video_flag.GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("Play", typeof(Texture2D));
		}
    }
 
	void update_state()
	{
		float alpha = 1.0f;
		if (m_h_scroll)
		{
			// Horizontal fade, where position is get_x plus 0.1: with site scale.x 2, site_w is
			// 7.5. Alpha is 1 from -5.9 to 6.5, falls over 1.6 units on the left and 1 unit on the
			// right, and reaches 0 at -7.5 and at 7.5.
			float site_w = m_site.transform.localScale.x * 7.5f / 2.0f;
			float max = site_w - TEXT_WIDTH;
			float min = site_w - TEXT_WIDTH * 1.6f;
			float position = this.get_x() + TEXT_WIDTH * 0.1f;
			if (position < -min)
			{
				alpha = 1.0f - (-min - position) / (TEXT_WIDTH * 1.6f);
			}
			else if (position > max)
			{
				alpha = 1.0f - (-max + position) / (TEXT_WIDTH * 1.0f);
			}
			if (alpha < 0)
				alpha = 0;
		}
		else
		{
			// The vertical fade uses z with one bound on both sides. With scale.z 2, site_h is 9
			// and the bound is 7.5, so a position of 8.25 gives alpha 0.5 and a position of 9
			// gives 0.
			float site_h = m_site.transform.localScale.z * 9.0f / 2.0f;
			float max = site_h - TEXT_WIDTH * 1.5f;
			float min = site_h - TEXT_WIDTH * 1.5f;
			float position = this.get_z() + TEXT_WIDTH * 0.1f;
			if (position < -min)
			{
				alpha = 1.0f - (-min - position) / (TEXT_WIDTH * 1.5f);
			}
			else if (position > max)
			{
				alpha = 1.0f - (-max + position) / (TEXT_WIDTH * 1.5f);
			}
			if (alpha < 0)
				alpha = 0;
		}
		// Any positive fade keeps the objects alive, and a fade of 0 destroys them, which frees
		// tiles that are off screen.
		if (alpha > 0)
		{
			if (m_plane == null)
			{
				create_objects();
				// Objects created while the tile is inactive start inactive too.
				set_active(m_active);
			}
			if (m_plane != null)
			{
				m_plane.GetComponent<Renderer>().material.color = new Color(m_bright, m_bright, m_bright, alpha * m_alpha * m_plane_alpha);
				// The text and progress bar leave out m_plane_alpha, so they stay fully visible
				// while the poster has no texture yet. Priced items get green-tinted text.
				float alpha2 = alpha * m_alpha;
				if (m_price > 0)
				{
					m_text.SetColor(new Color(0.5f, 1.0f, 0.5f, alpha2));
				}
				else
				{
					m_text.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha2));
				}
				m_progress.SetAlpha(alpha * m_alpha);
 
				if (m_video_flag != null)
				{
					m_video_flag.GetComponent<Renderer>().material.color = m_plane.GetComponent<Renderer>().material.color;
				}
			}
		}
		else
		{
			if (m_plane != null)
			{
				destroy();
			}
		}
	}
}
