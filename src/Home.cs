/*
 * Builds the whole VR menu and player scene in code, then runs it by gaze and tap. Start creates
 * every plane, text, list and sphere, attaches a DorrivikPlayer, hides everything and loads the
 * home screen. After that, restores any saved state through LoadConfig. Each frame, Update casts a
 * ray from the center eye camera and passes the hit to OnHit, which moves the selector and fires
 * OnTouchTap after a long enough gaze; a real touch calls OnTouchTap directly. Taps reach UseItem
 * or UseContent, then a Play* method, OpenVideoOrPicture, OnOpenSucceeded and ApplyPlayMode.
 * Nearly all branching depends on the shared m_view_type, m_current_play_mode and
 * m_player_bar_visible, and on the names of the objects the ray hits.
 */
using UnityEngine;
using System;
using System.Collections;

public class Home : MonoBehaviour
{
	/// <summary>
	/// Preference key for a play request handed over between processes: ExitAndPlayInNewProcess
	/// stores "path;mode" under it, and LoadConfig reads it, clears it and plays the path in that
	/// mode.
	/// </summary>
	public const string PLAY_VIDEO = "PlayVideo";
	
	/// <summary>
	/// The screen currently shown. It is static, so it belongs to the class rather than to one
	/// instance. SaveConfig stores it by name, and almost every handler branches on it.
	/// </summary>
	public static VIEW_TYPE m_view_type = VIEW_TYPE.VtMain;

	#region Control
	/// <summary>
	/// Set only at the end of Start. ShowBlack checks it so that the early ShowBlack(false) call in
	/// Start does not touch menu planes that do not exist yet.
	/// </summary>
	public bool m_initialized = false;
	
	GameObject m_head = null;
	/// <summary>
	/// Head rotation captured at Start. The rotate-reset button, camera-setting taps and LoadConfig
	/// write it back before applying a new rotation.
	/// </summary>
	Quaternion m_head_rotation;
	
	GameObject m_center_eye;
	GameObject m_left_eye;
	GameObject m_right_eye;
	
	/// <summary>
	/// While true, taps re-aim the head instead of running menu actions, and OnHit keeps counting
	/// gaze frames so the view can be re-centred without touching the screen.
	/// </summary>
	bool m_camera_setting = false;
	
	GameObject m_plane_black;
	
	// Gaze counter for the selector.
	Collider m_last_collider = null;
	/// <summary>
	/// Number of consecutive frames the gaze has stayed on one target. OnHit turns it into the
	/// crosshair image index and fires a tap when it reaches the threshold.
	/// </summary>
	int m_hit_counter = 0;
	
	/// <summary>
	/// Edge flag so that a held touch or mouse button fires OnTouchTap only once per press.
	/// m_touch_count only counts presses.
	/// </summary>
	bool m_touch_down = false;
	int m_touch_count = 0;
	
	// Some buttons.
	GameObject m_selector;
	/// <summary>
	/// Created without a parent. UpdateButtons places these two buttons in world space, in
	/// different spots for playback and for list views.
	/// </summary>
	GameObject m_back_button;
	GameObject m_playbar_button;
	#endregion Control

	#region Main menu.
	// Information types.
	struct VrInfo
	{
		/// <summary>
		/// Content id. AddBannerContent and AddMainContent also use it as the plane name, so a ray
		/// hit's collider name can be looked up directly as an id.
		/// </summary>
		public string id;
		public string type;
		public string subtype;
		public string poster;
		public string title;
		public string author;
		/// <summary>
		/// Price of the content. UseContent asks for a purchase check only when it is above zero.
		/// </summary>
		public int price;
	};
	
	/// <summary>
	/// Fixed slot counts. They size the banner and main item arrays and cap how many entries
	/// AddBannerContent and AddMainContent accept.
	/// </summary>
	const int BANNER_ITEM_COUNT = 3;
	const int MAIN_ITEM_COUNT = 4;
	
	/// <summary>
	/// Used by ShowIntroduction, which cuts titles to this width minus 3 and wraps the description
	/// into at most MAX_INTRODUCTION_LINE lines.
	/// </summary>
	const int MAX_INTRODUCTION_WIDTH = 50;
	const int MAX_INTRODUCTION_LINE = 6;
	
	/// <summary>
	/// OpenApplication ignores any package name that starts with this prefix.
	/// </summary>
	const string PLANE_NAME = "dorrivik_plane";
	
	/// <summary>
	/// Where a use request came from. The OnSend_* methods use it to choose the statistics event
	/// name; UfPlay matches no case in them, so it sends nothing.
	/// </summary>
	public enum USE_FROM
	{
		UfBanner = 1,
		UfMain = 2,
		UfList = 3,
		UfPlay = 4
	};
	
	GameObject m_group_ground;
	GameObject m_group_gui;
	GameObject m_group_contents;
	GameObject m_group_albums;
	GameObject m_group_share;
	GameObject m_group_info;
	GameObject m_group_playerbars;
	GameObject m_group_movie;
	GameObject m_group_spheres;
	
	GameObject m_plane_ground;
	GameObject m_water;
	GameObject m_plane_network;
	GameObject m_plane_local;
	GameObject m_plane_album;
	GameObject m_plane_rotate_reset;
	GameObject m_plane_rotate_lock;
	GameObject m_plane_oculus_settings;
	GameObject m_plane_share;
	GameObject m_main_text;
	TextMesh m_main_text_mesh;
	
	/// <summary>
	/// One banner slot. Its plane is renamed to the content id when filled, and its radio is the
	/// small dot that shows which banner is current.
	/// </summary>
	class BannerItem
	{
		public GameObject plane;
		public GameObject radio;
		public VrInfo vr_info;
	};
	BannerItem[] m_banner_items;
	/// <summary>
	/// Number of banner slots filled so far. AddBannerContent writes into this slot and stops once
	/// it equals BANNER_ITEM_COUNT.
	/// </summary>
	int m_banner_item_count;
	
	// Current banner.
	int m_current_banner;

	GameObject m_arrow_left;
	GameObject m_arrow_right;
	
	/// <summary>
	/// One slot of the bottom row on the home screen. AddMainContent names both the plane and its
	/// title after the id, so gazing at either one counts as hitting the item.
	/// </summary>
	class MainItem
	{
		public GameObject plane;
		public GameObject plane_title;
		public TextMesh text;
		public VrInfo vr_info;
	};
	MainItem[] m_main_items;
	/// <summary>
	/// Filled count for m_main_items. LoadMainContents resets it to 0, so each reload writes over
	/// the slots starting from the first.
	/// </summary>
	int m_main_item_count;
	#endregion Main menu.

	#region Common GUI
	GameObject m_plane_title_network;
	GameObject m_plane_title_local;
	GameObject m_plane_move_left;
	GameObject m_plane_move_right;
	GameObject m_introduction;
	TextMesh m_introduction_title;
	TextMesh m_introduction_text;

	VrItemList m_game_list;
	VrItemList m_video_list;
	VrItemList m_global_list;
	VrItemList m_normal_list;
	VrItemList m_picture_list;
	
	// The current item list which
	// covers the Item.
	VrItemList m_selected_list;
	#endregion Common GUI

	#region Albums
	GameObject m_album_text;
	TextMesh m_album_text_mesh;
	GameObject m_album_move_up;
	GameObject m_album_move_down;
	VrItemList m_album_list;
	
	VrItemList m_album_item_list;
	VrItem m_current_album_item;
	#endregion Albums

	#region Share
	/// <summary>
	/// Parent folder of the first shown share item, set by SetShareText. LoadShare compares it with
	/// the root form when stepping back.
	/// </summary>
	string m_current_share_path = string.Empty;
	
	GameObject m_share_text;
	TextMesh m_share_text_mesh;
	GameObject m_share_move_up;
	GameObject m_share_move_down;
	VrItemList m_share_list;
	#endregion Share

	#region Information
	GameObject m_loading;
	TextMesh m_loading_text;

	GameObject m_buffering;
	TextMesh m_buffering_text;
	
	/// <summary>
	/// Baseline for the download-speed readout in UpdateBuffering. OpenVideoOrPicture zeroes both
	/// fields, so the first update after opening only records a sample.
	/// </summary>
	long m_last_read_bytes = 0;
	long m_last_read_time = 0;
	#endregion Information

	#region Tips
	GameObject m_message_back;
	GameObject m_message_front;
	TextMesh m_message_text;
	#endregion Tips

	#region Movies and pictures.
	Texture2D m_current_texture;
	/// <summary>
	/// Pixel size of the opened media. OnOpenSucceeded sets it, and the aspect-ratio buttons derive
	/// new plane sizes from it.
	/// </summary>
	int m_video_photo_width;
	int m_video_photo_height;
	#endregion Movies and pictures

	#region Basic object
	GameObject m_movie;
	
	GameObject m_plane_normal;
	GameObject m_plane_left;
	GameObject m_plane_right;
	GameObject m_plane_top;
	GameObject m_plane_bottom;
	
	GameObject m_black_half_sphere;
	
	GameObject m_sphere_half_left;
	GameObject m_sphere_half_right;
	GameObject m_sphere_panorama;
	GameObject m_sphere_panorama_left;
	GameObject m_sphere_panorama_right;

	TextMesh m_subtitle_front;
	TextMesh m_subtitle_back;

	GameObject m_subtitle_sphere_plane;
	TextMesh m_subtitle_sphere;
	
	/// <summary>
	/// Last subtitle text. It is kept so that ApplyPlayMode can send it to the right text mesh
	/// again after the mode changes.
	/// </summary>
	string m_subtitle_string = string.Empty;
	
	/// <summary>
	/// Light-button state. Flat modes apply it through ApplySkyboxVisible; sphere modes turn the
	/// skybox off without changing this flag, and OnBack sets it back to true.
	/// </summary>
	bool m_skybox_visible = true;
	#endregion Basic object
	
	#region Player
	DorrivikPlayer m_player;
	
	/// <summary>
	/// Media kind chosen by the last Play* call that had a path. ShowPlayerBar uses it to show or
	/// hide the video-only controls.
	/// </summary>
	bool m_is_play_video;
	/// <summary>
	/// True from the start of an open until OnOpenSucceeded. IsPlaying counts these flags as
	/// playing before any player surface is active.
	/// </summary>
	bool m_is_openning_video;
	bool m_is_openning_picture;
	bool m_is_playnetwork;
	
	/// <summary>
	/// Mirrors the play/pause button state. SetVideoPaused keeps it and the button texture in step.
	/// </summary>
	bool m_video_paused = false;
	
	// Current play item.
	VrItem m_current_play_item = null;
	/// <summary>
	/// Layout of the open media, from 1 to 6, in the order of the m_play_modes buttons: flat,
	/// left-right, top-bottom, half sphere, panorama, stereo panorama. It is 0 before any playback.
	/// </summary>
	int m_current_play_mode = 0;
	
	// Menu for player.
	GameObject m_player_bar;
	GameObject m_play_pause;
	GameObject m_prev_button;
	GameObject m_next_button;
	GameObject m_move_near;
	GameObject m_move_far;
	GameObject m_volume_down;
	GameObject m_volume_up;
	GameObject m_volume_text_plane;
	TextMesh m_volume_text;
	
	GameObject m_light_button;
	
	GameObject m_player_text_left;
	GameObject m_player_text_right;

	GuiProgress m_player_progress;
	
	// All play modes and aspect ratios.
	GameObject[] m_play_modes;
	/// <summary>
	/// Labels of the mode buttons; index i belongs to mode i + 1.
	/// </summary>
	TextMesh[] m_mode_texts;
	
	GameObject[] m_aspect_ratios;
	TextMesh[] m_ratio_texts;
	#endregion Player
	
	#region Crosshair.
	GameObject m_crosshair;
	Texture2D[] m_crosshair_images;
	
	/// <summary>
	/// Crosshair transform as found at startup. RestoreCrosshair returns to it after NearCrosshair
	/// has moved the crosshair close to the eye.
	/// </summary>
	Vector3 m_crosshair_position;
	Vector3 m_crosshair_scale;	
	/// <summary>
	/// Starts true, but Start calls ShowPlayerBar(false) before any frame runs. Update refreshes
	/// the progress readout only while this is true.
	/// </summary>
	bool m_player_bar_visible = true;
	#endregion Crosshair.

	#region Animations.
	/// <summary>
	/// Frames the mouse button has been held. Dragging is handled only from the second held frame
	/// on.
	/// </summary>
	int m_mouse_down_counter = 0;
	int m_frame_counter = 0;
	/// <summary>
	/// Phase of the selector's pulse. OnHit resets it to 10 when the gazed target changes, and
	/// AnimationSelector advances it.
	/// </summary>
	int m_flash_counter = 0;
	#endregion Animations.

	#region Utilities.

	/// <summary>
	/// Creates a primitive under parent, or at the root when parent is null, and names it; taps and
	/// gaze compare these names. Optionally puts a Resources texture on it, and by default switches
	/// to the Sprites/Default shader so transparent textures blend.
	/// </summary>
	private GameObject CreateObject(
		GameObject parent,
		PrimitiveType type,
		string name,
		string texture_name = null,
		bool is_transparent = true)
	{
		GameObject obj;
		obj = GameObject.CreatePrimitive(type);
		if (parent != null)
			obj.transform.parent = parent.transform;
		else
			obj.transform.parent = null;
		obj.name = name;
		if (texture_name != null)
		{
			Texture2D texture = (Texture2D) Resources.Load(texture_name, typeof(Texture2D));
			obj.GetComponent<Renderer>().material.mainTexture = texture;
		}
		if (is_transparent)
			obj.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
		return obj;
	}
	
	/// <summary>
	/// Instantiates a Resources prefab by name, parents it and renames it. The sphere and
	/// half-sphere meshes come from this method.
	/// </summary>
	private GameObject CreateFBX(GameObject parent, string name, string fbx_name)
	{
		GameObject obj;
		obj = (GameObject) Instantiate(Resources.Load(fbx_name));
		if (parent != null)
			obj.transform.parent = parent.transform;
		else
			obj.transform.parent = null;
		obj.name = name;
		return obj;
	}
	
	/// <summary>
	/// Creates an empty GameObject with a TextMesh set to the given anchor, alignment, font size
	/// and text.
	/// </summary>
	private GameObject CreateText(
		GameObject parent, 
		string name, 
		TextAnchor anchor = TextAnchor.LowerCenter, 
		TextAlignment alignment = TextAlignment.Left, 
		int font_size = 20, 
		string the_text = "")
	{
		GameObject obj;
		obj = new GameObject(name);
		if (parent != null)
			obj.transform.parent = parent.transform;
		else
			obj.transform.parent = null;
		TextMesh mesh = (TextMesh)obj.AddComponent(typeof(TextMesh));
		mesh.text = the_text;
		mesh.anchor = anchor;
		mesh.alignment = alignment;
		mesh.fontSize = font_size;
		mesh.text = the_text;
		return obj;		
	}
	
	/// <summary>
	/// Replaces the renderer's material with a new one on the named shader and sets tiling and
	/// offset on _MainTex. For example, tiling (0.5, 1) with offset (0.5, 0) shows only the right
	/// half of the texture.
	/// </summary>
	private void SetMaterial(
		GameObject obj,
		string shader_name,
		float tiling_x,
		float tiling_y,
		float offset_x,
		float offset_y)
	{
		Vector2 tiling = new Vector2(tiling_x, tiling_y);
		Vector2 offset = new Vector2(offset_x, offset_y);
		Renderer renderer = obj.GetComponent<Renderer>();
		Shader shader = Shader.Find(shader_name);
		renderer.material = new Material(shader);
		renderer.material.SetTextureScale("_MainTex", tiling);
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
	
	/// <summary>
	/// Loads a texture from Resources by name and sets it on the object's current material. The
	/// button state changes use this.
	/// </summary>
	private void SetTexture(GameObject obj, string texture_name)
	{
		Renderer renderer = obj.GetComponent<Renderer>();
		renderer.material.mainTexture = (Texture2D) Resources.Load(texture_name, typeof(Texture2D));
	}
	
	private void SetColor(GameObject obj, float r, float g, float b, float a = 1.0f)
	{
		obj.GetComponent<Renderer>().material.color = new Color(r, g, b, a);
	}
	
	/// <summary>
	/// SetPos, SetRotate and SetSize all write local transform values, so they are relative to the
	/// parent given at creation.
	/// </summary>
	private void SetPos(GameObject obj, float x, float y, float z)
	{
		obj.transform.localPosition = new Vector3(x, y, z);
	}
	
	private void SetRotate(GameObject obj, float x, float y, float z)
	{
		obj.transform.localEulerAngles = new Vector3(x, y, z);
	}
	
	private void SetSize(GameObject obj, float x, float y, float z)
	{
		obj.transform.localScale = new Vector3(x, y, z);
	}

	#endregion Utilities.

	#region Implements
	/// <summary>
	/// Builds the scene in a fixed order: eyes and overlays, the info group, the main menu, the
	/// content lists, albums, shares, the movie planes, the spheres, then the player and play bar.
	/// Only after that does it hide everything and load content. Later methods use these objects
	/// without null checks, so Start must finish before they run.
	/// </summary>
	void Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		m_head = GameObject.Find("Head");
		m_head_rotation = m_head.transform.rotation;
		
		// The left and right layers are given to the stereo planes and spheres below. The Ignore
		// Raycast layer is left out of Physics.Linecast by default, so text on it never blocks the
		// gaze ray.
		int ignoreLayer = LayerMask.NameToLayer("Ignore Raycast");
		int leftLayer = LayerMask.NameToLayer("LeftLayer");
		int rightLayer = LayerMask.NameToLayer("RightLayer");
		
		m_center_eye = GameObject.Find("CardboardHead/Camera");
		m_left_eye = GameObject.Find("CardboardHead/Camera/Camera Left");
		m_right_eye = GameObject.Find("CardboardHead/Camera/Camera Right");
		
		// Fade in effect.
		m_plane_black = GameObject.Find("PlaneBlack");

		// Runs before m_initialized is set, so this only turns off the black fade plane.
		ShowBlack(false);
		
		// Indicate the selected.
		// The selector is not a child of control!
		m_selector = CreateObject(null, PrimitiveType.Plane, "PlaneSelector", "Selector", true);
		// On Ignore Raycast so the gaze line passes through the selector frame to the item behind
		// it. Otherwise the selector would become the hit target.
		m_selector.layer = LayerMask.NameToLayer("Ignore Raycast");
		
		// Back from current playing.
		m_back_button = CreateObject(null, PrimitiveType.Plane, "BackButton", "BackButton", true);
		
		// Back button and play-bar toggle. UpdateButtons sets their final positions and
		// visibility.
		m_playbar_button = CreateObject(null, PrimitiveType.Plane, "PlayBarButton", "ShowControl", true);
		
		m_group_ground = GameObject.Find("Ground");
		SetPos(m_group_ground, 0, 0, 0);

		m_plane_ground = CreateObject(m_group_ground, PrimitiveType.Plane, "PlaneGround", null, false);
		SetColor(m_plane_ground, 0.0f, 0.2f, 0.38f, 1);
		SetPos(m_plane_ground, 0.0f, -5.0f, 0.0f);
		SetSize(m_plane_ground, 30f, 1f, 30f);
		
		m_water = GameObject.Find("WaterProNighttime");

		// Holds the loading text, buffering text and message box, 3 units in front of the origin
		// at about eye height.
		m_group_info = new GameObject("Info");
		SetPos(m_group_info, 0.0f, 4.56f, 3.0f);
		SetRotate(m_group_info, 0.0f, 0.0f, 0.0f);
		SetSize(m_group_info, 1.0f, 1.0f, 1.0f);
		
		m_loading = CreateText(m_group_info, "PlaneLoading", TextAnchor.LowerCenter, TextAlignment.Left, 20, string.Empty);
		SetPos(m_loading, 0.0f, 0.0f, 0.0f);
		SetRotate(m_loading, 0.0f, 0.0f, 0.0f);
		SetSize(m_loading, 0.06f, 0.06f, 0.001f);
		m_loading_text = m_loading.GetComponent<TextMesh>();
		
		m_buffering = CreateText(m_group_info, "PlaneBuffering", TextAnchor.LowerCenter, TextAlignment.Left, 20, string.Empty);
		SetPos(m_buffering, 0.0f, 0.0f, -0.551f);
		SetRotate(m_buffering, 0.0f, 0.0f, 0.0f);
		SetSize(m_buffering, 0.06f, 0.06f, 0.001f);
		SetColor(m_buffering, 1, 1, 0, 1);
		m_buffering_text = m_buffering.GetComponent<TextMesh>();

		// Tips.
		GameObject group_messagebox = new GameObject("MessageBox");
		group_messagebox.transform.parent = m_group_info.transform;
		SetPos(group_messagebox, 0.0f, 0.0f, 0.0f);
		SetRotate(group_messagebox, 0.0f, 0.0f, 0.0f);
		SetSize(group_messagebox, 1.0f, 1.0f, 1.0f);
		
		m_message_back = CreateObject(group_messagebox, PrimitiveType.Plane, "MessageBack", "MessageBox", true);
		SetPos(m_message_back, 0.0f, 0.0f, 0.0f);
		SetRotate(m_message_back, 90.0f, -180.0f, 0.0f);
		SetSize(m_message_back, 0.12f, 1.0f, 0.035f);// And set the scale with the message.
		
		m_message_front = CreateText(group_messagebox, "MessageFront", TextAnchor.MiddleCenter, TextAlignment.Left, 20, string.Empty);
		m_message_text = m_message_front.GetComponent<TextMesh>();
		SetPos(m_message_front, 0.0f, 0.0f, -0.06f);
		SetRotate(m_message_front, 0.0f, 0.0f, 0.0f);
		SetSize(m_message_front, 0.035f, 0.035f, 0.03f);

		// Main menu.
		m_group_gui = new GameObject("GUI");
		// Home-screen group, turned 180 degrees to face the camera. This is why its children use
		// mirrored x positions: "ArrowLeft" sits at +6 and "ArrowRight" at -6.
		SetPos(m_group_gui, 0.0f, 5.0f, 7.5f);
		SetRotate(m_group_gui, 0.0f, -180.0f, 0.0f);
		SetSize(m_group_gui, 0.35f, 0.35f, 0.35f);
		
		m_plane_network = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneNetwork", "enter-store", true);
		SetPos(m_plane_network, 9.2f, -1.8f, 1.2f);
		SetRotate(m_plane_network, 90, -30, 0);
		SetSize(m_plane_network, 0.435f, 1f, 0.8925f);
		
		m_plane_local = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneLocal", "enter-local", true);
		SetPos(m_plane_local, -9.2f, -0.27f, 1.2f);
		SetRotate(m_plane_local, 90, 30, 0);
		SetSize(m_plane_local, 0.435f, 1f, 0.58f);

		m_plane_album = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneAlbum", "enter-album", true);
		SetPos(m_plane_album, -9.2f, -4.79f, 1.2f);
		SetRotate(m_plane_album, 90, 30, 0);
		SetSize(m_plane_album, 0.435f, 1f, 0.291f);
		
		m_plane_rotate_reset = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneRotateReset", "RotateReset", true);
		SetPos(m_plane_rotate_reset, 6.564f, 3.33f, 0);
		SetRotate(m_plane_rotate_reset, 90, 0, 0);
		SetSize(m_plane_rotate_reset, 0.118f, 0.9f, 0.118f);
		
		m_plane_rotate_lock = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneRotateLock", "RotateLock", true);
		SetPos(m_plane_rotate_lock, 5.284f, 3.33f, 0);
		SetRotate(m_plane_rotate_lock, 90, 0, 0);
		SetSize(m_plane_rotate_lock, 0.118f, 0.9f, 0.118f);

		m_plane_share = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneShare", "Share", true);
		SetPos(m_plane_share, -5.26f, 3.33f, 0);
		SetRotate(m_plane_share, 90, 0, 0);
		SetSize(m_plane_share, 0.118f, 0.9f, 0.118f);
		
		m_main_text = CreateText(m_group_gui, "PlaneText", TextAnchor.LowerCenter, TextAlignment.Left, 20, "妙镜VR");
		m_main_text_mesh = m_main_text.GetComponent<TextMesh>();
		SetPos(m_main_text, 0.0f, 2.96f, 0.0f - 0.0599f);
		SetRotate(m_main_text, 0.0f, -180.0f, 0.0f);
		SetSize(m_main_text, 0.35f, 0.35f, 0.1f);
		
		// Main banners.
		m_banner_items = new BannerItem[BANNER_ITEM_COUNT];
		// Each banner slot gets a 1024:384 plane and a radio dot. All the planes share one
		// position, and SetBannersVisible shows only the current one.
		for (int i = 0; i < m_banner_items.Length; ++i)
		{
			m_banner_items[i] = new BannerItem();
			
			m_banner_items[i].plane = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneCenter" + i, "bluetransparent", true);
			SetPos(m_banner_items[i].plane, 0, 0, 0);
			SetRotate(m_banner_items[i].plane, 90, 0, 0);
			SetSize(m_banner_items[i].plane, 1.433f, 1.0f, 0.53f); // 1024:384
			
			m_banner_items[i].radio = CreateObject(m_group_gui, PrimitiveType.Plane, "CenterRadio" + i);
			// With 3 banners, Length / 2 is 1, so the dots sit at x = 0.7, 0 and -0.7 for i = 0, 1
			// and 2.
			SetPos(m_banner_items[i].radio, (m_banner_items.Length / 2 - i) * 0.7f, -1.71f, 0.25f);
			SetRotate(m_banner_items[i].radio, 90, 0, 0);
			SetSize(m_banner_items[i].radio, 0.035f, 1f, 0.035f); // 48:48
		}
		
		m_arrow_left = CreateObject(m_group_gui, PrimitiveType.Plane, "ArrowLeft", "arrow-left", true);
		SetPos(m_arrow_left, 6.0f, -0.4f, 1.05f);
		SetRotate(m_arrow_left, 90, 0, 0);
		SetSize(m_arrow_left, 0.1f, 1f, 0.16f);
		
		m_arrow_right = CreateObject(m_group_gui, PrimitiveType.Plane, "ArrowRight", "arrow-right", true);
		SetPos(m_arrow_right, -6.0f, -0.4f, 1.05f);
		SetRotate(m_arrow_right, 90, 0, 0);
		SetSize(m_arrow_right, 0.1f, 1f, 0.16f);
		
		// Main items.
		m_main_items = new MainItem[MAIN_ITEM_COUNT];
		for (int i = 0; i < m_main_items.Length; ++i)
		{
			m_main_items[i] = new MainItem();
			
			m_main_items[i].plane = CreateObject(m_group_gui, PrimitiveType.Plane, "PlaneBottom" + i, "Black", false);

			// 361:262	
			float distance = ((m_main_items.Length >> 1) - i) - 0.5f;
			// For 4 items, (4 >> 1) - i - 0.5 gives 1.5, 0.5, -0.5 and -1.5. Times 3.625, that is
			// x = 5.4375, 1.8125, -1.8125 and -5.4375, centred on the group.
			SetPos(m_main_items[i].plane, distance * 3.625f, -4.52f, 0);
			SetRotate(m_main_items[i].plane, 90, 0, 0);
			SetSize(m_main_items[i].plane, 0.347f, 1f, 0.347f);

			m_main_items[i].plane_title = CreateText(
				m_main_items[i].plane, 
				"BottomText" + i, 
				TextAnchor.UpperCenter, 
				TextAlignment.Left, 
				20, 
				"Item" + i
				);
			m_main_items[i].text = m_main_items[i].plane_title.GetComponent<TextMesh>();
			SetPos(m_main_items[i].plane_title, 0.0f, 0.3f, 2.26f);
			SetRotate(m_main_items[i].plane_title, 90, -180, 0);
			SetSize(m_main_items[i].plane_title, 0.7f, 0.7f, 0.3f);
		}
		
		// Contents.
		m_group_contents = new GameObject("Contents");
		// Group for the network and local views. It holds the titles, the scroll arrows, the
		// introduction panel and the five typed item lists.
		SetPos(m_group_contents, 0.0f, 6.5f, 7.0f);
		SetRotate(m_group_contents, 90, -180, 0);
		SetSize(m_group_contents, 1f, 1f, 1f);
		
		m_plane_title_network = CreateObject(m_group_contents, PrimitiveType.Plane, "PlaneTitleNetwork", "title-all", true);
		SetPos(m_plane_title_network, 0, 0.29f, -0.35f);
		SetRotate(m_plane_title_network, 0, 0, 0);
		SetSize(m_plane_title_network, 0.15f, 1f, 0.036f);

		m_plane_title_local = CreateObject(m_group_contents, PrimitiveType.Plane, "PlaneTitleLocal", "title-mine", true);
		SetPos(m_plane_title_local, 0, 0.29f, -0.35f);
		SetRotate(m_plane_title_local, 0, 0, 0);
		SetSize(m_plane_title_local, 0.15f, 1f, 0.036f);
		
		m_plane_move_left = CreateObject(m_group_contents, PrimitiveType.Plane, "PlaneMoveLeft", "arrow-left", true);
		SetPos(m_plane_move_left, 4.47f, 1.23f, 2.0f);
		SetRotate(m_plane_move_left, 0, 0, 0);
		SetSize(m_plane_move_left, 0.06f, 1f, 0.1f);
		
		m_plane_move_right = CreateObject(m_group_contents, PrimitiveType.Plane, "PlaneMoveRight", "arrow-right", true);
		SetPos(m_plane_move_right, -3.9f, 1.23f, 2.0f);
		SetRotate(m_plane_move_right, 0, 0, 0);
		SetSize(m_plane_move_right, 0.06f, 1f, 0.1f);
		
		m_introduction = CreateObject(m_group_contents, PrimitiveType.Plane, "Introduction");
		SetPos(m_introduction, 0, 1.15f, 3.25f);
		SetRotate(m_introduction, 0, 0, 0);
		// 338:126
		SetSize(m_introduction, 0.338f, 0.1f, 0.128f);
		SetColor(m_introduction, 0, 0, 0, 0.1f);

		GameObject introduction_title = CreateText(
			m_introduction, 
			"IntroductionTitle", 
			TextAnchor.UpperCenter, 
			TextAlignment.Left, 
			20, 
			string.Empty);
		// Both introduction texts go on the Ignore Raycast layer so they never hide the
		// introduction plane or the items from the gaze ray.
		introduction_title.layer = ignoreLayer;
		SetPos(introduction_title, 0, 0.1f, -4.3f);
		SetRotate(introduction_title, 90, 180, 0.0f);
		SetSize(introduction_title, 0.2f, 0.58f, 0.1f);
		SetColor(introduction_title, 0.3f, 0.7f, 1.0f, 1.0f);
		m_introduction_title = introduction_title.GetComponent<TextMesh>();

		GameObject introduction_text = CreateText(
			m_introduction, 
			"IntroductionText", 
			TextAnchor.UpperCenter, 
			TextAlignment.Left, 
			18, 
			string.Empty);
		introduction_text.layer = ignoreLayer;
		SetPos(introduction_text, 0, 0.1f, -2.8f);
		SetRotate(introduction_text, 90, 180, 0.0f);
		SetSize(introduction_text, 0.2f, 0.58f, 0.1f);
		m_introduction_text = introduction_text.GetComponent<TextMesh>();

		// One plane per content type. The lower-case name prefix ("game", "video" and so on) is
		// what OnHit matches when the ray hits a list plane rather than an item.
		GameObject game_dorrivik_plane = CreateObject(m_group_contents, PrimitiveType.Plane, "game_dorrivik_plane", "plane_game", true);
		SetPos(game_dorrivik_plane, 0, 0, 0);
		SetRotate(game_dorrivik_plane, 0, 0, 0);
		SetSize(game_dorrivik_plane, 1f, 1f, 0.15f);

		GameObject video_dorrivik_plane = CreateObject(m_group_contents, PrimitiveType.Plane, "video_dorrivik_plane", "plane_video", true);
		SetPos(video_dorrivik_plane, 0, 0, 0);
		SetRotate(video_dorrivik_plane, 0, 0, 0);
		SetSize(video_dorrivik_plane, 1f, 1f, 0.15f);

		GameObject global_dorrivik_plane = CreateObject(m_group_contents, PrimitiveType.Plane, "global_dorrivik_plane", "plane_global", true);
		SetPos(global_dorrivik_plane, 0, 0, 0);
		SetRotate(global_dorrivik_plane, 0, 0, 0);
		SetSize(global_dorrivik_plane, 1f, 1f, 0.15f);

		GameObject normal_dorrivik_plane = CreateObject(m_group_contents, PrimitiveType.Plane, "normal_dorrivik_plane", "plane_normal", true);
		SetPos(normal_dorrivik_plane, 0, 0, 0);
		SetRotate(normal_dorrivik_plane, 0, 0, 0);
		SetSize(normal_dorrivik_plane, 1f, 1f, 0.15f);
		
		GameObject picture_dorrivik_plane = CreateObject(m_group_contents, PrimitiveType.Plane, "picture_dorrivik_plane", "plane_picture", true);
		SetPos(picture_dorrivik_plane, 0, 0, 0);
		SetRotate(picture_dorrivik_plane, 0, 0, 0);
		SetSize(picture_dorrivik_plane, 1f, 1f, 0.15f);

		m_game_list = game_dorrivik_plane.AddComponent<VrItemList>();
		m_video_list = video_dorrivik_plane.AddComponent<VrItemList>();
		m_global_list = global_dorrivik_plane.AddComponent<VrItemList>();
		m_normal_list = normal_dorrivik_plane.AddComponent<VrItemList>();
		m_picture_list = picture_dorrivik_plane.AddComponent<VrItemList>();
		
		// Derived from the 0.15 z-scale set on the list planes just above: scale_z = 1.2, pos_z =
		// 1.32, pos_x = 1.2, pos_y = 0.72. All five lists receive the same values.
		float scale_z = m_game_list.gameObject.transform.localScale.z * 8;
		float pos_z = scale_z * 1.1f;
		float pos_x = scale_z * 1f;
		float pos_y = scale_z * 0.6f;
		
		m_game_list.set_style("game", 
			true,
			0, 
			1, 
			pos_x, pos_y, 0.0f, 0.0f, 
			scale_z, pos_z);
		m_video_list.set_style("video", true, 
			0, 
			1, 
			pos_x, pos_y, 0.0f, 0.0f, 
			scale_z, pos_z);
		m_global_list.set_style("global", true, 
			0, 
			1, 
			pos_x, pos_y, 0.0f, 0.0f, 
			scale_z, pos_z);
		m_normal_list.set_style("normal", 
			true, 0, 
			1, 
			pos_x, pos_y, 0.0f, 0.0f, 
			scale_z, pos_z);
		m_picture_list.set_style("picture", true, 
			0, 
			1, 
			pos_x, pos_y, 0.0f, 0.0f, 
			scale_z, pos_z);
		
		// Each list gets the next index, 0 to 4, so the lists start at different positions.
		// LoadConfig restarts them from the saved game-list index in the same way.
		int type = 0;
		m_game_list.list_animation_start(type++);
		m_video_list.list_animation_start(type++);
		m_global_list.list_animation_start(type++);
		m_normal_list.list_animation_start(type++);
		m_picture_list.list_animation_start(type++);
		
		// Albums.
		m_group_albums = new GameObject("Albums");
		SetPos(m_group_albums, 0.0f, 4.3f, 7.5f);
		SetRotate(m_group_albums, 90, -180, 0);
		SetSize(m_group_albums, 1f, 1f, 1f);

		m_album_text = CreateText(m_group_albums, "AlbumText", 
			TextAnchor.LowerLeft, TextAlignment.Left, 20, "相册文本");
		m_album_text_mesh = m_album_text.GetComponent<TextMesh>();
		SetPos(m_album_text, 3.93f, 0, -2.56f);
		SetRotate(m_album_text, 90, -180f, 0);
		SetSize(m_album_text, 0.1225f, 0.1225f, 0.035f);
		
		m_album_move_up = CreateObject(m_group_albums, PrimitiveType.Plane, "AlbumMoveUp", "arrow-left", true);
		SetPos(m_album_move_up, 0, 0, -3.1f);
		SetRotate(m_album_move_up, 0, 90, 0);
		SetSize(m_album_move_up, 0.06f, 1f, 0.1f);
		
		m_album_move_down = CreateObject(m_group_albums, PrimitiveType.Plane, "AlbumMoveDown", "arrow-right", true);
		SetPos(m_album_move_down, 0.0f, 0, 3.0f);
		SetRotate(m_album_move_down, 0, 90, 0);
		SetSize(m_album_move_down, 0.06f, 1f, 0.1f);

		float t_pos_x = 0.15f;
		float t_pos_y = 0.1f;
		
		GameObject album_dorrivik_plane = CreateObject(m_group_albums, PrimitiveType.Plane, "AlbumPlane");
		SetPos(album_dorrivik_plane, 0, 0, 0);
		SetRotate(album_dorrivik_plane, 0, 0, 0);
		SetSize(album_dorrivik_plane, 0.8f, 0f, 0.5f);
		m_album_list = album_dorrivik_plane.AddComponent<VrItemList>();
		// The album, album-item and share lists use a different style from the content lists and
		// the UI/Default shader. The album-item list copies the album list's shader.
		m_album_list.set_style(string.Empty, 
			false, 6,
			0,
			t_pos_x, 0.0f, t_pos_y, 0.0f,
			scale_z, pos_z);
		Renderer t_album_renderer = m_album_list.gameObject.GetComponent<Renderer>();
		t_album_renderer.material.shader = Shader.Find("UI/Default");

		GameObject t_album_item_plane = CreateObject(m_group_albums, PrimitiveType.Plane, "AlbumItemPlane");
		SetPos(t_album_item_plane, 0, 0, 0);
		SetRotate(t_album_item_plane, 0, 0, 0);
		SetSize(t_album_item_plane, 0.8f, 0f, 0.5f);
		m_album_item_list = t_album_item_plane.AddComponent<VrItemList>();
		m_album_item_list.set_style(string.Empty, 
			false, 6,
			0,
			t_pos_x, 0.0f, t_pos_y, 0.0f,
			scale_z, pos_z);
		t_album_renderer = m_album_item_list.gameObject.GetComponent<Renderer>();
		t_album_renderer.material.shader = m_album_list.gameObject.GetComponent<Renderer>().material.shader;
		
		// Shares.
		m_group_share = new GameObject("Shares");
		SetPos(m_group_share, 0.0f, 4.3f, 7.5f);
		SetRotate(m_group_share, 90, -180, 0);
		SetSize(m_group_share, 1f, 1f, 1f);

		m_share_text = CreateText(m_group_share, "ShareText", TextAnchor.LowerLeft, TextAlignment.Left, 20, "局域网文本");
		m_share_text_mesh = m_share_text.GetComponent<TextMesh>();
		SetPos(m_share_text, 3.93f, 0, -2.56f);
		SetRotate(m_share_text, 90, -180f, 0);
		SetSize(m_share_text, 0.1225f, 0.1225f, 0.035f);
		
		m_share_move_up = CreateObject(m_group_share, PrimitiveType.Plane, "ShareMoveUp", "arrow-left", true);
		SetPos(m_share_move_up, 0, 0, -3.1f);
		SetRotate(m_share_move_up, 0, 90, 0);
		SetSize(m_share_move_up, 0.06f, 1f, 0.1f);
		
		m_share_move_down = CreateObject(m_group_share, PrimitiveType.Plane, "ShareMoveDown", "arrow-right", true);
		SetPos(m_share_move_down, 0.0f, 0, 3.0f);
		SetRotate(m_share_move_down, 0, 90, 0);
		SetSize(m_share_move_down, 0.06f, 1f, 0.1f);
		
		t_pos_x = 0.15f;
		t_pos_y = 0.1f;
		
		GameObject t_share_plane = CreateObject(m_group_share, PrimitiveType.Plane, "SharePlane");
		SetPos(t_share_plane, 0, 0, 0);
		SetRotate(t_share_plane, 0, 0, 0);
		SetSize(t_share_plane, 0.8f, 0f, 0.5f);
		
		m_share_list = t_share_plane.AddComponent<VrItemList>();
		m_share_list.set_style(string.Empty, 
			false, 6,
			0,
			t_pos_x, 0.0f, t_pos_y, 0.0f,
			scale_z, pos_z);
		t_album_renderer = m_share_list.gameObject.GetComponent<Renderer>();
		t_album_renderer.material.shader = Shader.Find("UI/Default");
		
		// The group of movies.
		m_group_movie = new GameObject("Movie");
		SetPos(m_group_movie, 0.0f, 5.56f, 11);
		SetRotate(m_group_movie, 90, -180, 0);
		SetSize(m_group_movie, 1f, 1f, 1f);
		
		// One plane per flat layout. Each gets its own material below, so that each shows a
		// different part of the same texture.
		m_plane_normal = CreateObject(m_group_movie, PrimitiveType.Plane, "PlaneNormal");
		m_plane_left = CreateObject(m_group_movie, PrimitiveType.Plane, "PlaneLeft");
		m_plane_right = CreateObject(m_group_movie, PrimitiveType.Plane, "PlaneRight");
		m_plane_top = CreateObject(m_group_movie, PrimitiveType.Plane, "PlaneTop");
		m_plane_bottom = CreateObject(m_group_movie, PrimitiveType.Plane, "PlaneBottom");
		
		
		GameObject[] planes = {m_plane_normal, m_plane_left, m_plane_right, m_plane_top, m_plane_bottom};
		for (int i = 0; i < planes.Length; ++i)
		{
			SetPos(planes[i], 0.0f, 0.0f, 0.0f);
			SetRotate(planes[i], 0.0f, 0.0f, 0.0f);
			// Starting at 16:9 (1.777 by 1). AdjustPlaneSize replaces this size once the media is
			// open.
			SetSize(planes[i], 1.777f, 1.0f, 1.0f);
		}
		
		string shader_name = "Legacy Shaders/Diffuse";
		SetMaterial(m_plane_normal, shader_name, 1.0f, 1.0f, 0.0f, 0.0f); // Original 2D.
		SetMaterial(m_plane_left, shader_name, 0.5f, 1.0f, 0.0f, 0.0f); // Half left.
		SetMaterial(m_plane_right, shader_name, 0.5f, 1.0f, 0.5f, 0.0f); // Half right.
		SetMaterial(m_plane_top, shader_name, 1.0f, 0.5f, 0.0f, 0.5f); // Half top.
		SetMaterial(m_plane_bottom, shader_name, 1.0f, 0.5f, 0.0f, 0.0f); // Half bottom.
		
		// The halves of a stereo pair go on different layers, left on LeftLayer and right on
		// RightLayer, so each half is kept apart from the other.
		m_plane_left.layer = leftLayer;
		m_plane_right.layer = rightLayer;
		m_plane_top.layer = leftLayer;
		m_plane_bottom.layer = rightLayer;
		
		GameObject group_subtitle = new GameObject("Subtitle");
		group_subtitle.transform.parent = m_group_movie.transform;
		SetPos(group_subtitle, 0, 0, 0);
		SetRotate(group_subtitle, 0, 0, 0);
		SetSize(group_subtitle, 1, 1, 1);
		
		GameObject subtitle_front = CreateText(
			group_subtitle , 
			"PlaneSubtitleFront", 
			TextAnchor.LowerCenter, 
			TextAlignment.Left, 
			20, 
			string.Empty);
		
		// The white front text and a black copy just behind and slightly offset make a shadowed
		// subtitle for the flat modes.
		SetPos(subtitle_front, 0.0f, 0.5f, 3.0f);
		SetRotate(subtitle_front, 90.0f, 180.0f, 0.0f);
		SetSize(subtitle_front, 0.2f, 0.2f, 0.001f);
		SetColor(subtitle_front, 1.0f, 1.0f, 1.0f, 1.0f);
		
		GameObject subtitle_back = CreateText(
			group_subtitle, 
			"PlaneSubtitleBack", 
			TextAnchor.LowerCenter, 
			TextAlignment.Left, 
			20, 
			string.Empty);
		SetPos(subtitle_back, -0.02f, 0.47f, 3.038f);
		SetRotate(subtitle_back, 90.0f, 180.0f, 0.0f);
		SetSize(subtitle_back, 0.2f, 0.2f, 0.001f);
		SetColor(subtitle_back, 0.0f, 0.0f, 0.0f, 1.0f);
		
		m_subtitle_front = subtitle_front.GetComponent<TextMesh>();
		m_subtitle_back = subtitle_back.GetComponent<TextMesh>();
		
		// The group of half spheres.
		m_group_spheres = new GameObject("Spheres");
		// The sphere group is centred on the head, so the viewer sits inside the panorama spheres.
		m_group_spheres.transform.localPosition = m_head.transform.localPosition;
		SetRotate(m_group_spheres, 0, 0, 0);
		SetSize(m_group_spheres, 1, 1, 1);

		// Opaque black half sphere behind the viewer. In half-sphere mode it fills the part of the
		// view that the half-sphere video does not cover.
		m_black_half_sphere = CreateFBX(m_group_spheres, "BlackHalfSphere", "HalfSphere");
		SetPos(m_black_half_sphere, 0.0f, 0.0f, 0.0f - 0.28f);
		SetRotate(m_black_half_sphere, 0.0f, 0.0f, 0.0f);
		SetSize(m_black_half_sphere, 5f, 5f, 5f);
		SetColor(m_black_half_sphere, 0, 0, 0, 1.0f);
		
		m_sphere_half_left = CreateFBX(m_group_spheres, "SphereHalfLeft", "Shpere");
		m_sphere_half_right = CreateFBX(m_group_spheres, "SphereHalfRight", "Shpere");
		m_sphere_panorama = CreateFBX(m_group_spheres, "SpherePanorama", "Shpere");
		m_sphere_panorama_left = CreateFBX(m_group_spheres, "SpherePanoramaLeft", "Shpere");
		m_sphere_panorama_right = CreateFBX(m_group_spheres, "SpherePanoramaRight", "Shpere");
		
		GameObject[] spheres = { m_sphere_half_left, m_sphere_half_right, m_sphere_panorama, m_sphere_panorama_left, m_sphere_panorama_right };
		for (int i = 0; i < spheres.Length; ++i)
		{
			SetPos(spheres[i], 0.0f, 0.0f, 0.0f);
			// The first two entries are the half spheres and get an extra -90 degree turn about y.
			// The three panorama spheres share one orientation.
			if (i < 2)
			{
				SetRotate(spheres[i], -90.0f, -90.0f, 0.0f);
			}
			else
			{
				SetRotate(spheres[i], -90.0f, 0.0f, 0.0f);
			}
			SetSize(spheres[i], 3.8f, 3.8f, 3.8f);
			SetColor(spheres[i], 0, 0, 0, 1);
		}
		
		string sphere_shader_name = "Custom/PlayerShader";
		// The half spheres take offsets 0.5 and 0 in x. The stereo panorama pair take tiling 0.5
		// in y, the left one offset 0.5 for the top half and the right one offset 0 for the bottom
		// half.
		SetMaterial(m_sphere_half_left, sphere_shader_name, 1.0f, 1.0f, 0.5f, 0.0f);
		SetMaterial(m_sphere_half_right, sphere_shader_name, 1.0f, 1.0f, 0.0f, 0.0f);
		SetMaterial(m_sphere_panorama, sphere_shader_name, 1.0f, 1.0f, 0.0f, 0.0f);
		SetMaterial(m_sphere_panorama_left, sphere_shader_name, 1.0f, 0.5f, 0.0f, 0.5f);
		SetMaterial(m_sphere_panorama_right, sphere_shader_name, 1.0f, 0.5f, 0.0f, 0.0f);
		
		m_sphere_half_left.layer = leftLayer;
		m_sphere_half_right.layer = rightLayer;
		m_sphere_panorama_left.layer = leftLayer;
		m_sphere_panorama_right.layer = rightLayer;
		
		m_subtitle_sphere_plane = CreateText(
			m_group_spheres , 
			"PlaneSubtitleSphere", 
			TextAnchor.LowerCenter, 
			TextAlignment.Left, 
			20, 
			string.Empty);
		m_subtitle_sphere = m_subtitle_sphere_plane.GetComponent<TextMesh>();
		
		// Subtitle for the sphere modes, placed inside the spheres, since the flat-mode subtitles
		// sit on the movie group.
		SetPos(m_subtitle_sphere_plane, 0.0f, -0.5f, 1.92f);
		SetRotate(m_subtitle_sphere_plane, 0.0f, 0.0f, 0.0f);
		SetSize(m_subtitle_sphere_plane, 0.05f, 0.05f, 0.001f);
		SetColor(m_subtitle_sphere_plane, 1.0f, 1.0f, 1.0f, 1.0f);

		// Player.
		m_player = GameObject.Find("CardboardHead").AddComponent<DorrivikPlayer>();
		// Must run before the hiding calls below and before the first Update, because it creates
		// the crosshair, its images and the play-bar objects that ShowPlayerBar and OnHit use.
		CreatePlayBar();
		
		// This is the end.
		m_initialized = true;
		
		// Leaves only the home screen visible: lists, albums, shares, messages, players and the
		// play bar all start hidden, and the prev and next buttons start disabled.
		ShowContentPlanes(false);
		ShowAlbumText(false);
		ShowAlbum(false);
		ShowAlbumItem(false);
		ShowShare(false);
		HideMessageBox();
		HideLoading();
		HideBuffering();
		HidePlayers();
		ShowPlayerBar(false);
		SetText(string.Empty);
		DisablePreNext();
		UpdateButtons();
		
		// The begin of the world.
		LoadBannerContents();
		
		// Statistic
		try
		{
			// Statistics setup depends on the Android bridge. Any exception is ignored so that
			// startup goes on without it.
			AndroidFun fun = new AndroidFun();
			Statistics.SetParameters(fun.getVersion(), fun.getDeviceId(), fun.getUid().ToString());
			Statistics.Send("3D_Start", "android");
		}
		catch (Exception)
		{
			
		}
		
		// Main items load before LoadConfig, which may then move to a saved view or start playback
		// straight away.
		LoadMainContents();
		LoadConfig();
	}
	
    /// <summary>
    /// Runs once per frame: periodic tasks, the back key, touch taps, drag scrolling, the gaze ray
    /// and the progress readout, in that order.
    /// </summary>
    void Update()
    {
		++m_frame_counter;
		// With the frame counter, the banner advances every 300 frames and the speed readout
		// refreshes every 60.
		if (m_frame_counter % 300 == 0)
		{
			UpdateBanner();
		}
		if (m_frame_counter % 60 == 0)
		{
			UpdateBuffering();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}

		// A touch or the left mouse button both count as a press. Only the first frame of a press
		// calls OnTouchTap, and that frame then returns early, so it skips the drag, gaze and
		// progress code.
		bool hasTouch = Input.touchCount > 0 || Input.GetMouseButton(0);
		if (hasTouch)
		{
			if (!m_touch_down)
			{
				m_touch_down = true;
				++m_touch_count;
				OnTouchTap();
				return;
			}
		}
		else
		{
			m_touch_down = false;
		}

		if (Input.GetMouseButton(0))
		{
			++m_mouse_down_counter;
			// The first held frame only increments the counter, so a drag moves lists from the
			// second frame on.
			if (m_mouse_down_counter > 1)
			{
				float move_x = Input.GetAxis("Mouse X");
				float move_y = Input.GetAxis("Mouse Y");
				// A mainly horizontal drag scrolls the list under the gaze and first drops the
				// selection of the current item, so its introduction panel closes.
				if (move_x != 0 && Math.Abs(move_x) > Math.Abs(move_y))
				{
					if (m_selected_list != null)
					{
						if (m_current_play_item != null)
						{
							if (m_current_play_item.get_selected())
							{
								m_current_play_item.set_selected(false);
								HideIntroduction();
							}
						}
						m_selected_list.move_items(move_x, 0);
					}
				}
				else if (move_y != 0 && Math.Abs(move_y) > Math.Abs(move_x))
				{
					// A mainly vertical drag scrolls the album, album-item or share list. A mouse
					// delta of 0.6 gives -0.2.
					float pos_z = -move_y / 3;
					if (m_view_type == VIEW_TYPE.VtAlbum)
					{
						m_album_list.move_items(0, pos_z);
					}
					else if (m_view_type == VIEW_TYPE.VtAlbumItem)
					{
						m_album_item_list.move_items(0, pos_z);
					}
					else if (m_view_type == VIEW_TYPE.VtShare)
					{
						m_share_list.move_items(0, pos_z);
					}
				}
			}
		}
		else
		{
			m_mouse_down_counter = 0;
		}
	
		// The gaze ray runs 1000 units from the center eye along its forward direction. OnTouchTap
		// builds the same ray.
		Transform target = m_center_eye.transform;
		Vector3 start = target.position;
		Vector3 forward = Vector3.forward;
		forward = target.rotation * forward;
		forward *= 1000;
		Vector3 end = start + forward;
		
		Collider collider = null;
		RaycastHit hit;
		if (Physics.Linecast(start, end, out hit))
		{
			collider = hit.collider;
		}
		// Called every frame, with null when nothing is hit. OnHit needs the null frames to reset
		// the dwell counter and to drop highlights.
		OnHit(collider);
		
		// The progress readout refreshes every fifth frame, and only while the bar is shown.
		if (m_player_bar_visible && m_frame_counter % 5 == 0)
		{
			int pos = m_player.GetCurrentPosition();
			int duration = m_player.GetDuration();
			// Progress is integer percent of the duration, 0 while the player reports a duration
			// of 0 (a picture). At 30 000 ms into 120 000 ms this gives 25.
			int progress = duration > 0 ? pos * 100 / duration : 0;
			m_player_progress.SetProgress(progress);
			m_player_text_left.GetComponent<TextMesh>().text = Tools.TimeToString(pos);
			m_player_text_right.GetComponent<TextMesh>().text = Tools.TimeToString(duration);
		}
	}
	
	void FixedUpdate()
	{
		// Runs at the fixed physics rate, so the selector's pulse speed does not depend on the
		// frame rate.
		AnimationSelector();
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			// When the app gets focus back, the black plane set by OpenApplication is removed and
			// the planes of the current view come back.
			ShowBlack(false);
		}
	}
	
	void OnApplicationPause(bool wasPaused)
	{
		// Pausing during playback does not keep playing: ForceExit saves the configuration and
		// asks the Android side to exit.
		if (IsPlaying())
		{
			ForceExit(null);
		}
	}
	#endregion Implements

	#region User control
	/// <summary>
	/// Handles a tap, whether from a touch or from a long enough gaze in OnHit. A shown message box
	/// takes the tap first. Camera-setting mode comes next, and otherwise the hit object's name
	/// selects the action.
	/// </summary>
	void OnTouchTap()
	{
		if (HideMessageBox())
		{
			return;
		}
		
		Transform target = m_center_eye.transform;
		Vector3 start = target.position;
		Vector3 forward = Vector3.forward;
		forward = target.rotation * forward;
		forward *= 1000;
		Vector3 end = start + forward;
		
		string tap_name = string.Empty;
		RaycastHit hit;
		// tap_name stays empty when nothing is hit, which is what sends such taps to the sphere
		// branch at the end.
		bool success = Physics.Linecast(start, end, out hit);
		if (success)
			tap_name = hit.collider.name;
		
		// 已经进入3D选项设置，
		if (m_camera_setting)
		{
			// In camera-setting mode, a tap anywhere except the lock or reset button re-aims the
			// view. The lock button leaves the mode and shows the lock texture again; the reset
			// button restores the startup rotation.
			bool dealedByCameraSetting = true;
			if (success)
			{
				if (tap_name == m_plane_rotate_lock.name)
				{
					m_camera_setting = false;
					SetTexture(m_plane_rotate_lock, "RotateLock");
					dealedByCameraSetting = false;
				}
				else if (tap_name == m_plane_rotate_reset.name)
				{
					m_head.transform.rotation = m_head_rotation;
					dealedByCameraSetting = false;
				}
			}
			if (dealedByCameraSetting)
			{
				m_head.transform.rotation = m_head_rotation;
				// Setting the head to the inverse of the camera's world rotation makes the current
				// gaze direction the new forward.
				m_head.transform.rotation = Quaternion.Inverse(target.rotation);
			}
		}
		else if (success)
		{
			// Main menu.
			if (tap_name == m_back_button.name)
			{
				// Taps are matched by object name, so each object created in Start needs a unique
				// name to keep this chain unambiguous.
				OnBack();
			}
			else if (tap_name == m_playbar_button.name)
			{
				ShowPlayerBar(!m_player_bar_visible);
			}
			else if (tap_name == m_arrow_left.name)
			{
				PreBanner();
			}
			else if (tap_name == m_arrow_right.name)
			{
				NextBanner();
			}
			else if (tap_name == m_plane_network.name)
			{
				Statistics.Send("3D_ViewAll", "android");
				LoadNetworkContents();
			}
			else if (tap_name == m_plane_local.name)
			{
				Statistics.Send("3D_ViewMy", "android");
				LoadLocalContents();
			}
			else if (tap_name == m_plane_album.name)
			{
				Statistics.Send("3D_ViewAlbum", "android");
				LoadAlbum();
			}
			else if (tap_name == m_plane_share.name)
			{
				Statistics.Send("3D_Share", "android");
				LoadShare(false, null);
				// An empty share list means nothing to browse. OnBack then returns to the home
				// screen, and the message is shown on top.
				if (m_share_list.get_item_count() == 0)
				{
					OnBack();
					ShowMessageBox("您还没有连接可用的局域网电脑，请先在妙镜2D界面左上角的设置页面中\r\n添加至少一台局域网电脑，并且点击打开该电脑，再把手机装入 VR 头盔。");
				}
			}
			// 打开Camera setting.
			else if (tap_name == m_plane_rotate_reset.name)
			{
				m_head.transform.rotation = m_head_rotation;
			}
			else if (tap_name == m_plane_rotate_lock.name)
			{
				// Enters camera-setting mode and swaps the lock button texture to show that the
				// view is unlocked.
				m_camera_setting = true;
				SetTexture(m_plane_rotate_lock, "RotateUnlock");
			}
				
			// Main area.
			else if (tap_name == m_plane_normal.name ||
			         tap_name == m_plane_left.name ||
			         tap_name == m_plane_right.name ||
			         tap_name == m_plane_top.name ||
			         tap_name == m_plane_bottom.name)
			{
				// Tapping the picture itself only hides the play bar.
				if (m_player_bar_visible)
				{
					ShowPlayerBar(false);
				}
			}
			// Half sphere area.
			else if (tap_name == m_black_half_sphere.name||
			      tap_name == m_sphere_half_left.name ||
			      tap_name == m_sphere_half_right.name ||
			      tap_name == m_sphere_panorama.name ||
			      tap_name == m_sphere_panorama_left.name ||
			      tap_name == m_sphere_panorama_right.name)
			{
			}
			// Progress.
			else if (tap_name == m_player_progress.GetGameObject().name)
			{
				// A plane primitive is 10 units wide, so width is scale x times 10. The hit x plus
				// half the width is the distance from the left edge. For example, with width 2 and
				// hit x 0.5, position is 1.5 and the seek target is 75% of the duration.
				float width = m_player_progress.GetGameObject().transform.localScale.x * 10;
				float position = hit.point.x + width / 2;
				int seek_to = (int)((position * m_player.GetDuration()) / width);
				m_player.SetCurrentPosition(seek_to);
			}
			// Player buttons, don't hide player bar.
			else if (tap_name == m_player_bar.name)
			{
			}
			else if (tap_name == m_play_pause.name)
			{
				// Toggles the player and the button texture together, so m_video_paused always
				// matches what the button shows.
				if (m_video_paused)
				{
					m_player.Play();
					SetVideoPaused(false);
				}
				else
				{
					m_player.Pause();
					SetVideoPaused(true);
				}
			}
			else if (tap_name == m_prev_button.name)
			{
				// Prev and next play the neighbouring item at once, skipping the select-first step
				// that UseItem otherwise applies.
				if (m_current_play_item != null)
				{
					VrItem prev = m_current_play_item.GetPrevItem();
					if (prev != null)
					{
						UseItem(prev, true);
					}
				}
			}
			else if (tap_name == m_next_button.name)
			{
				if (m_current_play_item != null)
				{
					VrItem next = m_current_play_item.GetNextItem();
					if (next != null)
					{
						UseItem(next, true);
					}
				}
			}
			else if (tap_name == m_move_near.name)
			{
				// Higher than minimal.
				float minimal_pos_z = m_group_playerbars.transform.localPosition.z + 0.5f;
				// The movie group moves 0.3 nearer per tap while it is more than 0.5 in front of
				// the play bars. With the bars at z 1.6, it stops moving once z is 2.1 or less,
				// starting from 11.
				if (m_group_movie.transform.localPosition.z > minimal_pos_z)
				{
					m_group_movie.transform.localPosition = new Vector3(
						m_group_movie.transform.localPosition.x,
						m_group_movie.transform.localPosition.y,
						m_group_movie.transform.localPosition.z - 0.3f
					);
				}
			}
			else if (tap_name == m_move_far.name)
			{
				// Lower than maximal.
				if (m_group_movie.transform.localPosition.z < 20)
				{
					// The same 0.3 step away from the viewer, allowed while z is below 20.
					m_group_movie.transform.localPosition = new Vector3(
						m_group_movie.transform.localPosition.x,
						m_group_movie.transform.localPosition.y,
						m_group_movie.transform.localPosition.z + 0.3f
					);
				}
			}
			else if (tap_name == m_light_button.name)
			{
				// Flips the skybox and ground and updates the light button texture.
				m_skybox_visible = !m_skybox_visible;
				ApplySkyboxVisible(m_skybox_visible);
			}
			else if (tap_name == m_play_modes[0].name)
			{
				// Mode buttons 0 to 5 select play modes 1 to 6. The null path makes the Play*
				// method lay out the open media again instead of reopening it.
				PlayVideoOrPictureWithMode(null, false, 1);
			}
			else if (tap_name == m_play_modes[1].name)
			{
				PlayVideoOrPictureWithMode(null, false, 2);
			}
			else if (tap_name == m_play_modes[2].name)
			{
				PlayVideoOrPictureWithMode(null, false, 3);
			}
			else if (tap_name == m_play_modes[3].name)
			{
				PlayVideoOrPictureWithMode(null, false, 4);
			}
			else if (tap_name == m_play_modes[4].name)
			{
				PlayVideoOrPictureWithMode(null, false, 5);
			}
			else if (tap_name == m_play_modes[5].name)
			{
				PlayVideoOrPictureWithMode(null, false, 6);
			}
			else if (tap_name == m_aspect_ratios[0].name)
			{
				// The ratio buttons keep the media height and derive the width. For a height of
				// 1080, 1:1 gives 1080, 4:3 gives 1440, 16:9 gives 1920 and 21:9 gives 2520, using
				// integer arithmetic. AdjustPlaneSize then clamps the result.
				AdjustPlaneSize(m_video_photo_width, m_video_photo_height);
				update_aspect_ratio(1);
			}
			else if (tap_name == m_aspect_ratios[1].name)
			{
				AdjustPlaneSize(m_video_photo_height, m_video_photo_height);
				update_aspect_ratio(2);
			}
			else if (tap_name == m_aspect_ratios[2].name)
			{
				AdjustPlaneSize(m_video_photo_height * 4 / 3, m_video_photo_height);
				update_aspect_ratio(3);
			}
			else if (tap_name == m_aspect_ratios[3].name)
			{
				AdjustPlaneSize(m_video_photo_height * 16 / 9, m_video_photo_height);
				update_aspect_ratio(4);
			}
			else if (tap_name == m_aspect_ratios[4].name)
			{
				AdjustPlaneSize(m_video_photo_height * 21 / 9, m_video_photo_height);
				update_aspect_ratio(5);
			}
			else if (tap_name != string.Empty)
			{
				// Hit at video/picture list plane.
				if (!IsPlaying())
				{
					// In the network and local views, tapping a list that is not the centred one
					// (index 0) scrolls every list one step toward it instead of using the item.
					if (m_view_type == VIEW_TYPE.VtNetwork || m_view_type == VIEW_TYPE.VtLocal)
					{
						if (m_selected_list != null && m_selected_list.get_list_index() != 0)
						{
							if (m_current_play_item != null)
							{
								if (m_current_play_item.get_selected())
								{
									m_current_play_item.set_selected(false);
									HideIntroduction();
								}
							}
							
							// All five lists shift together to keep their spacing: a positive
							// index moves them down by one, a negative index moves them up by one.
							if (m_selected_list.get_list_index() > 0)
							{
								m_game_list.list_animation_move(m_game_list.get_list_index() - 1);
								m_video_list.list_animation_move(m_video_list.get_list_index() - 1);
								m_global_list.list_animation_move(m_global_list.get_list_index() - 1);
								m_normal_list.list_animation_move(m_normal_list.get_list_index() - 1);
								m_picture_list.list_animation_move(m_picture_list.get_list_index() - 1);
							}
							else
							{
								m_game_list.list_animation_move(m_game_list.get_list_index() + 1);
								m_video_list.list_animation_move(m_video_list.get_list_index() + 1);
								m_global_list.list_animation_move(m_global_list.get_list_index() + 1);
								m_normal_list.list_animation_move(m_normal_list.get_list_index() + 1);
								m_picture_list.list_animation_move(m_picture_list.get_list_index() + 1);
							}
							
							return;
						}
					}
				}
				
				// Every remaining name is treated as a content id and checked against the banners,
				// then the main items, then the item lists.
				string vr_id = tap_name;
				BannerItem banner_item = FindBannerItem(vr_id);
				if (banner_item != null)
				{
					// Banner and main-item content have no neighbours, so the prev and next
					// buttons are disabled before use.
					DisablePreNext();
					UseContent(
						USE_FROM.UfBanner,
						banner_item.vr_info.id,
						banner_item.vr_info.type,
						banner_item.vr_info.subtype,
						banner_item.vr_info.title,
						banner_item.vr_info.poster,
						banner_item.vr_info.author,
						banner_item.vr_info.price);
				}
				else
				{
					MainItem main_item = FindMainItem(vr_id);
					if (main_item != null)
					{
						DisablePreNext();
						UseContent(
							USE_FROM.UfMain,
							main_item.vr_info.id,
							main_item.vr_info.type,
							main_item.vr_info.subtype,
							main_item.vr_info.title,
							main_item.vr_info.poster,
							main_item.vr_info.author,
							main_item.vr_info.price);
					}
					else
					{
						VrItem curr_item = FindVrItem(vr_id);
						if (curr_item != null)
						{
							// In the album view an item is a folder, so a tap opens its contents
							// rather than playing it.
							if (m_view_type == VIEW_TYPE.VtAlbum)
							{
								Statistics.Send("3D_AlbumFolder", curr_item.get_title());
								LoadAlbumItem(curr_item);
							}
							else
							{
								UseItem(curr_item, false);
							}
						}
						// Show player bar button.
						else if (IsPlaySphere())
						{
							// In a sphere mode, a tap on anything that is not an item toggles the
							// play bar.
							ShowPlayerBar(!m_player_bar_visible);
						}
					}
				}
			}
		}
		else if (IsPlaySphere())
		{
			// Nothing hit: in a sphere mode the tap toggles the play bar.
			ShowPlayerBar(!m_player_bar_visible);
		}
	}
	
	void OnTouchLeft()
	{
		
	}
	
	void OnTouchRight()
	{
		
	}
	
	/// <summary>
	/// Shifts all lists one step in one direction while the game list index stays above -3.
	/// OnTouchDown shifts them back while it is below 0, which keeps the game list index between -3
	/// and 0.
	/// </summary>
	void OnTouchUp()
	{
		if (m_view_type == VIEW_TYPE.VtNetwork || m_view_type == VIEW_TYPE.VtLocal)
		{
			if (m_game_list.get_list_index() > -3)
			{
				HideIntroduction();
				
				m_game_list.list_animation_move(m_game_list.get_list_index() - 1);
				m_video_list.list_animation_move(m_video_list.get_list_index() - 1);
				m_global_list.list_animation_move(m_global_list.get_list_index() - 1);
				m_normal_list.list_animation_move(m_normal_list.get_list_index() - 1);
				m_picture_list.list_animation_move(m_picture_list.get_list_index() - 1);
			}
		}
	}
	
	void OnTouchDown()
	{
		if (m_view_type == VIEW_TYPE.VtNetwork || m_view_type == VIEW_TYPE.VtLocal)
		{
			if (m_game_list.get_list_index() < 0)
			{
				HideIntroduction();
				
				m_game_list.list_animation_move(m_game_list.get_list_index() + 1);
				m_video_list.list_animation_move(m_video_list.get_list_index() + 1);
				m_global_list.list_animation_move(m_global_list.get_list_index() + 1);
				m_normal_list.list_animation_move(m_normal_list.get_list_index() + 1);
				m_picture_list.list_animation_move(m_picture_list.get_list_index() + 1);
			}
		}
	}
	
	/// <summary>
	/// Steps back one level. A message box comes first, then the play bar, then playback, and
	/// finally the view hierarchy: item lists or album go to home, album item goes to album, share
	/// goes up a folder. Back on the home screen quits.
	/// </summary>
	void OnBack()
	{
		// Back from messagebox.
		if (GameObject.Find(m_message_back.name) != null)
		{
			// GameObject.Find only finds active objects, so the check above is true only while the
			// message box is showing.
			HideMessageBox();
		}
		// Back from bars.
		else if (m_player_bar_visible)
		{
			ShowPlayerBar(false);
			// The bar is now hidden, so the recursive call takes the next branch. One back press
			// therefore hides the bar and also leaves playback or the view.
			OnBack();
		}
		// Back from playing.
		else if (IsPlaying())
		{
			try
			{
				// Exceptions from closing the player are ignored, so the scene is still restored.
				m_player.ClosePlayer();
			}
			catch (Exception)
			{
			}
			
			// Clearing the open flags is needed together with HidePlayers; otherwise IsPlaying
			// would still report playback.
			m_is_openning_video = false;
			m_is_openning_picture = false;
			/* Restore scene */
			HidePlayers();
			HideLoading();
			HideBuffering();
			
			m_skybox_visible = true;
			ApplySkyboxVisible(m_skybox_visible);
			
			RestoreCrosshair();
			
			switch (m_view_type)
			{
				case VIEW_TYPE.VtMain:
					ShowMainPlanes(true);
					break;
				case VIEW_TYPE.VtNetwork:
				case VIEW_TYPE.VtLocal:
					// A network view whose game list is empty restarts the list animations and
					// loads the lists again before they are shown.
					if (m_view_type == VIEW_TYPE.VtNetwork && m_game_list.get_item_count() == 0)
					{
						m_game_list.list_animation_start(m_game_list.get_list_index());
						m_video_list.list_animation_start(m_video_list.get_list_index());
						m_global_list.list_animation_start(m_global_list.get_list_index());
						m_normal_list.list_animation_start(m_normal_list.get_list_index());
						m_picture_list.list_animation_start(m_picture_list.get_list_index());

						LoadNetworkContents();
					}
					ShowContentPlanes(true);
					break;
				case VIEW_TYPE.VtAlbum:
					ShowAlbumText(true);
					ShowAlbum(true);
					break;
				case VIEW_TYPE.VtAlbumItem:
					ShowAlbumText(true);
					ShowAlbumItem(true);
					break;
				case VIEW_TYPE.VtShare:
					ShowShare(true);
					break;
			}
		}
		// No current content.
		else
		{
			switch (m_view_type)
			{
				case VIEW_TYPE.VtMain:
				{
					// Back with nothing playing on the home screen quits the application.
					AndroidFun af = new AndroidFun();
					af.quit();
					break;
				}
				case VIEW_TYPE.VtNetwork:
				case VIEW_TYPE.VtLocal:
					m_loading.gameObject.SetActive(false);
					// Stops and clears all content lists before the home screen and its items are
					// rebuilt.
					UnloadContents();

					RestoreCrosshair();
					ShowMainPlanes(true);
					LoadMainContents();
					m_view_type = VIEW_TYPE.VtMain;
					break;
				case VIEW_TYPE.VtAlbum:
					m_loading.gameObject.SetActive(false);
					UnloadAlbum();

					RestoreCrosshair();
					ShowMainPlanes(true);
					LoadMainContents();
					m_view_type = VIEW_TYPE.VtMain;
					break;
				case VIEW_TYPE.VtAlbumItem:
					m_loading.gameObject.SetActive(false);
					// Closing an album folder returns to the album list, which was only hidden.
					UnloadAlbumItem();
					ShowAlbum(true);
					m_view_type = VIEW_TYPE.VtAlbum;
					break;
				case VIEW_TYPE.VtShare:
					m_loading.gameObject.SetActive(false);
					// LoadShare(true) goes up one folder. It returns false at the share root or
					// when the parent is empty, and then back returns to the home screen.
					if (!LoadShare(true, null))
					{
						ShowShare(false);
						
						ShowMainPlanes(true);
						LoadMainContents();
						m_view_type = VIEW_TYPE.VtMain;
					}
					break;
			}	
		}
		
		// Back button placement depends on the new view and playback state, so it is recomputed
		// after every path.
		UpdateButtons();
	}
	#endregion User control

	/// <summary>
	/// Per-frame gaze handling. It keeps the dwell counter, sets the crosshair image, fires a tap
	/// after 50 steady frames, scrolls lists or changes volume while the gaze rests on those
	/// controls, moves the highlight when the target changes, and repositions the selector.
	/// </summary>
	void OnHit(Collider collider)
	{
		// In a sphere mode with the bar shown, looking at empty space counts as dwelling, so a
		// steady gaze at nothing also toggles the bar.
		bool hit_player_bar = (IsPlaySphere() && m_player_bar_visible && collider == null);
		if (m_camera_setting || hit_player_bar)
		{
			++m_hit_counter;
		}
		else if (m_last_collider != null)
		{
			// The counter resets when the target changes or is one of the continuous controls
			// listed here (ground, bar, scroll arrows, introduction, volume), so those never
			// trigger a dwell tap. When the previous target was null, neither branch runs and the
			// counter keeps its value.
			if (collider == null || collider != m_last_collider ||
				collider.name == m_plane_ground.name ||
				collider.name == m_player_bar.name ||
				collider.name == m_plane_move_left.name || 
				collider.name == m_plane_move_right.name ||
				collider.name == m_album_move_up.name || 
				collider.name == m_album_move_down.name ||
				collider.name == m_introduction.name ||
				collider.name == m_volume_down.name ||
				collider.name == m_volume_up.name)
			{
				m_hit_counter = 0;
				// Looking at nothing or at the ground closes an open introduction panel.
				if (collider == null || collider.name == m_plane_ground.name)
				{
					if (GameObject.Find(m_introduction.name) != null)
					{
						HideIntroduction();
					}
				}
			}
			else
			{
				++m_hit_counter;
				
				if (IsPlaying())
				{
					// During playback, dwelling on the back or play-bar button brings the
					// crosshair close, as a visible pointer.
					if (collider.name == m_back_button.name || collider.name == m_playbar_button.name)
					{
						NearCrosshair();
					}
				}
			}
		}
		
		// The crosshair image steps every 5 frames after a 10-frame delay. Division truncates
		// toward zero, so any counter up to 14 gives image 0; a counter of 27 gives (27 - 10) / 5
		// = 3. The index is clamped to the last of the 8 images.
		int index = (m_hit_counter - 10) / 5;
		if (index < 0)
			index = 0;
		if (index >= m_crosshair_images.Length)
			index = m_crosshair_images.Length - 1;
		
		// The texture is set only when it changes, which avoids a material write every frame.
		if (m_crosshair.GetComponent<Renderer>().material.mainTexture != m_crosshair_images[index])
		{
			m_crosshair.GetComponent<Renderer>().material.mainTexture = m_crosshair_images[index];
		}
		
		// With 8 images the tap fires when the counter reaches 50. It is an equality test, so a
		// continued gaze fires once. The bar and camera-setting cases reset the counter so they
		// can fire again.
		if (m_hit_counter - 10 == m_crosshair_images.Length * 5)
		{
			if (hit_player_bar)
				m_hit_counter = 0;
			OnTouchTap();
			if (m_camera_setting)
				m_hit_counter = 0;
		}
		
		if (collider != null)
		{
			// Operater lists.
			bool isList = false;
			// Gazing at a scroll arrow moves the matching list by 0.2 every frame. In the content
			// views, the list moved is the centred one from FindCurrentList.
			switch (m_view_type)
			{
				case VIEW_TYPE.VtNetwork:
				case VIEW_TYPE.VtLocal:		
					if (collider.name == m_plane_move_left.name)
					{
						VrItemList list = FindCurrentList();
						if (list != null)
						{
							list.move_items(-0.2f, 0.0f);
							isList = true;
						}
					}
					else if (collider.name == m_plane_move_right.name)
					{
						VrItemList list = FindCurrentList();
						if (list != null)
						{
							list.move_items(0.2f, 0.0f);
							isList = true;
						}
					}
					break;
				case VIEW_TYPE.VtAlbum:
					if (collider.name == m_album_move_up.name)
					{
						m_album_list.move_items(0.0f, 0.2f);
						isList = true;
					}
					else if (collider.name == m_album_move_down.name)
					{
						m_album_list.move_items(0.0f, -0.2f);
						isList = true;
					}
					break;
				case VIEW_TYPE.VtAlbumItem:
					if (collider.name == m_album_move_up.name)
					{
						m_album_item_list.move_items(0.0f, 0.2f);
						isList = true;
					}
					else if (collider.name == m_album_move_down.name)
					{
						m_album_item_list.move_items(0.0f, -0.2f);
						isList = true;
					}
					break;
				case VIEW_TYPE.VtShare:
					if (collider.name == m_share_move_up.name)
					{
						m_share_list.move_items(0.0f, 0.2f);
						isList = true;
					}
					else if (collider.name == m_share_move_down.name)
					{
						m_share_list.move_items(0.0f, -0.2f);
						isList = true;
					}
					break;
			}
			// Any gaze scroll drops the selection of the current item and closes its introduction.
			if (isList)
			{
				if (m_current_play_item != null)
				{
					if (m_current_play_item.get_selected())
					{
						m_current_play_item.set_selected(false);
						HideIntroduction();
					}
				}
			}

			// User buttons.
			if (collider.name == m_volume_down.name)
			{
				// OnHit runs every frame, so volume changes by one step per frame while the gaze
				// rests on a volume button.
				m_player.SetVolume(m_player.GetVolume() - 1);
				m_volume_text.text = m_player.GetVolume().ToString();
			}
			else if (collider.name == m_volume_up.name)
			{
				m_player.SetVolume(m_player.GetVolume() + 1);
				m_volume_text.text = m_player.GetVolume().ToString();
			}
		}
		
		// On a change of target, the old target's list loses its highlight and the new one's list
		// gains it, found by item type or by the list-plane name prefix. m_selected_list becomes
		// the new list, or null.
		if (m_last_collider != collider)
		{
			m_selected_list = null;
			
			VrItem item = null;
			string type = string.Empty;
			string name = string.Empty;
			if (m_last_collider != null)
			{
				// Item collider names are content ids, so FindVrItem gives the item and its type,
				// and the type names the list to update.
				item = FindVrItem(m_last_collider.name);
				if (item != null)
				{
					type = item.get_type();
					if (type == "game")
					{
						m_game_list.high_light(false);
					}
					else if (type == "video")
					{
						m_video_list.high_light(false);
					}
					else if (type == "global")
					{
						m_global_list.high_light(false);
					}
					else if (type == "normal")
					{
						m_normal_list.high_light(false);
					}
					else if (type == "picture")
					{
						m_picture_list.high_light(false);
					}
				}
				else
				{
					// When the collider is not a known item, a list is matched by the lowercase
					// name prefix. The list planes are named "game_dorrivik_plane" and so on, so the
					// prefix names the list.
					name = m_last_collider.name.ToLower();
					
					if (name.IndexOf("game") == 0)
					{
						m_game_list.high_light(false);
					}
					else if (name.IndexOf("video") == 0)
					{
						m_video_list.high_light(false);
					}
					else if (name.IndexOf("global") == 0)
					{
						m_global_list.high_light(false);
					}
					else if (name.IndexOf("normal") == 0)
					{
						m_normal_list.high_light(false);
					}
					else if (name.IndexOf("picture") == 0)
					{
						m_picture_list.high_light(false);
					}
					else if (m_last_collider.name == m_arrow_left.name)
					{
						EnableAnimation(m_arrow_left, false);
					}
					else if (m_last_collider.name == m_arrow_right.name)
					{
						EnableAnimation(m_arrow_right, false);
					}
				}
			}
			if (collider != null)
			{
				item = FindVrItem(collider.name);
				if (item != null)
				{
					type = item.get_type();
					if (type == "game")
					{
						m_game_list.high_light(true);
						m_selected_list = m_game_list;
					}
					else if (type == "video")
					{
						m_video_list.high_light(true);
						m_selected_list = m_video_list;
					}
					else if (type == "global")
					{
						m_global_list.high_light(true);
						m_selected_list = m_global_list;
					}
					else if (type == "normal")
					{
						m_normal_list.high_light(true);
						m_selected_list = m_normal_list;
					}
					else if (type == "picture")
					{
						m_picture_list.high_light(true);
						m_selected_list = m_picture_list;
					}	
					
					// Only the current view's header changes, because both setters return early
					// outside their views.
					SetAlbumText(item.get_title());
					SetShareText(item.get_title());
				}
				else
				{
					name = collider.name.ToLower();
					
					if (name.IndexOf("game") == 0)
					{
						m_game_list.high_light(true);
						m_selected_list = m_game_list;
					}
					else if (name.IndexOf("video") == 0)
					{
						m_video_list.high_light(true);
						m_selected_list = m_video_list;
					}
					else if (name.IndexOf("global") == 0)
					{
						m_global_list.high_light(true);
						m_selected_list = m_global_list;
					}
					else if (name.IndexOf("normal") == 0)
					{
						m_normal_list.high_light(true);
						m_selected_list = m_normal_list;
					}
					else if (name.IndexOf("picture") == 0)
					{
						m_picture_list.high_light(true);
						m_selected_list = m_picture_list;
					}
					else if (collider.name == m_arrow_left.name)
					{
						EnableAnimation(m_arrow_left, true);
					}
					else if (collider.name == m_arrow_right.name)
					{
						EnableAnimation(m_arrow_right, true);
					}
					
					SetAlbumText(string.Empty);
					SetShareText(string.Empty);
				}
			}
			else
			{
				SetAlbumText(string.Empty);
				SetShareText(string.Empty);
			}
			
			m_last_collider = collider;
			// Restarting the pulse at 10 gives nearly full selector opacity right after the target
			// changes (sin(10/7) / 3 + 0.66 is about 0.99).
			m_flash_counter = 10;
		}
		
		UpdateSelector();
	}
	
	/// <summary>
	/// Saves the configuration and, when a content id is given, records it as recently used so that
	/// LoadConfig can update its time on the next start. Then it asks the Android side to exit,
	/// passing 1000.
	/// </summary>
	public void ForceExit(string contentId)
	{
		SaveConfig();

		AndroidFun af = new AndroidFun();
		if (contentId != null && contentId != string.Empty)
		{
			af.setSPValue(CONFIG_RECENT_USE, contentId);
		}
		af.exit(1000);
	}

	/// <summary>
	/// Places the pulsing frame over the gazed target, 1.2 times its scale. Outside the home screen
	/// it frames only list items whose plane has alpha above 0; on the home screen it frames the
	/// three entry planes, the banners and the main items. Otherwise the frame is hidden.
	/// </summary>
	private void UpdateSelector()
	{
		Collider collider = m_last_collider;
		if (collider == null)
		{
			m_selector.SetActive(false);
			return;
		}
		
		float scale = 1.2f;
		
		if (m_view_type != VIEW_TYPE.VtMain)
		{
			VrItem item = FindVrItem(collider.name);
			if (item != null)
			{
				// Will hiden.
				if (item.get_plane_object().GetComponent<Renderer>().material.color.a > 0)
				{
					// The frame joins the item's parent and copies its rotation, then sits 0.132
					// further along local z and is slightly deeper, so it lies just in front of
					// the item.
					GameObject plane = item.get_plane_object();
					m_selector.transform.parent = plane.transform.parent;
					m_selector.transform.localEulerAngles = plane.transform.localEulerAngles;
					m_selector.transform.localPosition = new Vector3(
						plane.transform.localPosition.x,
						plane.transform.localPosition.y,
						plane.transform.localPosition.z + 0.132f
					); // When rotate, Z ---> X.
					m_selector.transform.localScale = new Vector3(
						plane.transform.localScale.x * scale,
						plane.transform.localScale.y * scale, 
						plane.transform.localScale.z * scale + 0.027f
					);
					m_selector.SetActive(true);
				}
				else
				{
					m_selector.SetActive(false);
				}
			}
			else
			{
				m_selector.SetActive(false);
			}
		}
		// Main canvas.
		else
		{
			if (collider.name == m_plane_network.name ||
			   collider.name == m_plane_local.name ||
			   collider.name == m_plane_album.name ||
			   IsBannerItem(collider.name) || IsMainItem(collider.name))
			{
				// On the home screen the frame takes the target's parent, rotation and position
				// exactly, only scaled by 1.2.
				m_selector.transform.parent = collider.transform.parent;
				m_selector.transform.localEulerAngles = collider.transform.localEulerAngles;
				m_selector.transform.localPosition = collider.transform.localPosition;
				m_selector.transform.localScale = new Vector3(
					collider.transform.localScale.x * scale,
					collider.transform.localScale.y * scale,
					collider.transform.localScale.z * scale);
				
				m_selector.SetActive(true);
			}
			else
			{
				m_selector.SetActive(false);
			}
		}
	}
	
	void AnimationSelector()
	{
		Color color = m_selector.GetComponent<Renderer>().material.color;
		float counter = m_flash_counter / 7.0f;
		// Alpha follows sin(counter / 7) / 3 + 0.66, so it swings between about 0.33 and 0.99,
		// with a period of about 44 fixed steps.
		color.a = Convert.ToSingle(Math.Sin(counter) / 3 + 0.66f);
		
		m_selector.GetComponent<Renderer>().material.color = color;
		
		++m_flash_counter;
	}
	
	/// <summary>
	/// Switches an arrow between a flashing shader, with its color reset to white, and the plain
	/// transparent shader while the gaze is on it.
	/// </summary>
	void EnableAnimation(GameObject theObject, bool enable)
	{
		if (enable)
		{
			theObject.GetComponent<Renderer>().material.shader = Shader.Find("Custom/FlashShader");
			theObject.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);
		}
		else
		{
			theObject.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Transparent");
		}
	}
	
	/// <summary>
	/// Shows or hides the whole home screen. On show, SetBannersVisible brings back only the
	/// current banner; on hide, every banner plane is turned off.
	/// </summary>
	void ShowMainPlanes(bool show)
	{
		m_plane_network.SetActive(show);
		m_plane_local.SetActive(show);
		m_plane_album.SetActive(show);
		m_plane_rotate_reset.SetActive(show);
		m_plane_rotate_lock.SetActive(show);
		m_plane_share.SetActive(show);
		m_main_text.SetActive(show);
		
		if (show)
		{
			SetBannersVisible();
		}
		else
		{
			for (int i = 0; i < m_banner_items.Length; ++i)
			{
				m_banner_items[i].plane.SetActive(false);
			}
		}
		for (int i = 0; i < m_banner_items.Length; ++i)
		{
			m_banner_items[i].radio.SetActive(show);
		}
		
		m_arrow_left.SetActive(show);
		m_arrow_right.SetActive(show);
		
		for (int i = 0; i < m_main_items.Length; ++i)
		{
			m_main_items[i].plane_title.SetActive(show);
			m_main_items[i].plane.SetActive(show);
		}
	}
	
	/// <summary>
	/// Shows or hides the content views. On show, only the title of the current view type appears,
	/// so m_view_type must be set before this call. Hiding also closes the introduction panel.
	/// </summary>
	void ShowContentPlanes(bool show)
	{
		m_plane_move_left.SetActive(show);
		m_plane_move_right.SetActive(show);
		m_game_list.gameObject.SetActive(show);
		m_video_list.gameObject.SetActive(show);
		m_global_list.gameObject.SetActive(show);
		m_normal_list.gameObject.SetActive(show);
		m_picture_list.gameObject.SetActive(show);
		
		if (show)
		{
			if (m_view_type == VIEW_TYPE.VtNetwork)
			{
				m_plane_title_network.SetActive(true);
			}
			else if (m_view_type == VIEW_TYPE.VtLocal)
			{
				m_plane_title_local.SetActive(true);
			}
		}
		else
		{
			m_plane_title_network.SetActive(false);
			m_plane_title_local.SetActive(false);
			m_introduction.SetActive(false);
		}
		m_game_list.set_active(show);
		m_video_list.set_active(show);
		m_global_list.set_active(show);
		m_normal_list.set_active(show);
		m_picture_list.set_active(show);
	}
	
	void ShowAlbumText(bool show)
	{
		m_album_text.SetActive(show);
	}
	
	/// <summary>
	/// Builds the album header as breadcrumbs: the prefix, then the open folder's title, then the
	/// gazed item's title, joined with "&gt;". It does nothing outside the album views.
	/// </summary>
	void SetAlbumText(string item_text)
	{
		if (m_view_type != VIEW_TYPE.VtAlbum && m_view_type != VIEW_TYPE.VtAlbumItem)
		{
			return;
		}
		
		string t_album_text = "相册";
		if (m_current_album_item != null)
		{
			t_album_text = t_album_text + ">" + m_current_album_item.get_title();
		}
		if (item_text != null && item_text != string.Empty)
		{
			t_album_text = t_album_text + ">" + item_text;
		}
		m_album_text_mesh.text = t_album_text;
	}
	
	void ShowAlbum(bool show)
	{
		m_album_move_up.SetActive(show);
		m_album_move_down.SetActive(show);
		m_album_list.gameObject.SetActive(show);
		m_album_list.set_active(show);
	}
	
	void ShowAlbumItem(bool show)
	{
		m_album_move_up.SetActive(show);
		m_album_move_down.SetActive(show);
		m_album_item_list.gameObject.SetActive(show);
		m_album_item_list.set_active(show);
	}
	
	void ShowShare(bool show)
	{
		m_share_move_up.SetActive(show);
		m_share_move_down.SetActive(show);
		m_share_text.SetActive(show);
		m_share_list.gameObject.SetActive(show);
		m_share_list.set_active(show);
	}
	
	void SetShareText(string item_text)
	{
		if (m_view_type != VIEW_TYPE.VtShare)
		{
			return;
		}
		
		string t_share_text = "局域网";
		
		if (m_share_list.get_item_count() > 0)
		{
			VrShare t_item_share = m_share_list.get_item(0).get_share();
			if (t_item_share != null)
			{
				string t_path = t_item_share.filePath;
				if (t_path[t_path.Length - 1] == '/')
				{
					t_path = t_path.Substring(0, t_path.LastIndexOf("/"));
					t_path = t_path.Substring(0, t_path.LastIndexOf("/"));
				}
				else
				{
					t_path = t_path.Substring(0, t_path.LastIndexOf("/"));
				}
				// Stored here so that LoadShare can tell when the user is already at the share
				// root.
				m_current_share_path = t_path;
				t_share_text = t_share_text + ">" + m_current_share_path;
			}
		}
		
		if (item_text != null && item_text != string.Empty)
		{
			t_share_text = t_share_text + ">" + item_text;
		}
		m_share_text_mesh.text = t_share_text;
	}
	
	/// <summary>
	/// Turns the black fade plane on or off. After startup, showing it also hides the home screen
	/// and lists; hiding it restores only the home screen or the content views, whichever is
	/// current.
	/// </summary>
	void ShowBlack(bool show)
	{
		if (m_plane_black != null)
		{
			if (show)
			{
				if (m_initialized)
				{
					ShowMainPlanes(false);
					ShowContentPlanes(false);
				}
				
				m_plane_black.SetActive(true);
			}
			else
			{
				if (m_initialized)
				{
					switch (m_view_type)
					{
						case VIEW_TYPE.VtMain:
							ShowMainPlanes(true);
							break;
						case VIEW_TYPE.VtNetwork:
						case VIEW_TYPE.VtLocal:
							ShowContentPlanes(true);
							break;
					}
				}
				
				m_plane_black.SetActive(false);
			}
		}
    }
	
	public void SetText(string text)
	{
		// Adds the system time and battery level to the home-screen title. Start calls it with an
		// empty suffix.
		m_main_text_mesh.text = "妙镜 - " + Tools.GetSystemTime() + " 电量 " + Tools.GetBatteryLevel() + "%" + text;
	}
	
	// Saved preferences.
	const string CONFIG_VIEW = "view";
	const string CONFIG_CURRENT_ALBUM = "current_album";
	const string CONFIG_GAME_LIST_INDEX = "game_list_index";
	const string CONFIG_OFFSET_GAME = "offset_game";
	const string CONFIG_OFFSET_VIDEO = "offset_video";
	const string CONFIG_OFFSET_GLOBAL = "offset_global";
	const string CONFIG_OFFSET_NORMAL = "offset_normal";
	const string CONFIG_OFFSET_PICTURE = "offset_picture";
	const string CONFIG_ROTATION_X = "rotation_x";
	const string CONFIG_ROTATION_Y = "rotation_y";
	const string CONFIG_ROTATION_Z = "rotation_z";
	const string CONFIG_ROTATION_W = "rotation_w";
	/// <summary>
	/// Key for the last launched content id, written by ForceExit and read once by LoadConfig.
	/// </summary>
	private const string CONFIG_RECENT_USE = "recent_use";
	
	/// <summary>
	/// Writes the current view, the open album id, the list positions and the head rotation through
	/// the Android preferences, so that LoadConfig can restore them on the next start.
	/// </summary>
	void SaveConfig()
	{
		AndroidFun af = new AndroidFun();
		
		af.setSPValue(CONFIG_VIEW, m_view_type.ToString());
		if (m_current_album_item != null)
		{
			af.setSPValue(CONFIG_CURRENT_ALBUM, m_current_album_item.get_id());
		}
		af.setSPValue(CONFIG_GAME_LIST_INDEX, m_game_list.get_list_index().ToString());
		af.setSPValue(CONFIG_OFFSET_GAME, m_game_list.get_item_offset().ToString());
		af.setSPValue(CONFIG_OFFSET_VIDEO, m_video_list.get_item_offset().ToString());
		af.setSPValue(CONFIG_OFFSET_GLOBAL, m_global_list.get_item_offset().ToString());
		af.setSPValue(CONFIG_OFFSET_NORMAL, m_normal_list.get_item_offset().ToString());
		af.setSPValue(CONFIG_OFFSET_PICTURE, m_picture_list.get_item_offset().ToString());
		// The rotation is stored as its four quaternion components.
		af.setSPValue(CONFIG_ROTATION_X, m_head.transform.rotation.x.ToString());
		af.setSPValue(CONFIG_ROTATION_Y, m_head.transform.rotation.y.ToString());
		af.setSPValue(CONFIG_ROTATION_Z, m_head.transform.rotation.z.ToString());
		af.setSPValue(CONFIG_ROTATION_W, m_head.transform.rotation.w.ToString());
	}
	
	/// <summary>
	/// Restores state on startup, then resets the stored values so that a plain restart begins at
	/// home. Next it handles a pending play request, either a local handoff or a remote "play"
	/// command. Views are restored before list positions, so the lists exist when they are moved.
	/// </summary>
	void LoadConfig()
	{
		AndroidFun af = new AndroidFun();
		
		string view = af.getSPValue(CONFIG_VIEW);
		// The saved view is cleared as soon as it is read, so it is used only once.
		af.setSPValue(CONFIG_VIEW, string.Empty);
		if (view == VIEW_TYPE.VtMain.ToString())
		{
			
		}
		else if (view == VIEW_TYPE.VtNetwork.ToString())
		{
			LoadNetworkContents();
		}
		else if (view == VIEW_TYPE.VtLocal.ToString())
		{
			LoadLocalContents();
		}
		else if (view == VIEW_TYPE.VtAlbum.ToString())
		{
			LoadAlbum();
		}
		else if (view == VIEW_TYPE.VtAlbumItem.ToString())
		{
			LoadAlbum();
			string id = af.getSPValue(CONFIG_CURRENT_ALBUM);
			// An album folder cannot open before the album list has loaded, so the list is told
			// which id to open by itself.
			m_album_list.set_auto_load_album_item(id);
		}
		else if (view == VIEW_TYPE.VtShare.ToString())
		{
			LoadShare(false, null);
		}
		
		// With a saved index of -2, the lists restart at -2, -1, 0, 1 and 2, which centres the
		// global list.
		int type = 0;
		string game_list_index = af.getSPValue(CONFIG_GAME_LIST_INDEX);
		if (game_list_index != string.Empty)
		{
			type = Convert.ToInt32(game_list_index);
		}
		m_game_list.list_animation_start(type++);
		m_video_list.list_animation_start(type++);
		m_global_list.list_animation_start(type++);
		m_normal_list.list_animation_start(type++);
		m_picture_list.list_animation_start(type++);
		
		string offset_game = af.getSPValue(CONFIG_OFFSET_GAME);
		if (offset_game != string.Empty)
		{
			m_game_list.move_items(Convert.ToSingle(offset_game), 0.0f);
		}
		
		string offset_video = af.getSPValue(CONFIG_OFFSET_VIDEO);
		if (offset_video != string.Empty)
		{
			m_video_list.move_items(Convert.ToSingle(offset_video), 0.0f);
		}
		
		string offset_global = af.getSPValue(CONFIG_OFFSET_GLOBAL);
		if (offset_global != string.Empty)
		{
			m_global_list.move_items(Convert.ToSingle(offset_global), 0.0f);
		}

		string offset_normal = af.getSPValue(CONFIG_OFFSET_NORMAL);
		if (offset_normal != string.Empty)
		{
			m_normal_list.move_items(Convert.ToSingle(offset_normal), 0.0f);
		}
		
		string offset_picture = af.getSPValue(CONFIG_OFFSET_PICTURE);
		if (offset_picture != string.Empty)
		{
			m_picture_list.move_items(Convert.ToSingle(offset_picture), 0.0f);
		}
		
		string rotation_x = af.getSPValue(CONFIG_ROTATION_X);
		string rotation_y = af.getSPValue(CONFIG_ROTATION_Y);
		string rotation_z = af.getSPValue(CONFIG_ROTATION_Z);
		string rotation_w = af.getSPValue(CONFIG_ROTATION_W);
		// The rotation is restored only when all four parts are present, and cleared first so that
		// it is used only once.
		if (rotation_x != string.Empty && rotation_y != string.Empty && rotation_z != string.Empty && rotation_w != string.Empty)
		{
			af.setSPValue(CONFIG_ROTATION_X, string.Empty);
			af.setSPValue(CONFIG_ROTATION_Y, string.Empty);
			af.setSPValue(CONFIG_ROTATION_Z, string.Empty);
			af.setSPValue(CONFIG_ROTATION_W, string.Empty);
			
			float x = Convert.ToSingle(rotation_x);
			float y = Convert.ToSingle(rotation_y);
			float z = Convert.ToSingle(rotation_z);
			float w = Convert.ToSingle(rotation_w);
			
			m_head.transform.rotation = m_head_rotation;
			m_head.transform.rotation = new Quaternion(x, y, z, w);
		}
		
		string contentId = af.getSPValue(CONFIG_RECENT_USE);
		if (contentId != string.Empty)
		{
			af.updateContentTime(contentId);
			af.setSPValue(CONFIG_RECENT_USE, string.Empty);
		}

		// Defaults are written back after reading, so the next start opens the home screen unless
		// SaveConfig runs again.
		af.setSPValue(CONFIG_VIEW, VIEW_TYPE.VtMain.ToString());
		af.setSPValue(CONFIG_GAME_LIST_INDEX, "0");
		af.setSPValue(CONFIG_OFFSET_GAME, "0");
		af.setSPValue(CONFIG_OFFSET_VIDEO, "0");
		af.setSPValue(CONFIG_OFFSET_GLOBAL, "0");
		af.setSPValue(CONFIG_OFFSET_NORMAL, "0");
		af.setSPValue(CONFIG_OFFSET_PICTURE, "0");

		string play_video = af.getSPValue(PLAY_VIDEO);
		if (play_video != null && play_video != string.Empty)
		{
			// The value has the form "path;mode", for example "/media/a.mp4;5", which opens the
			// file as a panorama.
			string[] video_tokens = play_video.Split(new char[]{';'});
			af.setSPValue(PLAY_VIDEO, string.Empty);
			string media_path = video_tokens[0];
			int mode = Convert.ToInt32(video_tokens[1]);
			PlayVideoOrPictureWithMode(media_path, true, mode);
			// A handoff from ExitAndPlayInNewProcess returns early, so the remote command below is
			// not checked on that start.
			return;
		}
		
		// Please notes that must set value nil.
		string play_str = "play";
		// The remote command is ";"-separated, and its first token selects the action: "1" plays a
		// url at a level, "2" uses a content id known to the device, "3" fetches a video id from
		// the network.
		string play_value = af.getSPValueRemote(play_str);
		if (play_value != string.Empty)
		{
			af.setSPValueRemote(play_str, string.Empty);
			Statistics.Send("3D_Play", play_value);
			string[] tokens = play_value.Split(new char[]{';'});
			string play_type = tokens[0];
			if (play_type == "1")
			{
				string url_path = tokens[1];
				string level = tokens[2];
				
				bool is_video = true;
				PlayVideoOrPictureWithLevel(url_path, is_video, Convert.ToInt32(level));
			}
			else if (play_type=="2")
			{
				string content_id = tokens[1];
				VrContent content = af.getVrContent(content_id);
				if (content != null)
				{
					UseContent(USE_FROM.UfPlay,content.contentId,content.type,content.subtype,content.title,content.posterImageUrl,content.author,0);
				}
			}
	        else if (play_type=="3")
	        {
	        	ShowMainPlanes(false);
	        	string video_id = tokens[1];
		        Request t_request = new Request();
		        // Ids containing "mi" go through the global video request; others are fetched as
		        // sub-content.
		        if (video_id.Contains("mi"))
		        {
		            StartCoroutine(t_request.GetGlobalVideoItem(video_id, OnGlobalVideoReady));
		        }
		        else
		        {
			        StartCoroutine(t_request.GetSubContent(video_id, 1, 100, OnVideoPictureContentReady));
		        }
	        }
		}
	}
	
	private string MakeUrl(string path_or_url)
	{
		string url = string.Empty;
		if (path_or_url[0] == '/')
		{
			url = "file://" + path_or_url;
		}
		else
		{
			url = path_or_url;
		}
		return url;
	}
	
	/// <summary>
	/// Coroutine that downloads an image and puts it on theObject's material, or into
	/// m_current_texture when theObject is null. It waits until the end of each frame while the
	/// request runs.
	/// </summary>
	IEnumerator LoadTexture(string path_or_url, GameObject theObject)
	{
		if (path_or_url != string.Empty)
		{
			string url = MakeUrl(path_or_url);

			WWW www = new WWW(url);
			while (!www.isDone)
			{
				yield return new WaitForEndOfFrame();
			}

			// A 16 by 16 placeholder. LoadImageIntoTexture replaces its size and contents with the
			// loaded image.
			Texture2D texture = new Texture2D(16, 16, TextureFormat.DXT1, false);
			www.LoadImageIntoTexture(texture);
			www.Dispose();
			
			if (theObject != null)
			{
				theObject.GetComponent<Renderer>().material.mainTexture = texture;
			}
			else
			{
				m_current_texture = texture;
			}
		}

		// When a network picture is being opened, its own load (no object) finishes the open.
		if (m_is_openning_picture && theObject == null)
		{
			OnOpenSucceeded();
		}
	}
	
	/// <summary>
	/// Loads an image within the calling frame, spinning until the request finishes. It is used for
	/// local pictures, where OpenVideoOrPicture calls OnOpenSucceeded right after.
	/// </summary>
	void LoadTextureSync(string path_or_url, GameObject theObject)
	{
		if (path_or_url == string.Empty)
		{
			return;
		}
		
		// Unused assets, such as textures from earlier pictures, are released before the new image
		// is loaded.
		Resources.UnloadUnusedAssets();
		string url = MakeUrl(path_or_url);
		
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			
		}
		
		Texture2D texture = new Texture2D(16, 16, TextureFormat.DXT1, false);
		www.LoadImageIntoTexture(texture);
		www.Dispose();
		
		if (theObject != null)
		{
			theObject.GetComponent<Renderer>().material.mainTexture = texture;
		}
		else
		{
			m_current_texture = texture;
		}
	}
	
	/// <summary>
	/// Shows the current banner slot and asks the network for up to BANNER_ITEM_COUNT banners.
	/// OnBannerContentReady fills the slots when the answer arrives.
	/// </summary>
	void LoadBannerContents()
	{
		m_selector.SetActive(false);
		
		SetBannersVisible();
		Request t_request = new Request();
		StartCoroutine(t_request.GetBanner("game", 1, Home.BANNER_ITEM_COUNT, OnBannerContentReady));
	}
	
	void OnBannerContentReady(BannerResult<Banner> result)
	{
		if (result == null)
			return;
		
		for (int i = 0; i < result.data.Count; ++i)
		{
			Banner banner = result.data[i];
			// Banners without an image url are skipped, so fewer slots may be filled than were
			// returned.
			if (banner.banner_url != null)
			AddBannerContent(banner.vrid, string.Empty, string.Empty, banner.banner_url, banner.title, string.Empty, banner.pay);
		}
	}

	void AddBannerContent(string id, string type, string subtype, string poster, string title, string author, int price)
	{
		// Only the fixed slots can be filled; anything beyond them is dropped.
		if (m_banner_item_count == BANNER_ITEM_COUNT)
		{
			return;
		}

		m_banner_items[m_banner_item_count].vr_info.id = id;
		m_banner_items[m_banner_item_count].vr_info.type = type;
		m_banner_items[m_banner_item_count].vr_info.subtype = subtype;
		m_banner_items[m_banner_item_count].vr_info.poster = poster;
		m_banner_items[m_banner_item_count].vr_info.title = title;
		m_banner_items[m_banner_item_count].vr_info.author = author;
		m_banner_items[m_banner_item_count].vr_info.price = price;
		
		// The plane takes the content id as its name, so a tap on it resolves through
		// FindBannerItem.
		m_banner_items[m_banner_item_count].plane.name = id;
		StartCoroutine(LoadTexture(poster, m_banner_items[m_banner_item_count].plane));

		++m_banner_item_count;
	}
	
	/// <summary>
	/// Automatic banner rotation, called every 300 frames. It only runs on the home screen and
	/// while nothing plays, and wraps from the last slot back to 0.
	/// </summary>
	void UpdateBanner()
	{
		if (m_view_type != VIEW_TYPE.VtMain)
		{
			return;
		}
		if (IsPlaying())
		{
			return;
		}

		++m_current_banner;
		if (m_current_banner >= BANNER_ITEM_COUNT)
			m_current_banner = 0;
		
		SetBannersVisible();
	}
	
	void PreBanner()
	{
		// Steps back one banner, wrapping from 0 to BANNER_ITEM_COUNT - 1.
		--m_current_banner;
		if (m_current_banner < 0)
			m_current_banner = BANNER_ITEM_COUNT - 1;
		
		SetBannersVisible();
	}
	
	void NextBanner()
	{
		++m_current_banner;
		if (m_current_banner >= BANNER_ITEM_COUNT)
			m_current_banner = 0;
		
		SetBannersVisible();
	}
	
	void SetBannersVisible()
	{
		// Every plane is hidden and every dot unfocused, then only the current plane and its dot
		// are shown.
		for (int i = 0; i < BANNER_ITEM_COUNT; ++i)
		{
			m_banner_items[i].plane.SetActive(false);
			SetTexture(m_banner_items[i].radio, "unfocus");
		}

		m_banner_items[m_current_banner].plane.SetActive(true);
		SetTexture(m_banner_items[m_current_banner].radio, "focused");
	}
	
	/// <summary>
	/// Banner lookup works only on the home screen, so list views never match a banner id.
	/// </summary>
	BannerItem FindBannerItem(string vr_id)
	{
		if (m_view_type != VIEW_TYPE.VtMain)
			return null;

		for (int i = 0; i < BANNER_ITEM_COUNT; ++i)
		{
			if (m_banner_items[i].vr_info.id == vr_id)
				return m_banner_items[i];
		}

		return null;
	}
	
	bool IsBannerItem(string object_name)
	{
		for (int i = 0; i < BANNER_ITEM_COUNT; ++i)
		{
			if (m_banner_items[i].plane.name == object_name)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Fills the bottom row from content stored on the device first, up to MAIN_ITEM_COUNT. Any
	/// empty slots are requested from the network; for example, one local item leads to a request
	/// for 3.
	/// </summary>
	void LoadMainContents()
	{
		m_selector.SetActive(false);

		m_main_item_count = 0;
		
		AndroidFun af = null;
		VrContent[] main_contents = null;
		// A failure of the Android bridge is treated like having no local content, which also
		// skips the network request.
		try
		{
			af = new AndroidFun();
			main_contents = af.getAllVrContent(MAIN_ITEM_COUNT);
		}
		catch(Exception)
		{
			main_contents = null;
		}
		
		if (main_contents == null )
		{
			return;
		}
		
		int content_length = main_contents.Length;
		VrContent content;
		for (int i = 0; i < content_length; ++i)
		{
			content = main_contents[i];
			AddMainContent(content.contentId, content.type, content.subtype, content.imageFilePath, content.title, content.author, 0);
		}
		
		if (content_length < MAIN_ITEM_COUNT)
		{
			int add_count = MAIN_ITEM_COUNT - content_length;
			Request t_request = new Request();
			StartCoroutine(t_request.GetVRContent("game", 1, add_count, OnMainContentReady));
		}
	}
	
	void OnMainContentReady(VRContentResult<VRContent> result)
	{
		if (result == null)
			return;
		
		for (int i = 0; i < result.data.Count; ++i)
		{
			VRContent main_content = result.data[i];
			AddMainContent(main_content.vrid, main_content.type, main_content.subtype, main_content.poster, main_content.title, main_content.author, main_content.pay);
		}
	}
	
	/// <summary>
	/// Same filling scheme as AddBannerContent. The title plane also gets the id as its name, and
	/// the title is set through Tools.SetMeshText.
	/// </summary>
	void AddMainContent(string id, string type, string subtype, string poster, string title, string author, int price)
	{
		if (m_main_item_count == MAIN_ITEM_COUNT)
		{
			return;
		}
		
		m_main_items[m_main_item_count].vr_info.id = id;
		m_main_items[m_main_item_count].vr_info.type = type;
		m_main_items[m_main_item_count].vr_info.subtype = subtype;
		m_main_items[m_main_item_count].vr_info.poster = poster;
		m_main_items[m_main_item_count].vr_info.title = title;
		m_main_items[m_main_item_count].vr_info.author = author;
		m_main_items[m_main_item_count].vr_info.price = price;
		
		m_main_items[m_main_item_count].plane.name = id;
		m_main_items[m_main_item_count].plane_title.name = id;
		Tools.SetMeshText(m_main_items[m_main_item_count].text, title);
		StartCoroutine(LoadTexture(poster, m_main_items[m_main_item_count].plane));

		++m_main_item_count;
	}
	
	MainItem FindMainItem(string vr_id)
	{
		if (m_view_type != VIEW_TYPE.VtMain)
			return null;
		
		for (int i = 0; i < MAIN_ITEM_COUNT; ++i)
		{
			if (m_main_items[i].vr_info.id == vr_id)
				return m_main_items[i];
		}

		return null;
	}
	
	bool IsMainItem(string object_name)
	{
		for (int i = 0; i < MAIN_ITEM_COUNT; ++i)
		{
			if (m_main_items[i].plane.name == object_name)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// With visible false, the camera clears to solid black and the ground is hidden. The light
	/// button texture always follows the state.
	/// </summary>
	public void ApplySkyboxVisible(bool visible)
	{
		if (visible)
		{
			m_center_eye.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
			m_group_ground.SetActive(true);
			SetTexture(m_light_button, "LightOpen");
		}
		else
		{
			m_center_eye.GetComponent<Camera>().backgroundColor = new Color(0, 0, 0, 1);
			m_center_eye.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
			m_group_ground.SetActive(false);
			SetTexture(m_light_button, "LightClose");
		}
	}

	/// <summary>
	/// During playback, the back and bar buttons sit close to the eye. In the list, album and share
	/// views only the back button is shown, in two spots; on the home screen both are hidden.
	/// </summary>
	public void UpdateButtons()
	{
		if (IsPlaying())
		{
			m_back_button.SetActive(true);
			SetPos(m_back_button, 0, 3, 0.3f);
			SetRotate(m_back_button, 0f, 180f, 0f);
			SetSize(m_back_button, 0.02f, 1f, 0.02f);
			
			m_playbar_button.SetActive(true);
			SetPos(m_playbar_button, 0, 3, 0.5f);
			SetRotate(m_playbar_button, 0f, 180f, 0f);
			SetSize(m_playbar_button, 0.02f, 1f, 0.02f);
		}
		else
		{
			switch (m_view_type)
			{
				case VIEW_TYPE.VtNetwork:
				case VIEW_TYPE.VtLocal:
					m_back_button.SetActive(true);
					SetPos(m_back_button, 3.5f, 5.6f, 5.6f);
					SetRotate(m_back_button, 90, 180f, 0f);
					SetSize(m_back_button, 0.03f, 1f, 0.03f);
					break;
				case VIEW_TYPE.VtAlbum:
				case VIEW_TYPE.VtAlbumItem:
				case VIEW_TYPE.VtShare:
					m_back_button.SetActive(true);
					SetPos(m_back_button, 2.6f, 6.5f, 5.6f);
					SetRotate(m_back_button, 90, 180f, 0f);
					SetSize(m_back_button, 0.03f, 1f, 0.03f);
					break;
				default:
					m_back_button.SetActive(false);
					break;
			}
			m_playbar_button.SetActive(false);
		}
	}
	
	/// <summary>
	/// Fades the game, video, picture, album and album-item lists and shows the loading label.
	/// HideLoading reverses the same set.
	/// </summary>
	public void ShowLoading()
	{
		m_game_list.alpha_hide();
		m_video_list.alpha_hide();
		m_picture_list.alpha_hide();
		m_album_list.alpha_hide();
		m_album_item_list.alpha_hide();
		
		this.m_loading.SetActive(true);
		m_loading_text.text = "加载中...";
	}
	
	public void HideLoading()
	{
		this.m_loading.SetActive(false);

		m_game_list.alpha_show();
		m_video_list.alpha_show();
		m_picture_list.alpha_show();
		m_album_list.alpha_show();
		m_album_item_list.alpha_show();
	}
	
	public void SetLoadingText(string text)
	{
		m_loading_text.text = "加载中(" + text + ")...";
	}
	
	public bool IsLoading()
	{
		// GameObject.Find only finds active objects, so this returns whether the loading label is
		// shown.
		GameObject obj = GameObject.Find(this.m_loading.name);
		if (obj != null)
		{
			return true;
		}
		return false;
	}
	
	public void ShowBuffering()
	{
		// Sets the buffering label: a picture or buffering message for network media, an opening
		// message for local media.
		if (m_is_playnetwork)
		{
			if (m_is_openning_picture)
			{
				m_buffering_text.text = "正在加载图片...";
			}
			else
			{
				m_buffering_text.text = "正在缓冲...";
			}
		}
		else
		{
			m_buffering_text.text = "正在打开...";
		}
	}
	
	public void HideBuffering()
	{
		m_buffering_text.text = string.Empty;
	}
	
	/// <summary>
	/// Shows the network download speed while a network open is buffering. It uses the Android
	/// received-byte counter and DateTime ticks.
	/// </summary>
	public void UpdateBuffering(int percent = -1)
	{
		// An empty label means buffering has ended, so sampling stops until ShowBuffering sets
		// text again.
		if (m_is_playnetwork && m_buffering_text.text.Length > 0)
		{
			AndroidFun af = new AndroidFun();
			long read_bytes = af.getTotalRxBytes();
			
			DateTime curr_time = DateTime.Now;
			long read_time = curr_time.Ticks;
			
			if (m_last_read_bytes > 0 && m_last_read_time > 0)
			{
				// Ticks are 100 ns, so dividing by 10000 gives milliseconds. Then 1 048 576 bytes
				// in 2000 ms gives 1048576 * 1000 / 2000 / 1024 = 512 KB/s.
				long diff_time = (read_time - m_last_read_time) / 10000;
				if (diff_time > 0)
				{
					long per_second = (read_bytes - m_last_read_bytes) * 1000 / diff_time / 1024;
					string percent_text = string.Empty;
					// A percent is shown only when a caller passes one. Update uses the default of
					// -1, which shows the speed alone.
					if (percent != -1)
					{
						percent_text = percent + "% ";
					}
					m_buffering_text.text = "正在缓冲 (" + percent_text + per_second + " KB/s) ...";
				}
			}
			
			m_last_read_bytes = read_bytes;
			m_last_read_time = read_time;
		}
	}
	
	public void HideSubtitle()
	{
		m_subtitle_front.text = string.Empty;
		m_subtitle_back.text = string.Empty;
		m_subtitle_sphere.text = string.Empty;
	}
	
	public void SetSubtitle(string text)
	{
		m_subtitle_string = text;
		// The flat modes 1 to 3 show the subtitle on the movie planes; the sphere modes show it on
		// the sphere subtitle.
		if (m_current_play_mode == 1 || m_current_play_mode == 2 || m_current_play_mode == 3)
		{
			m_subtitle_front.text = text;
			m_subtitle_back.text = text;
		}
		else
		{
			m_subtitle_sphere.text = text;
		}
	}
	
	// Start network view.
	void LoadNetworkContents()
	{
		// Enters the network view. m_view_type must be set before ShowContentPlanes so the correct
		// title is chosen; then all five lists start loading from the network.
		m_selector.SetActive(false);
		
		ShowLoading();
		ShowMainPlanes(false);
		m_view_type = VIEW_TYPE.VtNetwork;
		ShowContentPlanes(true);
		UpdateButtons();
		
		m_game_list.load_network();
		m_video_list.load_network();
		m_global_list.load_network();
		m_normal_list.load_network();
		m_picture_list.load_network();
	}
	
	void LoadLocalContents()
	{
		m_selector.SetActive(false);
		
		ShowMainPlanes(false);
		// Only the game, video and picture lists load device content; the global and normal lists
		// are not loaded here.
		m_view_type = VIEW_TYPE.VtLocal;
		ShowContentPlanes(true);
		UpdateButtons();
		
		m_game_list.load_local();
		m_video_list.load_local();
		m_picture_list.load_local();
	}
	
	void UnloadContents()
	{
		// Every list stops loading before it is unloaded.
		m_game_list.abort_load();
		m_video_list.abort_load();
		m_global_list.abort_load();
		m_normal_list.abort_load();
		m_picture_list.abort_load();
		
		m_game_list.unload();
		m_video_list.unload();
		m_global_list.unload();
		m_normal_list.unload();
		m_picture_list.unload();
		
		ShowContentPlanes(false);
	}
	
	void LoadAlbum()
	{
		ShowLoading();
		
		m_selector.SetActive(false);
		
		ShowMainPlanes(false);
		ShowAlbum(true);
		ShowAlbumText(true);
		// Failures while loading the album list are ignored. The view still switches to the album
		// view, so back navigation works.
		try
		{
			m_album_list.load_album();
		}
		catch(Exception)
		{
			
		}
		m_view_type = VIEW_TYPE.VtAlbum;
		UpdateButtons();
	}
	
	void UnloadAlbum()
	{
		m_album_list.abort_load();
		m_album_list.unload();
		
		ShowAlbumText(false);
		ShowAlbum(false);
	}
	
	public void LoadAlbumItem(VrItem item)
	{
		m_selector.SetActive(false);
		
		ShowAlbum(false);
		ShowAlbumItem(true);
		
		try
		{
			m_album_item_list.load_album_item(item);
		}
		catch(Exception)
		{
		
		}
		m_current_album_item = item;
		m_view_type = VIEW_TYPE.VtAlbumItem;
		// When this runs during playback, the list stays hidden until OnBack shows it again.
		if (IsPlaying())
		{
			ShowAlbumItem(false);
		}
		UpdateButtons();
		
	}
	
	void UnloadAlbumItem()
	{
		m_current_album_item = null;
		
		m_album_item_list.abort_load();
		m_album_item_list.unload();
		
		ShowAlbumItem(false);
	}
	
	/// <summary>
	/// Loads a share folder: the parent folder when isBack is true, otherwise the folder of item,
	/// or the start list when item is null. It returns false and leaves the view unchanged when the
	/// parent is the root or turns out empty.
	/// </summary>
	bool LoadShare(bool isBack, VrItem item)
	{
		if (isBack)
		{
			string t_path = "smb://";
			if (m_current_share_path.LastIndexOf("/") == t_path.LastIndexOf("/"))
			{
				return false;
			}
		}
		
		m_selector.SetActive(false);
		
		ShowMainPlanes(false);
		ShowShare(true);
		
		try
		{
			m_share_list.load_share(isBack, item);
		}
		catch(Exception)
		{
		}
		
		if (isBack && m_share_list.get_item_count() == 0)
		{
			return false;
		}
		
		m_view_type = VIEW_TYPE.VtShare;
		SetShareText(string.Empty);
		if (IsPlaying())
		{
			ShowShare(false);
		}
		UpdateButtons();
		
		return true;
	}
	
	void UnloadShare()
	{
		m_share_list.abort_load();
		m_share_list.unload();
		
		ShowShare(false);
	}
	
	public VrItemList FindCurrentList()
	{
		// The centred list is the first one, checked in the fixed order game, video, global,
		// normal, picture, whose index is 0; null means none is centred.
		if (m_game_list.get_list_index() == 0)
		{
			return m_game_list;
		}
		if (m_video_list.get_list_index() == 0)
		{
			return m_video_list;
		}
		if (m_global_list.get_list_index() == 0)
		{
			return m_global_list;
		}
		if (m_normal_list.get_list_index() == 0)
		{
			return m_normal_list;
		}
		if (m_picture_list.get_list_index() == 0)
		{
			return m_picture_list;
		}
		return null;
	}
	
	public VrItem FindVrItem(string vrid)
	{
		VrItem item = null;
		
		// The lists are searched in a fixed order and the first match wins. Each lookup is by the
		// collider name taken as an id.
		item = m_game_list.find_item(vrid);
		if (item != null)
		{
			return item;
		}
		
		item = m_video_list.find_item(vrid);
		if (item != null)
		{
			return item;
		}
		
		item = m_global_list.find_item(vrid);
		if (item != null)
		{
			return item;
		}
		
		item = m_normal_list.find_item(vrid);
		if (item != null)
		{
			return item;
		}
		
		item = m_picture_list.find_item(vrid);
		if (item != null) 
		{
			return item;
		}
		
		item = m_album_list.find_item(vrid);
		if (item != null) 
		{
			return item;
		}
		
		item = m_album_item_list.find_item(vrid);
		if (item != null) 
		{
			return item;
		}
		
		item = m_share_list.find_item(vrid);
		if (item != null) 
		{
			return item;
		}
		
		return item;
	}
	
	public void ShowIntroduction(VrItem item)
	{
		// The panel keeps its height and depth but follows the item's x position, so it appears
		// under the selected item.
		m_introduction.transform.localPosition = new Vector3(
			item.get_plane_object().transform.localPosition.x,
			m_introduction.transform.localPosition.y,
			m_introduction.transform.localPosition.z
			);
		
		string title = item.get_title();
        // Titles longer than the width minus 3 are cut and end in "...". The 3 characters left
        // free are room for the dots.
        int len = Tools.GetLineLength(title, MAX_INTRODUCTION_WIDTH - 3);
        if (len < title.Length)
        {
            title = title.Substring(0, len) + "...";
        }
        else
        {
            title = title.Substring(0, len);
        }
		
		m_introduction_title.text = title;
		
		Request t_request = new Request();
		string vr_id = item.get_id();
		// Ids containing "gi" use the game request, ids containing "mi" the global video request,
		// and others the sub-content request. The panel appears only when one of the callbacks
		// below gets data.
		if (vr_id.Contains("gi"))
		{
			StartCoroutine(t_request.GetGameItem(vr_id, ShowIntroduction_GlobalGame));
		}
		else if (vr_id.Contains("mi"))
		{
			StartCoroutine(t_request.GetGlobalVideoItem(vr_id, ShowIntroduction_GlobalVideo));
		}
		else
		{
			StartCoroutine(t_request.GetSubContent(vr_id, 1, 100, ShowIntroduction_Old));
		}
	}

	public void ShowIntroduction_GlobalGame(GameItemResult result)
	{
		if (result == null || result.data == null)
			return;

		// The description is wrapped to MAX_INTRODUCTION_WIDTH and limited to
		// MAX_INTRODUCTION_LINE lines before the panel is shown.
		m_introduction_text.text = Tools.SplitToMultiLines(result.data.introduction, MAX_INTRODUCTION_WIDTH, MAX_INTRODUCTION_LINE);

		m_introduction.SetActive(true);
	}
	
	public void ShowIntroduction_GlobalVideo(GlobalVideoItemResult result)
	{
		if (result == null || result.data == null)
			return;

		m_introduction_text.text = Tools.SplitToMultiLines(result.data.introduction, MAX_INTRODUCTION_WIDTH, MAX_INTRODUCTION_LINE);

		m_introduction.SetActive(true);
	}
	
	public void ShowIntroduction_Old(SubContentResult<SubContent> result)
	{
		// Old-style results are shown only when they have at least one sub entry. The description
		// comes from the result itself, not from the entry.
		if (result == null || result.sublist == null || result.sublist.Count == 0)
			return;
		
		m_introduction_text.text = Tools.SplitToMultiLines(result.introduction, MAX_INTRODUCTION_WIDTH, MAX_INTRODUCTION_LINE);
		
		m_introduction.SetActive(true);
	}
	
	public void HideIntroduction()
	{
		m_introduction.SetActive(false);
	}
	
	// Message box.
	public void ShowMessageBox(string message)
	{
		// Sets the text first, because the backing plane is sized from the rendered text bounds:
		// its width is 0.16 times the text width. The crosshair is then brought close for reading.
		m_message_text.text = message;
		Vector3 size = m_message_text.GetComponent<Renderer>().bounds.size;
		float scale_x = size.x * 0.16f;
		m_message_back.transform.localScale = new Vector3(scale_x, 0.07f, 0.05f);
		m_message_back.SetActive(true);
		m_message_front.SetActive(true);
		NearCrosshair();
	}
	
	public bool HideMessageBox()
	{
		// Returns whether a box was open. OnTouchTap relies on this so that a tap which closes the
		// box does nothing else.
		if (GameObject.Find(m_message_back.name) != null)
		{
			m_message_front.SetActive(false);
			m_message_back.SetActive(false);
			RestoreCrosshair();
			return true;
		}
		return false;
	}
	
	void DisablePreNext()
	{
		SetTexture(m_prev_button, "prev_disable");
		SetTexture(m_next_button, "next_disable");
	}

	/// <summary>
	/// A first tap on an item selects it and shows its introduction; a tap on the already selected
	/// item uses it. With play_immediately, the item is used even on the first tap. Using it means
	/// playing album media, browsing or playing shares, or going through UseContent.
	/// </summary>
	void UseItem(VrItem item, bool play_immediately)
	{
		if (item == null)
			return;

		// Switching to another item first clears the old item's selection and panel, so only one
		// item is selected at a time.
		if (m_current_play_item != item)
		{
			if (m_current_play_item != null)
			{
				if (m_current_play_item.get_selected())
				{
					m_current_play_item.set_selected(false);
					HideIntroduction();
				}
			}
			
			m_current_play_item = item;
		}
		
		if (!m_current_play_item.get_selected())
		{
			m_current_play_item.set_selected(true);
			ShowIntroduction(m_current_play_item);
			
			// for introduction list.
			if (!play_immediately)
			{
				return;
			}
		}
		
		// The prev and next textures show whether the item has neighbours in its list.
		if (m_current_play_item.GetPrevItem() == null)
		{
			SetTexture(m_prev_button, "prev_disable");
		}
		else
		{
			SetTexture(m_prev_button, "prev");
		}
		if (m_current_play_item.GetNextItem() == null)
		{
			SetTexture(m_next_button, "next_disable");
		}
		else
		{
			SetTexture(m_next_button, "next");
		}
		
		if (m_view_type == VIEW_TYPE.VtAlbumItem)
		{
			string album_item_id = item.get_id();
			// Album type 1 is played as video, anything else as a picture. The item id serves as
			// the media path.
			bool is_video = item.get_album_type() == 1;
			Statistics.Send("3D_AlbumOpen", item.get_album_type().ToString() + ":" + album_item_id);
			PlayNormal(album_item_id, is_video);
		}
		else if (m_view_type == VIEW_TYPE.VtShare)
		{
			if (item != null)
			{
				VrShare t_item_share = item.get_share();
				// Files are played through an http form of their smb path; folders are opened as
				// the new share list.
				if (!t_item_share.isDir)
				{
					AndroidFun af = new AndroidFun();
					string t_path = af.smbToHttpUrl(t_item_share.filePath);
					Statistics.Send("3D_ShareOpen", t_path);
					PlayNormal(t_path, true);
					return;
				}
			}
			LoadShare(false, item);
		}
		else
		{
			UseContent(USE_FROM.UfList, item.get_id(), item.get_type(), item.get_subtype(), item.get_title(), item.get_poster(), item.get_author(), item.get_price());
		}
	}
	
	/// <summary>
	/// Acts on content by its state. Unpaid priced content gets a message. Downloaded games start,
	/// videos and pictures play, a failed download restarts, a running download gets a message.
	/// Content not on the device is streamed or downloaded.
	/// </summary>
	void UseContent(USE_FROM from, string id, string type, string subtype, string title, string poster, string author, int price)
	{
		AndroidFun af = null;
		try
		{
			af = new AndroidFun();
			// A purchase check result of 0 blocks use of content priced above zero.
			if (price > 0 && af.isContentPurchased(id) == 0)
			{
				OnSend_Buy(from, id);
				ShowMessageBox("“" + title + "” 未购买，请先到妙镜2D界面中购买。");
				return;
			}
		}
		catch(Exception)
		{
		}
		
		VrContent content = null;
		try
		{
			content = af.getVrContent(id);
		}
		catch(Exception)
		{
		}
		
		if (content != null)
		{
			if (content.downloadState == "DOWNLOADED")
			{
				OnSend_Open(from, id);

				if (content.type == "game")
				{
					if (af.isPackageInstalled(content.packageName))
					{
						// Games whose id contains "vi" are not started here; a message is shown
						// instead.
						if (content.contentId.Contains("vi"))
						{
							ShowMessageBox("该游戏是 Oculus 游戏，运行该游戏需要把手机插入 GearVR。");
							return;
						}
						OpenApplication(content.packageName);
						// After a launch, the player's IsPlayed result decides whether this
						// process exits and records the content as recently used.
						if (m_player.IsPlayed())
						{
							ForceExit(content.contentId);
							return;
						}
					}
					else
					{
						ShowMessageBox("“" + content.title + "” 已下载但未安装，请先到妙镜2D界面中安装它。");
					}
				}
				else if (content.type == "video" || content.type == "picture")
				{
					bool is_video = (content.type == "video");
					PlayVideoOrPictureWithLevel(content.filePath, is_video, content.level);
				}
				af.updateContentTime(content.contentId);
			}
			else if (content.downloadState == "DOWNLOAD_FAIL")
			{
				// A failed download is started again, and the item's progress is reset to 0 so the
				// list shows it as downloading.
				OnSend_Download(from, id);

				af.contentDownload(id, type, poster, title, subtype, 0, author);
				VrItem item = FindVrItem(id);
				if (item != null)
				{
					item.set_progress(0, true);
				}
			} 
			else
			{
				OnSend_Download(from, id);
				ShowMessageBox("“" + content.title + "” 正在下载中...");
			}
		}
		else
		{
			// Videos and pictures missing from the device are streamed after their play url is
			// fetched; global and normal content use the global video request. Other types are
			// downloaded.
			if (type == "video" || type == "picture")
			{
				Request t_request = new Request();
				StartCoroutine(t_request.GetSubContent(id, 1, 100, OnVideoPictureContentReady));
			}
			else if (type == "global" || type == "normal")
			{
				Request t_request = new Request();
				StartCoroutine(t_request.GetGlobalVideoItem(id, OnGlobalVideoReady));
			}
			else
			{
				OnSend_Download(from, id);
				
				af.contentDownload(id, type, poster, title, subtype, 0, author);
				VrItem item = FindVrItem(id);
				if (item != null)
				{
					item.set_progress(0, true);
				}
			}
		}
	}

	void OnVideoPictureContentReady(SubContentResult<SubContent> result)
	{
		if (result == null || result.sublist == null || result.sublist.Count == 0)
		{
			// On failure, the home screen is shown again when that is the current view, since a
			// remote play command hid it first.
			if (m_view_type == VIEW_TYPE.VtMain)
			{
				ShowMainPlanes(true);
			}
			ShowMessageBox("无法播放该视频！");
			return;
		}
		OnSend_Open(USE_FROM.UfList, result.sublist[0].vrid);
		
		bool is_video = result.type == "video";
		// Plays the first sub entry through its first play url, at that entry's level.
		PlayVideoOrPictureWithLevel(result.sublist[0].play_map[0].playurl, is_video, result.sublist[0].level);
	}
	
	void OnGlobalVideoReady(GlobalVideoItemResult result)
	{
		if (result == null || result.data == null || result.data.playurl == null)
		{
			if (m_view_type == VIEW_TYPE.VtMain)
			{
				ShowMainPlanes(true);
			}
			ShowMessageBox("对不起，该视频已失效！请尝试播放其他视频。");
			return;
		}

		OnSend_Open(USE_FROM.UfList, result.data.vrid);

		bool is_video = true;
		PlayVideoOrPictureWithLevel(result.data.playurl, is_video, result.data.level);
	}
	
	/// <summary>
	/// Maps a content level to a layout: 0 flat, 1 left-right, 2 panorama, 3 stereo panorama, 4
	/// top-bottom. Level numbers differ from mode numbers, and no level selects the half-sphere
	/// mode. Other values do nothing.
	/// </summary>
	void PlayVideoOrPictureWithLevel(string url_or_path, bool is_video, int level)
	{
		switch (level)
		{
			case 0:
				PlayNormal(url_or_path, is_video);
				break;
			case 1:
				PlayStereoLeftRight(url_or_path, is_video);
				break;
			case 2:
				PlayPanorama(url_or_path, is_video);
				break;
			case 3:
				PlayPanoramaStereo(url_or_path, is_video);
				break;
			case 4:
				PlayStereoTopBottom(url_or_path, is_video);
				break;
		}
	}
	
	void PlayVideoOrPictureWithMode(string url_or_path, bool is_video, int mode)
	{
		// Maps a play-mode number (1 to 6, as on the bar buttons) to its Play* method. Other
		// values do nothing.
		switch (mode)
		{
			case 1:
				PlayNormal(url_or_path, is_video);
				break;
			case 2:
				PlayStereoLeftRight(url_or_path, is_video);
				break;
			case 3:
				PlayStereoTopBottom(url_or_path, is_video);
				break;
			case 4:
				PlayHalfStereo(url_or_path, is_video);
				break;
			case 5:
				PlayPanorama(url_or_path, is_video);
				break;
			case 6:
				PlayPanoramaStereo(url_or_path, is_video);
				break;
		}
	}
	
	/// <summary>
	/// Sends a buy event named after the request's origin. List origins report only from the
	/// network view.
	/// </summary>
	void OnSend_Buy(USE_FROM from, string vrid)
	{
		switch (from)
		{
			case USE_FROM.UfBanner:
				Statistics.Send("3D_BannerBuy", vrid);
				break;
			case USE_FROM.UfMain:
				Statistics.Send("3D_MainBuy", vrid);
				break;
			case USE_FROM.UfList:
				if (m_view_type == VIEW_TYPE.VtNetwork)
				{
					Statistics.Send("3D_AllBuy", vrid);
				}
				break;
		}
	}
	
	/// <summary>
	/// Download events from lists are named by view: network and local views get different names,
	/// and other views send nothing.
	/// </summary>
	void OnSend_Download(USE_FROM from, string vrid)
	{
		switch (from)
		{
			case USE_FROM.UfBanner:
				Statistics.Send("3D_BannerDownload", vrid);
				break;
			case USE_FROM.UfMain:
				Statistics.Send("3D_MainDownload", vrid);
				break;
			case USE_FROM.UfList:
				switch (m_view_type)
				{
					case VIEW_TYPE.VtNetwork:
						Statistics.Send("3D_AllDownload", vrid);
						break;
					case VIEW_TYPE.VtLocal:
						Statistics.Send("3D_MyDownload", vrid);
						break;
				}
				break;
		}
	}
	
	void OnSend_Open(USE_FROM from, string vrid)
	{
		switch (from)
		{
			case USE_FROM.UfBanner:
				Statistics.Send("3D_BannerOpen", vrid);
				break;
			case USE_FROM.UfMain:
				Statistics.Send("3D_MainOpen", vrid);
				break;
			case USE_FROM.UfList:
				switch (m_view_type)
				{
					case VIEW_TYPE.VtNetwork:
						Statistics.Send("3D_AllOpen", vrid);
						break;
					case VIEW_TYPE.VtLocal:
						Statistics.Send("3D_MyOpen", vrid);
						break;
				}
				break;
		}
	}
	
	/// <summary>
	/// Launches another app after showing the black plane. Empty names and names starting with
	/// PLANE_NAME are ignored.
	/// </summary>
	void OpenApplication(string package_name)
	{	
		if (package_name == string.Empty)
		{
			return;
		}
		
		if (package_name.IndexOf(PLANE_NAME) == 0)
		{
			return;
		}
		ShowBlack(true);
		Tools.OpenUnityApp(package_name);
	}

	bool IsPlaying()
	{
		// Counts as playing while an open is in progress or while any player plane or sphere is
		// active; GameObject.Find only finds active objects.
		if (m_is_openning_video || m_is_openning_picture ||
		   GameObject.Find(m_plane_normal.name) != null || 
		   GameObject.Find(m_plane_left.name) != null || 
		   GameObject.Find(m_plane_right.name) != null || 
		   GameObject.Find(m_plane_top.name) != null || 
		   GameObject.Find(m_plane_bottom.name) != null || 
		   GameObject.Find(m_sphere_half_left.name) != null || 
		   GameObject.Find(m_sphere_half_right.name) != null || 
		   GameObject.Find(m_sphere_panorama.name) != null || 
		   GameObject.Find(m_sphere_panorama_left.name) != null || 
		   GameObject.Find(m_sphere_panorama_right.name) != null)
		{
			return true;
		}
		
		return false;
	}
	
	// Play stream.
	private void HidePlayers()
	{
		// Hides every flat plane and sphere, including the black half sphere, and clears all
		// subtitles, so only the mode chosen next becomes visible.
		m_plane_normal.SetActive(false);
		m_plane_left.SetActive(false);
		m_plane_right.SetActive(false);
		m_plane_top.SetActive(false);
		m_plane_bottom.SetActive(false);
		
		m_black_half_sphere.SetActive(false);
		
		m_sphere_half_left.SetActive(false);
		m_sphere_half_right.SetActive(false);
		m_sphere_panorama.SetActive(false);
		m_sphere_panorama_left.SetActive(false);
		m_sphere_panorama_right.SetActive(false);
		
		HideSubtitle();
	}
	
	/// <summary>
	/// Starts opening media. It hides all menus, closes the old player, resets the speed baseline
	/// and flags network paths. Video is opened by m_player; network pictures load in a coroutine;
	/// local pictures load at once and finish right away.
	/// </summary>
	private void OpenVideoOrPicture(string file_path)
	{
		ShowMainPlanes(false);
		ShowContentPlanes(false);
		ShowAlbumText(false);
		ShowAlbumItem(false);
		ShowShare(false);
		
		m_player.ClosePlayer();
		
		HidePlayers();
		HideLoading();
		HideBuffering();
		
		m_last_read_bytes = 0;
		m_last_read_time = 0;
		
		m_is_playnetwork = file_path.IndexOf("http://") >= 0 || file_path.IndexOf("https://") >= 0;
		
		if (m_is_play_video)
		{
			// Stays true until OnOpenSucceeded, so IsPlaying reports playback while the video is
			// still opening.
			m_is_openning_video = true;
			ShowBuffering();
			m_player.OpenPlayer(file_path);
			SetVideoPaused(false);
		}
		else
		{
			if (m_is_playnetwork)
			{
				m_is_openning_picture = true;
				ShowBuffering();
				
				// LoadTexture with no target stores into m_current_texture and calls
				// OnOpenSucceeded at its end, because m_is_openning_picture is set.
				StartCoroutine(LoadTexture(file_path, null));
			}
			else
			{
				LoadTextureSync(file_path, null);
				OnOpenSucceeded();
			}
		}
	}
	
	/// <summary>
	/// Hands playback to a fresh process: the path and the current mode are stored under
	/// PLAY_VIDEO, and LoadConfig plays them on the next start.
	/// </summary>
	public void ExitAndPlayInNewProcess(string media_path)
    {
        AndroidFun af = new AndroidFun();

        string play_video = media_path + ";" + m_current_play_mode.ToString();
        af.setSPValue(PLAY_VIDEO, play_video);
        ForceExit(string.Empty);
    }
	
    /// <summary>
    /// Finishes an open. It takes the video texture and size from the player, or the size of the
    /// loaded picture, and puts the texture on all ten player surfaces. Then it sizes the planes at
    /// the default ratio and shows only the current mode's surfaces.
    /// </summary>
    public void OnOpenSucceeded()
    {		
		HideBuffering();
		
		m_is_openning_video = false;
		m_is_openning_picture = false;
		
		if (m_is_play_video)
		{
			m_current_texture =m_player.GetVideoTexture();
			
			m_video_photo_width = m_player.GetVideoWidth();
			m_video_photo_height = m_player.GetVideoHeight();
			m_volume_text.text = m_player.GetVolume().ToString();
		}
		else
		{
			m_video_photo_width = m_current_texture.width;
			m_video_photo_height = m_current_texture.height;
		}
		
		m_plane_normal.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_plane_left.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_plane_right.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_plane_top.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_plane_bottom.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		
		m_sphere_half_left.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_sphere_half_right.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_sphere_panorama.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_sphere_panorama_left.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		m_sphere_panorama_right.GetComponent<Renderer>().material.mainTexture = m_current_texture;
		
		// Every open starts at the media's own ratio, with the first ratio button selected.
		AdjustPlaneSize(m_video_photo_width, m_video_photo_height);
		update_aspect_ratio(1);
		
		ApplyPlayMode();
	}
	
	void SetVideoPaused(bool paused)
	{
		if (paused)
		{
			m_video_paused = true;
			SetTexture(m_play_pause, "Play");
		}
		else
		{
			m_video_paused = false;
			SetTexture(m_play_pause, "Pause");
		}
	}

	/// <summary>
	/// Hides all surfaces, then shows only those of the current mode. The flat modes 1 to 3 keep
	/// the chosen skybox; the sphere modes 4 to 6 turn it off. Subtitle routing, the mode buttons,
	/// the bar and the buttons are then refreshed for the new mode.
	/// </summary>
	private void ApplyPlayMode()
	{
		// Reset all.
		HidePlayers();
		switch (m_current_play_mode)
		{
			case 1:
				m_plane_normal.SetActive(true);
				ApplySkyboxVisible(m_skybox_visible);
				break;
			case 2:
				m_plane_left.SetActive(true);
				m_plane_right.SetActive(true);
				ApplySkyboxVisible(m_skybox_visible);
				break;
			case 3:
				m_plane_top.SetActive(true);
				m_plane_bottom.SetActive(true);
				ApplySkyboxVisible(m_skybox_visible);
				break;
			case 4:
				
				m_black_half_sphere.SetActive(true);
				m_sphere_half_left.SetActive(true);
				m_sphere_half_right.SetActive(true);
				ApplySkyboxVisible(false);
				break;
			case 5:
				m_sphere_panorama.SetActive(true);
				ApplySkyboxVisible(false);
				break;
			case 6:
				m_sphere_panorama_left.SetActive(true);
				m_sphere_panorama_right.SetActive(true);
				ApplySkyboxVisible(false);
				break;
		}
		SetSubtitle(m_subtitle_string);
		update_mode_button(m_current_play_mode);

		ShowPlayerBar(m_player_bar_visible);
		UpdateButtons();
	}

	/// <summary>
	/// Sets the mode first, then opens the path, or with a null path re-applies the layout to the
	/// media already open. Each Play* method below follows this pattern with its own mode number.
	/// </summary>
	void PlayNormal(string file_path, bool is_video)
	{
        m_current_play_mode = 1;
		if (file_path != null)
		{
			m_is_play_video = is_video;
			OpenVideoOrPicture(file_path);
		}
		else
		{
			ApplyPlayMode();
		}
	}
	
	/// <summary>
	/// Mode 2: side-by-side stereo on the left and right planes.
	/// </summary>
	void PlayStereoLeftRight(string file_path, bool is_video)
	{
        m_current_play_mode = 2;
		if (file_path != null)
		{
			m_is_play_video = is_video;
			OpenVideoOrPicture(file_path);
		}
		else
		{
			ApplyPlayMode();
		}
	}
	
	/// <summary>
	/// Mode 3: top-bottom stereo on the top and bottom planes.
	/// </summary>
	void PlayStereoTopBottom(string file_path, bool is_video)
	{
        m_current_play_mode = 3;
		if (file_path != null)
		{
			m_is_play_video = is_video;
			OpenVideoOrPicture(file_path);
		}
		else
		{
			ApplyPlayMode();
		}
	}
	
	/// <summary>
	/// Mode 4: the two half spheres, in front of the black half sphere.
	/// </summary>
	void PlayHalfStereo(string file_path, bool is_video)
	{
        m_current_play_mode = 4;
		if (file_path != null)
		{
			m_is_play_video = is_video;
			OpenVideoOrPicture(file_path);
		}
		else
		{
			ApplyPlayMode();
		}
	}
	
	/// <summary>
	/// Mode 5: the single full panorama sphere.
	/// </summary>
	void PlayPanorama(string file_path, bool is_video)
	{
        m_current_play_mode = 5;
		if (file_path != null)
		{
			m_is_play_video = is_video;
			OpenVideoOrPicture(file_path);
		}
		else
		{
			ApplyPlayMode();
		}
	}
	
	/// <summary>
	/// Mode 6: the two panorama spheres, one per layer.
	/// </summary>
	void PlayPanoramaStereo(string file_path, bool is_video)
	{
        m_current_play_mode = 6;
		if (file_path != null)
		{
			m_is_play_video = is_video;
			OpenVideoOrPicture(file_path);
		}
		else
		{
			ApplyPlayMode();
		}
	}

	/// <summary>
	/// Creates the play-bar group and its controls, the mode and ratio button rows, the time
	/// labels, the crosshair images and the progress bar. Start calls it once, before anything uses
	/// these objects.
	/// </summary>
	void CreatePlayBar()
	{
		m_group_playerbars = new GameObject("PlayerBars");
		SetPos(m_group_playerbars, 0.0f, 4.3f, 1.6f);
		SetRotate(m_group_playerbars, 90, -180, 0);
		SetSize(m_group_playerbars, 1.0f, 1.0f, 1.0f);
		
		m_player_bar = CreateObject(m_group_playerbars, PrimitiveType.Plane, "PlayerBar", "Playbar", true);
		SetPos(m_player_bar, 0.0f, 0.0f, 0.027f);
		SetRotate(m_player_bar, 0.0f, 0.0f, 0.0f);
		SetSize(m_player_bar, 0.18f, 1f, 0.026f);
		
		m_play_pause = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"PlayPause", 
			"Play", 
			true
			);
		SetPos(m_play_pause, 0, 0.03f, -0.108f);
		SetRotate(m_play_pause, 0, 0, 0);
		SetSize(m_play_pause, 0.017f, 1f, 0.017f);

		m_prev_button = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"PrevButton",
			"prev", 
			true
			);
		SetPos(m_prev_button, 0.15f, 0.03f, -0.105f);
		SetRotate(m_prev_button, 0, 0, 0);
		SetSize(m_prev_button, 0.01f, 1f, 0.01f);
		
		m_next_button = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"NextButton",
			"next", 
			true
			);
		SetPos(m_next_button, -0.15f, 0.03f, -0.105f);
		SetRotate(m_next_button, 0, 0, 0);
		SetSize(m_next_button, 0.01f, 1f, 0.01f);

		m_move_near = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"MoveNear", 
			"MoveNear", 
			true
			);
		SetPos(m_move_near, -0.284f, 0.03f, -0.056f);
		SetRotate(m_move_near, 0.0f, 0.0f, 0.0f);
		SetSize(m_move_near, 0.006f, 1f, 0.006f);
		
		m_move_far = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"MoveFar", 
			"MoveFar", 
			true
			);
		SetPos(m_move_far, -0.36f, 0.03f, -0.056f);
		SetRotate(m_move_far, 0.0f, 0.0f, 0.0f);
		SetSize(m_move_far, 0.006f, 1f, 0.006f);
		
		m_volume_down = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"VolumeDown", 
			"VolumeDown", 
			true
			);
		SetPos(m_volume_down, -0.5f, 0.03f, -0.056f);
		SetRotate(m_volume_down, 0.0f, 0.0f, 0.0f);
		SetSize(m_volume_down, 0.006f, 1f, 0.006f);
		
		m_volume_up = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"VolumeUp", 
			"VolumeUp", 
			true
			);
		SetPos(m_volume_up, -0.63f, 0.03f, -0.056f);
		SetRotate(m_volume_up, 0.0f, 0.0f, 0.0f);
		SetSize(m_volume_up, 0.006f, 1f, 0.006f);

		// Volume text.
		m_volume_text_plane = CreateText(m_group_playerbars, "VolumeText", TextAnchor.LowerCenter, TextAlignment.Left, 20, string.Empty);
		SetPos(m_volume_text_plane, -0.565f, 0.03f, -0.037f);
		SetRotate(m_volume_text_plane, 90.0f, 180.0f, 0.0f);
		SetSize(m_volume_text_plane, 0.015f, 0.015f, 0.1f);

		m_volume_text = m_volume_text_plane.GetComponent<TextMesh>();
		m_volume_text.color = new Color(0, 1.0f, 1.0f);
		
		m_light_button = CreateObject(
			m_group_playerbars, 
			PrimitiveType.Plane, 
			"LightButton", 
			"LightOpen", 
			true
			);
		SetPos(m_light_button, -0.804f, 0.03f, -0.056f);
		SetRotate(m_light_button, 0.0f, 0.0f, 0.0f);
		SetSize(m_light_button, 0.006f, 1f, 0.006f);

		// Six mode buttons; their order matches play modes 1 to 6.
		m_play_modes = new GameObject[6];
		m_mode_texts = new TextMesh[m_play_modes.Length];
		for (int i = 0; i < m_play_modes.Length; ++i)
		{
			m_play_modes[i] = CreateObject(
				m_group_playerbars, PrimitiveType.Plane,
				"PlayMode" + i,
				"mode_unselected",
				true);
			// (3 - i) - 0.5 gives 2.5, 1.5, 0.5, -0.5, -1.5 and -2.5, so times 0.17 the buttons
			// span x = 0.425 to -0.425 around the bar centre.
			float distance = ((m_play_modes.Length >> 1) - i) - 0.5f;
			SetPos(m_play_modes[i], distance * 0.17f, 0.03f, 0.05f);
			SetRotate(m_play_modes[i], 0, 0, 0);
			SetSize(m_play_modes[i], 0.016f, 1f, 0.0067f);
			
			GameObject mode = CreateText(
				m_play_modes[i], 
				"ModeText" + i, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Left, 
				20, 
				string.Empty
				);
			SetPos(mode, 0.0f, 0.01f, -0.05f);
			SetRotate(mode, 90.0f, 180.0f, 0.0f);
			SetSize(mode, 1, 3, 0.001f);
			m_mode_texts[i] = mode.GetComponent<TextMesh>();
		}
		m_mode_texts[0].text = "普通";
		m_mode_texts[1].text = "3D左右";
		m_mode_texts[2].text = "3D上下";
		m_mode_texts[3].text = "半景3D";
		m_mode_texts[4].text = "全景";
		m_mode_texts[5].text = "全景3D";
		
		m_aspect_ratios = new GameObject[5];
		m_ratio_texts = new TextMesh[m_aspect_ratios.Length];
		for (int i = 0; i < m_aspect_ratios.Length; ++i)
		{
			m_aspect_ratios[i] = CreateObject(
				m_group_playerbars, PrimitiveType.Plane,
				"AspectRatio" + i,
				"ratio_unselected",
				true);
			// Ratio buttons step 0.11 apart from x = 0.829: 0.829, 0.719, 0.609, 0.499 and 0.389.
			SetPos(m_aspect_ratios[i], 0.829f - i * 0.11f, 0.03f, -0.056f);
			SetRotate(m_aspect_ratios[i], 0, 0, 0);
			SetSize(m_aspect_ratios[i], 0.0046f, 1f, 0.0046f);
			
			GameObject ratio = CreateText(
				m_aspect_ratios[i], 
				"RatioText" + i, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Left, 
				20, 
				string.Empty
				);
			SetPos(ratio, -12.0f, 0f, -0.05f);
			SetRotate(ratio, 90.0f, 180.0f, 0.0f);
			SetSize(ratio, 3.2f, 4.02f, 0.001f);
			m_ratio_texts[i] = ratio.GetComponent<TextMesh>();
		}
		m_ratio_texts[0].text = "默认";
		m_ratio_texts[1].text = "1:1";
		m_ratio_texts[2].text = "4:3";
		m_ratio_texts[3].text = "16:9";
		m_ratio_texts[4].text = "21:9";
		
		// Player text.
		m_player_text_left = CreateText(m_group_playerbars, "PlayerTextLeft", TextAnchor.MiddleLeft, TextAlignment.Left, 20, string.Empty);
		SetPos(m_player_text_left, 0.85f, 0.05f, 0.056f);
		SetRotate(m_player_text_left, 90, 180, 0.0f);
		SetSize(m_player_text_left, 0.026f, 0.026f, 0.001f);
		m_player_text_left.GetComponent<TextMesh>().text = "00:00:00";

		m_player_text_right = CreateText(m_group_playerbars, "PlayerTextRight", TextAnchor.MiddleRight, TextAlignment.Right, 20, string.Empty);
		SetPos(m_player_text_right, -0.85f, 0.05f, 0.056f);
		SetRotate(m_player_text_right, 90, 180, 0.0f);
		SetSize(m_player_text_right, 0.026f, 0.026f, 0.001f);
		m_player_text_right.GetComponent<TextMesh>().text = "00:00:00";
		
		// Get crosshair points.
		m_crosshair = GameObject.Find("CardboardHead/Camera/Canvas/PlanePointer");
		// Eight dwell-stage crosshair images, loaded as "Pointers/0" to "Pointers/7". OnHit
		// derives both its image index range and its tap threshold from this length.
		m_crosshair_images = new Texture2D[8];
		for (int i = 0; i < m_crosshair_images.Length; ++i)
		{
			m_crosshair_images[i] = (Texture2D) Resources.Load("Pointers/" + i, typeof(Texture2D));
		}
		// The startup crosshair transform is kept for RestoreCrosshair.
		m_crosshair_position = m_crosshair.transform.localPosition;
		m_crosshair_scale = m_crosshair.transform.localScale;

		// Player progress.
		Vector3 progress_pos = new Vector3(m_player_bar.transform.localPosition.x, m_player_bar.transform.localPosition.y + 0.06f, m_player_bar.transform.localPosition.z + 0.09f);
		// The bar plane's 0.18 x-scale and 0.026 z-scale give a progress width of 1.746 and a
		// height of 0.052, placed just above and ahead of the bar.
		float progress_width = m_player_bar.transform.localScale.x * 9.7f;
		float progress_height = m_player_bar.transform.localScale.z * 2.0f;
		m_player_progress = new GuiProgress(m_player_bar, "PlayerProgress", progress_pos, progress_width, progress_height);
		m_player_progress.SetBackColor(new Color32(79, 79, 79, 255));
		m_player_progress.SetForeColor(new Color32(237, 237, 237, 255));
		// Placeholder value. Update overwrites it every fifth frame while the bar is visible.
		m_player_progress.SetProgress(35);
	}
	
	/// <summary>
	/// Shows or hides the bar. Bar, prev, next and mode buttons follow show alone; transport,
	/// volume, progress and times also need video; distance, light and ratio buttons also need a
	/// flat mode 1 to 3. The crosshair comes close while the bar shows, is hidden during playback
	/// without the bar, and is restored otherwise.
	/// </summary>
	void ShowPlayerBar(bool show)
	{
		bool is_movies_or_pictures = (m_current_play_mode == 1 || m_current_play_mode == 2 || m_current_play_mode == 3);
		
		m_player_bar_visible = show;
		m_player_bar.SetActive(show);
		m_play_pause.SetActive(show && m_is_play_video);
		m_prev_button.SetActive(show);
		m_next_button.SetActive(show);
		m_move_near.SetActive(show && is_movies_or_pictures);
		m_move_far.SetActive(show && is_movies_or_pictures);
		m_volume_down.SetActive(show && m_is_play_video);
		m_volume_up.SetActive(show && m_is_play_video);
		m_volume_text_plane.SetActive(show && m_is_play_video);
		m_light_button.SetActive(show && is_movies_or_pictures);
		m_player_progress.GetGameObject().SetActive(show && m_is_play_video);
		m_player_text_left.SetActive(show && m_is_play_video);
		m_player_text_right.SetActive(show && m_is_play_video);
		
		for (int i = 0; i < m_play_modes.Length; ++i)
		{
			m_play_modes[i].SetActive(show);
		}

		for (int i = 0; i < m_aspect_ratios.Length; ++i)
		{
			m_aspect_ratios[i].SetActive(show && is_movies_or_pictures);
		}

		if (show)
			NearCrosshair();
		else if (IsPlaying())
		{
			m_crosshair.SetActive(false);
		}
		else
			RestoreCrosshair();
	}
	
	/// <summary>
	/// Puts the crosshair 1.5 units ahead at a small fixed scale, so it stays usable over nearby
	/// overlays.
	/// </summary>
	void NearCrosshair()
	{
		m_crosshair.SetActive(true);
		m_crosshair.transform.localPosition = new Vector3(0.0f, 0.0f, 1.5f);
		m_crosshair.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
	}
	
	void RestoreCrosshair()
	{
		m_crosshair.transform.localPosition = m_crosshair_position;
		m_crosshair.transform.localScale = m_crosshair_scale;
		m_crosshair.SetActive(true);
	}
	
	bool IsPlaySphere()
	{
		// One sphere of each sphere mode (half, panorama, stereo panorama) is enough to tell that
		// a sphere mode is active.
		if (GameObject.Find(m_sphere_half_left.name) != null ||
		   GameObject.Find(m_sphere_panorama.name) != null || 
		   GameObject.Find(m_sphere_panorama_left.name) != null)
		{
			return true;
		}
		return false;
	}
	
	// Video or picture size with 1920 * 1080.
	private void AdjustPlaneSize(int width, int height)
	{
        // Scales the media so that its shorter side is at least 800 and at most 1080 high or 1920
        // wide, keeping the aspect ratio. For example, 1280x720 becomes about 1422x800, and
        // 3840x2160 becomes 1920x1080.
        float maxWidth = 1920f;
		float maxHeight = 1080f;

        float minLength= 800f;
		float w = width;
		float h = height;
		float aspect = w / h;
		
		// Landscape media: the height is fitted first, then the width is capped at 1920 if needed.
		if (w > h)
		{
			if (h < minLength)
			{
				h = minLength;
				w = h * aspect;
			}
			else if (h > maxHeight)
			{
				h = maxHeight;
				w = h * aspect;
			}
			
			if (w > maxWidth)
			{
				w = maxWidth;
				h = w / aspect;
			}
		}
		else
		{
			// Portrait or square media: the width is fitted first, then the height is capped at
			// 1080. For example, 720x1280 gives 800x1422, which is then cut to about 607x1080.
			if (h >= w)
			{
				if (w < minLength)
				{
					w = minLength;
					h = w / aspect;
				}
				else if (w > maxWidth)
				{
					w = maxWidth;
					h = w / aspect;
				}
				
				if (h > maxHeight)
				{
					h = maxHeight;
					w = h * aspect;
				}
			}
		}
		
		float sphere_radius = 1000;
        float plane_radius = 1.0f;

		// Pixels are divided by 1000 to get plane scale, so 1920x1080 becomes a scale of 1.92 by
		// 1.08 on every flat plane.
		float x = w / sphere_radius * plane_radius;
		float y = h / sphere_radius * plane_radius;

		m_plane_normal.transform.localScale = new Vector3(x, 1, y);
		m_plane_left.transform.localScale = new Vector3(x, 1, y);
		m_plane_right.transform.localScale = new Vector3(x, 1, y);
		m_plane_top.transform.localScale = new Vector3(x, 1, y);
		m_plane_bottom.transform.localScale = new Vector3(x, 1, y);
	}
	
	/// <summary>
	/// Marks the given 1-based mode: every button is reset, then button mode - 1 gets the selected
	/// texture and black text.
	/// </summary>
	void update_mode_button(int mode)
	{
		Color color_checked = new Color(0, 0, 0, 1);
		Color color_uncheck = new Color(1, 1, 1, 1);
		for (int i = 0; i < m_play_modes.Length; ++i)
		{
			SetTexture(m_play_modes[i], "mode_unselected");
			m_mode_texts[i].GetComponent<Renderer>().material.color = color_uncheck;
		}
		
		SetTexture(m_play_modes[mode - 1], "mode_selected");
		m_mode_texts[mode - 1].GetComponent<Renderer>().material.color = color_checked;
	}
	
	/// <summary>
	/// Marks the given 1-based ratio button and resets the rest.
	/// </summary>
	void update_aspect_ratio(int ratio_index)
	{
		for (int i = 0; i < m_aspect_ratios.Length; ++i)
		{
			SetTexture(m_aspect_ratios[i], "ratio_unselected");
		}
		
		SetTexture(m_aspect_ratios[ratio_index - 1], "ratio_selected");
	}
	
	// Utilities.
	public enum VIEW_TYPE
	{
		/// <summary>
		/// SaveConfig stores these by name and LoadConfig compares names, so renaming a member
		/// changes what saved values match.
		/// </summary>
		VtMain = 0,
		VtNetwork = 1,
		VtLocal = 2,
		VtAlbum = 3,
		VtAlbumItem = 4,
		VtShare = 5
	};

	public static bool tracking = true;
}
