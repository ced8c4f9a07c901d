/*
 * Lays out a grid of VrItem tiles on this object's plane and handles scrolling, list-level
 * animation and lazy poster loading. set_style must run first, because it fixes the row or column
 * count and the spacing that get_item_position and move_items divide and multiply by. Each load
 * method, or the network callback it starts, rebuilds m_items from a single source: network
 * content, local content, albums, album files or shared files. Update eases the list toward the
 * target set by list_animation_move and refreshes item activity after album or share rebuilds.
 * Once every tenth frame it picks one visible item round-robin, starts its poster load and asks
 * for its download state.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VrItemList : MonoBehaviour {
  private VrItem[] m_items;

  /// <summary>
  /// Chooses the request in load_network and is passed to each item; "game", "global" and "normal"
  /// get dedicated requests, and any other value is sent as a VR content type.
  /// </summary>
  private string m_content_type = string.Empty;
  /// <summary>
  /// True places items column by column with a fixed row count and scrolls along x; false uses a
  /// fixed column count and scrolls along z.
  /// </summary>
  private bool m_h_scroll;
  private int m_col_count;
  private int m_row_count;
  private float m_space_left;
  private float m_space_right;
  private float m_space_top;
  private float m_space_bottom;
  private float m_item_width = 1.0f;
  private float m_item_height = 1.0f;
  /// <summary>
  /// Set by abort_load; load_item_texture checks it to stop waiting and to drop its result.
  /// </summary>
  private bool m_aborted = false;
  /// <summary>
  /// Site size is the plane's local scale times 10, the span of a Unity default plane per scale
  /// unit.
  /// </summary>
  private float m_site_width;
  private float m_site_height;
  /// <summary>
  /// Centre-to-centre pitch: width ×1.1 and height ×1.2, so items 1.0 wide sit 1.1 apart.
  /// </summary>
  private float m_col_distance;
  private float m_row_distance;

  /// <summary>
  /// Throttles the polling in Update to one pass every 10 frames.
  /// </summary>
  private int m_frame_count = 0;
  /// <summary>
  /// Advances once per polling pass and picks which visible item is handled.
  /// </summary>
  private int m_loop_counter = 0;

  /// <summary>
  /// Set by list_animation_move; stays -1 until then.
  /// </summary>
  private int m_list_index = -1;
  private float m_target_y = 0;
  private float m_target_z = 0;

  /// <summary>
  /// Derived from the list height in move_list and given to each newly built item.
  /// </summary>
  private float m_alpha = 1.0f;

  /// <summary>
  /// Id of an album item to open after the next visibility refresh; empty means none.
  /// </summary>
  private string m_auto_load_album_item = string.Empty;

  /// <summary>
  /// Raised after albums or shares are rebuilt so that Update refreshes item activity on the next
  /// frame.
  /// </summary>
  private bool m_need_update_visible = false;

  public void set_style(
      string content_type, bool h_scroll, int col_count, int row_count,
      float space_left, float space_right, float space_top, float space_bottom,
      float item_width, float item_height){

    m_content_type = content_type;

    m_h_scroll = h_scroll;
    // A zero count falls back to 3 rows when scrolling horizontally or 5 columns otherwise; the
    // other count is set to 0 and is not read for that orientation.
    if (m_h_scroll) {
      m_col_count = 0;
      m_row_count = row_count;
      if (m_row_count == 0) {
        m_row_count = 3;
      }
    } else {
      m_col_count = col_count;
      if (m_col_count == 0) {
        m_col_count = 5;
      }
      m_row_count = 0;
    }

    m_item_width = item_width;
    m_item_height = item_height;

    m_space_left = space_left;
    m_space_right = space_right;
    m_space_top = space_top;
    m_space_bottom = space_bottom;

    m_aborted = false;

    m_site_width = transform.localScale.x * 10.0f;
    m_site_height = transform.localScale.z * 10.0f;
    m_col_distance = m_item_width * 1.1f;
    m_row_distance = m_item_height * 1.2f;
  }

  /// <summary>
  /// Only the list renderer's alpha changes; items keep theirs, and alpha_show restores m_alpha.
  /// </summary>
  public void alpha_hide() {
    Color color = gameObject.GetComponent<Renderer>().material.color;
    color.a = 0;
    gameObject.GetComponent<Renderer>().material.color = color;
  }

  public void alpha_show() {
    Color color = gameObject.GetComponent<Renderer>().material.color;
    color.a = m_alpha;
    gameObject.GetComponent<Renderer>().material.color = color;
  }

  /// <summary>
  /// Hides the list and starts one request with the arguments 1 and 2000; the matching callback
  /// replaces m_items and hides the loading indicator.
  /// </summary>
  public void load_network(){
    alpha_hide();
    m_aborted = false;
    Request request = new Request();
    if (m_content_type == "game") {
      StartCoroutine(request.GetGameContent(false, 1, 2000, on_game_content_ready));
    }
    else if (m_content_type == "global") {
      StartCoroutine(request.GetGlobalVideo(false, 1, 2000, on_global_video_ready));
    }
    else if (m_content_type == "normal") {
      // Uses the same global-video request as "global", with its first flag true instead of false.
      StartCoroutine(request.GetGlobalVideo(true, 1, 2000, on_global_video_ready));
    }
    else {
      StartCoroutine(request.GetVRContent(m_content_type, 1, 2000, on_net_content_ready));
    }
  }

  /// <summary>
  /// Builds items synchronously. Only the array is replaced, so callers must run unload first if
  /// the previous items should be destroyed.
  /// </summary>
  public void load_local() {
    m_aborted = false;

    AndroidFun af = new AndroidFun();
    VrContent[] content_list = af.u3dGetVrContent(m_content_type);

    m_items = new VrItem[content_list.Length];
    VrContent content = null;
    for (int i = 0; i < m_items.Length; i++) {
      content = content_list[i];
      Vector3 item_position = get_item_position(i);
      m_items[i] = new VrItem(
          this,
          i,
          gameObject,
          m_h_scroll,
          item_position,
          m_item_width,
          m_item_height,
          content.contentId,
          m_content_type,
          content.subtype,
          content.posterImageUrl,
          content.imageFilePath,
          content.title,
          content.author,
          content.packageName, // packagename
          0, // price
          null, // album
          0, // album_type
          null); // share

      m_items[i].set_alpha(m_alpha);
    }
  }

  /// <summary>
  /// Only starts an asynchronous request keyed by this object's name; items are built when
  /// getLocalResReturn receives the result key.
  /// </summary>
  public void load_album() {
    m_aborted = false;

    AndroidFun af = new AndroidFun();
    af.getLocalResAsync(name);
  }
  /// <summary>
  /// A null result returns without touching the items or hiding the loading indicator.
  /// </summary>
  public void getLocalResReturn(string key) {
    AndroidFun af = new AndroidFun();
    VrAlbum[] album_array = af.getSavedLocalRes(key);
    if (album_array == null) {
      return;
    }

    string title = string.Empty;
    m_items = new VrItem[album_array.Length];
    for (int i = 0; i < m_items.Length; i++) {
      Vector3 item_position = get_item_position(i);
      // The title, e.g. "Camera (12)", also becomes the item id, so find_item and
      // set_auto_load_album_item match on this text.
      title = album_array[i].folderName + " (" + album_array[i].childSize + ")";
      m_items[i] = new VrItem(
          this,
          i,
          gameObject,
          m_h_scroll,
          item_position,
          m_item_width,
          m_item_height,
          title, // id
          string.Empty, // type
          string.Empty, // subtype
          string.Empty, // poster
          album_array[i].imagePath, // poster_file
          title, // title
          string.Empty, // author
          string.Empty, // packagename
          0, // price
          album_array[i], // album
          0, // album_type
          null); // share
    }
    // Update refreshes activity on the next frame and may then open the auto-load item.
    m_need_update_visible = true;

    Home home = Tools.GetHomeScript();
    if (home != null) {
      home.HideLoading();
    }
  }

  /// <summary>
  /// A null album leaves the list unchanged. Files without a thumbnail path get an empty poster
  /// file, so load_item_texture falls back to the poster field.
  /// </summary>
  public void load_album_item(VrItem item) {
    m_aborted = false;

    VrAlbum album = item.get_album();
    if (album == null) {
      return;
    }

    AndroidFun af = new AndroidFun();
    VrAlbum album_thumbnail = af.getLocalResThumbnail(album);
    m_items = new VrItem[album_thumbnail.items.Length];
    for (int i = 0; i < m_items.Length; i++) {
      Vector3 item_position = get_item_position(i);
      string image_path = string.Empty;
      if (album_thumbnail.items[i].thumbnailImgPath != null) {
        image_path = album_thumbnail.items[i].thumbnailImgPath;
      }
      m_items[i] = new VrItem(
          this,
          i,
          gameObject,
          m_h_scroll,
          item_position,
          m_item_width,
          m_item_height,
          album_thumbnail.items[i].fileName,
          string.Empty, // type
          string.Empty, // subtype
          string.Empty, // poster
          image_path,
          album_thumbnail.items[i].title,
          string.Empty, // author
          string.Empty, // packagename
          0, // price
          null, // album
          album_thumbnail.items[i].type, // album_type
          null); // share
    }
  }

  public void set_auto_load_album_item(string id) {
    m_auto_load_album_item = id;
  }

  /// <summary>
  /// isBack asks for the parent list, a null item for the current list, and otherwise the children
  /// of the item's share. The old items are destroyed before the null check, so a null result
  /// leaves the list empty.
  /// </summary>
  public void load_share(bool isBack, VrItem ParentItem) {
    AndroidFun af = new AndroidFun();
    VrShare[] shareList = null;
    if (isBack) {
      shareList = af.getShareParentList();
    }
    else if (ParentItem == null) {
      shareList = af.getShareCurrentList();
    }
    else {
      shareList = af.getShareChildList(ParentItem.get_share());
    }

    unload();

    if (shareList == null) {
      return;
    }

    Texture2D tex_folder = Resources.Load<Texture2D>("folder");
    Texture2D tex_file = Resources.Load<Texture2D>("file_common");
    Texture2D tex_media = Resources.Load<Texture2D>("file_media");

    string title = string.Empty;
    m_items = new VrItem[shareList.Length];
    for (int i = 0; i < m_items.Length; i++) {
      Vector3 item_position = get_item_position(i);
      title = shareList[i].fileName;
      m_items[i] = new VrItem(
          this,
          i,
          gameObject,
          m_h_scroll,
          item_position,
          m_item_width,
          m_item_height,
          title,
          string.Empty, // type
          string.Empty, // subtype
          string.Empty, // poster
          string.Empty, // poster_file
          title,
          string.Empty, // author
          string.Empty, // packagename
          0, // price
          null, // album
          0, // album_type
          shareList[i]);

      // Directories get the folder icon, files that Tools.IsVideo accepts get the media icon, and
      // all other files get the generic icon.
      if (shareList[i].isDir) {
        m_items[i].set_texture(tex_folder);
      }
      else {
        if (Tools.IsVideo(shareList[i].fileName)) {
          m_items[i].set_texture(tex_media);
        }
        else {
          m_items[i].set_texture(tex_file);
        }
      }
    }
    m_need_update_visible = true;

    Home home = Tools.GetHomeScript();
    if (home != null) {
      home.HideLoading();
    }
  }

  /// <summary>
  /// Only raises the flag; running texture coroutines see it on their next frame. Every load method
  /// except load_share clears it again.
  /// </summary>
  public void abort_load() {
    m_aborted = true;
  }

  /// <summary>
  /// Repeated calls do nothing once the array is null, and get_item_count then returns 0.
  /// </summary>
  public void unload() {
    if (m_items != null) {
      for (int i = 0; i < m_items.Length; i++) {
        if (m_items[i] != null) {
          m_items[i].destroy();
        }
      }
      m_items = null;
    }
  }

  public int get_item_count() {
    if (m_items == null) {
      return 0;
    }
    return m_items.Length;
  }

  public VrItem get_item(int index) {
    if (m_items == null) {
      return null;
    }

    if (index<0 || index>=m_items.Length) {
      return null;
    }

    return m_items[index];
  }

  /// <summary>
  /// Linear search where the first match wins; every entry in the array must be non-null.
  /// </summary>
  public VrItem find_item(string vrid) {
    if (m_items == null) {
      return null;
    }

    for (int i = 0; i < m_items.Length; i++) {
      if (m_items[i].get_id() == vrid) {
        return m_items[i];
      }
    }
    return null;
  }

  public float get_item_offset() {
    if (m_items == null) {
      return 0.0f;
    }
    if (m_items.Length == 0) {
      return 0.0f;
    }
    // E.g. a first item at x 3.0 with width 1.0 gives 3.0 − 2.38 = 0.62.
    return m_items[0].get_x() - m_item_width*2.38f;
  }

  public void move_items(float offset_x, float offset_y) {
    if (m_items == null) {
      return;
    }
    if (m_items.Length == 0) {
      return;
    }

    // The first item may move only between its starting x and the right edge. Item count is
    // divided by the row count as integers, so 31 items in 3 rows count as 10 columns. With 30
    // items, width 1, site width 10 and no margins, the left edge is 4.5 and the right edge is
    // 10×1.1 − 5 − 0.1 = 5.9, so the items scroll by at most 1.4. If everything fits, the right
    // edge is raised to the left edge and nothing moves.
    if (m_h_scroll) {
      float left_edge = get_item_position(0).x;
      float right_edge = m_items.Length/m_row_count * m_col_distance
          - m_site_width/2
          - (m_col_distance - m_item_width)
          + m_space_right;
      if (right_edge < left_edge) {
        right_edge = left_edge;
      }

      float x = m_items[0].get_x();
      if (x + offset_x < left_edge) {
        offset_x = left_edge - x;
      } else if (x + offset_x > right_edge) {
        offset_x = right_edge - x;
      }

      for (int i = 0; i < m_items.Length; i++) {
        m_items[i].move(offset_x, 0, 0);
      }
    }
    else {
      // The first item's z may range from its start down to the low edge. With 50 items, 5
      // columns, height 1, site height 10 and no margins, the low edge is −11×1.2 + 5 + 0.2 = −8.0
      // and the high edge is −4.5.
      float low_edge = -(m_items.Length/m_col_count + 1)*m_row_distance
          + m_site_height/2
          + (m_row_distance - m_item_height)
          - m_space_bottom;
      float high_edge = get_item_position(0).z;
      if (low_edge > high_edge) {
        low_edge = high_edge;
      }

      float z = m_items[0].get_z();
      if (z + offset_y < low_edge) {
        offset_y = low_edge - z;
      } else if (z + offset_y > high_edge) {
        offset_y = high_edge - z;
      }

      for (int i = 0; i < m_items.Length; i++) {
        m_items[i].move(0, 0, offset_y);
      }
    }
  }

  public float get_list_y() {
    return gameObject.transform.localPosition.y;
  }

  public float get_list_z() {
    return gameObject.transform.localPosition.z;
  }

  /// <summary>
  /// Ignored while Home is loading. Items move with the list and take its alpha.
  /// </summary>
  public void move_list(float offset_y, float offset_z) {
    Home home = Tools.GetHomeScript();
    if (home.IsLoading()) {
      return;
    }

    gameObject.transform.localPosition += new Vector3(0, offset_y, offset_z);

    // Alpha is 1 when y is 0 and 0 when y equals minus the range; lower values are clamped to 0.
    // Writing the renderer colour as white replaces any grey set by high_light.
    m_alpha = 1.0f + gameObject.transform.localPosition.y/Tools.LIST_ALPHA_RANGE;
    if (m_alpha < 0) {
      m_alpha = 0;
    }
    gameObject.GetComponent<Renderer>().material.color = new Color(1, 1, 1, m_alpha);

    if (m_items != null) {
      for (int i = 0; i < m_items.Length; i++) {
        m_items[i].move(0, offset_y, offset_z);
        m_items[i].set_alpha(m_alpha);
      }
    }
  }

  public int get_list_index() {
    return m_list_index;
  }

  /// <summary>
  /// Jumps to the target at once, while list_animation_move only sets the target and lets Update
  /// ease toward it.
  /// </summary>
  public void list_animation_start(int index) {
    list_animation_move(index);

    float offset_y = m_target_y - get_list_y();
    float offset_z = m_target_z - get_list_z();
    move_list(offset_y, offset_z);
  }

  public void list_animation_move(int index) {
    // E.g. index −2 gives y −3 and z −1, and index 0 gives y 0 and z 2.
    m_target_y = -1.5f*Math.Abs(index);
    m_target_z = 2 + index*1.5f;

    m_list_index = index;
  }

  public void set_active(bool value) {
    if (m_items != null) {
      for (int i = 0; i < m_items.Length; i++) {
        if (m_items[i] != null) {
          m_items[i].set_active(value);
        }
      }
    }
  }

  /// <summary>
  /// Skipped while Home is loading. Items and the list background use brightness 0.8 when shown and
  /// 0.5 otherwise, and the list alpha is kept.
  /// </summary>
  public void high_light(bool show) {
    Home home = Tools.GetHomeScript();
    if (home.IsLoading()) {
      return;
    }

    if (m_items != null) {
      for (int i = 0; i < m_items.Length; i++) {
        if (m_items[i] != null) {
          if (show) {
            m_items[i].set_bright(0.80f);
          }
          else {
            m_items[i].set_bright(0.50f);
          }
        }
      }
    }

    if (show) {
      gameObject.GetComponent<Renderer>().material.color = new Color(0.8f, 0.8f, 0.8f, m_alpha);
    }
    else {
      gameObject.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, m_alpha);
    }
  }

  private void Update() {
    update_animation();

    if (m_need_update_visible) {
      m_need_update_visible = false;
      set_active(false);
      set_active(true);

      // The id is cleared before Home is called, so the auto-open happens only once. If no id
      // matches, find_item returns null and that null is passed on. Returning skips the polling
      // for this frame.
      if (m_auto_load_album_item != string.Empty) {
        VrItem item = find_item(m_auto_load_album_item);
        m_auto_load_album_item = string.Empty;

        Home home = Tools.GetHomeScript();
        if (home != null) {
          home.LoadAlbumItem(item);
          return;
        }
      }
    }

    m_frame_count++;
    if (m_frame_count < 10) {
      return;
    }

    m_frame_count = 0;
    m_loop_counter++;

    // The window runs from the first to the last item whose x lies strictly inside ±site_width/2.
    // E.g. with start 3, end 8 and loop counter 14, the index is 3 + 14 % 6 = 5. The download
    // state is requested even when no texture load starts.
    if (m_items != null) {
      if (m_items.Length > 0) {
        int item_start = -1;
        int item_end = -1;
        for (int i = 0; i < m_items.Length; i++) {
          if (m_items[i].get_x() > -m_site_width/2
              && m_items[i].get_x() < m_site_width/2) {
            if (item_start == -1) {
              item_start = i;
            }
            item_end = i;
          }
        }

        if (item_start != -1) {
          int item_count = item_end - item_start + 1;
          int item_index = item_start + m_loop_counter%item_count;
          VrItem item = m_items[item_index];
          if (!item.is_texture_loading()
              && item.get_texture() == null
              && item.get_x() > -m_site_width/2) {

            item.set_texture_loading();
            StartCoroutine(load_item_texture(item));
          }

          AndroidFun af = new AndroidFun();
          af.getVrContentAsync(name, item.get_id());
        }
      }
    }
  }

  private Vector3 get_item_position(int index) {
    int col, row;
    float x, y, z;
    // Both branches share one formula and differ only in how col and row are derived. Column 0
    // sits at the +x edge and row 0 at the −z edge. With 5 columns, width 1, a 10×10 site and no
    // margins, index 7 is column 2, row 1, so x = −2.2 + 5 − 0.5 = 2.3 and z = 1.2 − 5 + 0.5 =
    // −3.3.
    if (m_h_scroll) {
      col = index/m_row_count;
      row = index%m_row_count;

      x = -col*m_col_distance + m_site_width/2
          - m_space_left - m_item_width/2;
      y = 0;
      z = row*m_row_distance - m_site_height/2
          + m_space_top + m_item_height/2;
    }
    else {
      col = index%m_col_count;
      row = index/m_col_count;

      x = -col*m_col_distance + m_site_width/2
          - m_space_left - m_item_width/2;
      y = 0;
      z = row*m_row_distance - m_site_height/2
          + m_space_top + m_item_height/2;
    }

    return new Vector3(x, y, z);
  }

  /// <summary>
  /// A null result keeps the current items but still hides the loading indicator; each new item
  /// takes the current list alpha.
  /// </summary>
  private void on_net_content_ready(VRContentResult<VRContent> result) {
    if (result != null) {
      VRContent content = null;
      m_items = new VrItem[result.data.Count];
      for (int i = 0; i < m_items.Length; i++) {
        content = result.data[i];
        Vector3 item_position = get_item_position(i);
        m_items[i] = new VrItem(
            this,
            i,
            gameObject,
            m_h_scroll,
            item_position,
            m_item_width,
            m_item_height,
            content.vrid,
            m_content_type,
            content.subtype,
            content.poster,
            string.Empty,
            content.title,
            content.author,
            string.Empty, // packagename
            content.pay, // price
            null, // album
            0, // album_type
            null); // share

        m_items[i].set_alpha(m_alpha);
      }
    }

    Home home = Tools.GetHomeScript();
    if (home != null) {
      home.HideLoading();
    }
  }

  /// <summary>
  /// Same as the VR content callback, but reads items from data.detail and leaves subtype and
  /// author empty.
  /// </summary>
  private void on_game_content_ready(GameContentResult result) {
    if (result != null) {
      GameContent content = null;
      m_items = new VrItem[result.data.detail.Count];
      for (int i = 0; i < m_items.Length; i++) {
        content = result.data.detail[i];
        Vector3 item_position = get_item_position(i);
        m_items[i] = new VrItem(
            this,
            i,
            gameObject,
            m_h_scroll,
            item_position,
            m_item_width,
            m_item_height,
            content.vrid,
            m_content_type,
            string.Empty,
            content.poster,
            string.Empty,
            content.title,
            string.Empty, // author
            string.Empty, // packagename
            content.pay, // price
            null, // album
            0, // album_type
            null); // share

        m_items[i].set_alpha(m_alpha);
      }
    }

    Home home = Tools.GetHomeScript();
    if (home != null) {
      home.HideLoading();
    }
  }

  /// <summary>
  /// Shared by the "global" and "normal" requests and built the same way as the game list.
  /// </summary>
  private void on_global_video_ready(GlobalVideoResult result) {
    if (result != null) {
      GlobalVideo content = null;
      m_items = new VrItem[result.data.detail.Count];
      for (int i = 0; i < m_items.Length; i++) {
        content = result.data.detail[i];
        Vector3 item_position = get_item_position(i);
        m_items[i] = new VrItem(
            this,
            i,
            gameObject,
            m_h_scroll,
            item_position,
            m_item_width,
            m_item_height,
            content.vrid,
            m_content_type,
            string.Empty,
            content.poster,
            string.Empty,
            content.title,
            string.Empty, // author
            string.Empty, // packagename
            content.pay, // price
            null, // album
            0, // album_type
            null); // share

        m_items[i].set_alpha(m_alpha);
      }
    }

    Home home = Tools.GetHomeScript();
    if (home != null) {
      home.HideLoading();
    }
  }

  private IEnumerator load_item_texture(VrItem item){
    // An abort already raised only delays the start by one frame; the request is still made, and
    // the result is then dropped.
    if (m_aborted) {
      yield return new WaitForEndOfFrame();
    }

    if (item.get_texture() == null) {
      string url = string.Empty;

      string post_file = item.get_poster_file();
      if (post_file != null && post_file != string.Empty) {
        url = "file://" + post_file;
      } else {
        url = item.get_poster();
      }

      WWW www = new WWW(url);

      while (!www.isDone) {
        yield return new WaitForEndOfFrame();

        if (m_aborted) {
          break;
        }
      }

      if (!m_aborted) {
        // The 16×16 size is only a starting size; LoadImageIntoTexture resizes the texture to the
        // image. The request is disposed on both paths.
        Texture2D texture = new Texture2D(16, 16);
        www.LoadImageIntoTexture(texture);
        item.set_texture(texture);
      }
      www.Dispose();
    }
  }

  private IEnumerator update_download_progress(VrItem item){
    yield return new WaitForEndOfFrame();

    AndroidFun af = new AndroidFun();
    VrContent content = null;

    // Exceptions are swallowed, leaving content null, so nothing is updated.
    try{
      content = af.getVrContent(item.get_id());
    }catch(Exception e){
      e.ToString();
    }

    if (content != null) {
      if (content.downloadState == "DOWNLOADED") {
        item.set_progress(100, true);
      }
      else {
        if (content.filesize > 0) {
          // E.g. 250 of 1000 bytes gives 25; a zero file size skips the update.
          int percent = (int)((float)content.downloadedFilesize/content.filesize*100);
          item.set_progress(percent, true);
        }
      }
    }
  }

  /// <summary>
  /// Expects "id:state:offset" with at least three parts, or indexing throws. The item is looked up
  /// through Home, so it may belong to any list.
  /// </summary>
  private void getVrContentReturn(string str){
    string[] items = str.Split(':');
    string download_id = items[0];
    string d_state = items[1];
    string offset = items[2];

    Home home = Tools.GetHomeScript();
    if (home == null) {
      return;
    }

    VrItem item = home.FindVrItem(download_id);
    if (item != null) {
      if (d_state == "DOWNLOADING") {
        int num = Convert.ToInt32(offset);
        // Integer division, so an offset of 455 gives 45.
        int percent = num/10;
        item.set_progress(percent, true);
      } else if (d_state == "DOWNLOADED") {
        item.set_progress(100, true);
      } else {
        // Any other state resets progress to 0 and passes false.
        item.set_progress(0, false);
      }
    }
  }

  private void show_debug(string text){
    TextMesh text_mesh = GameObject.Find("PlaneText").GetComponent<TextMesh>();
    text_mesh.text = text;
  }

  /// <summary>
  /// Each axis moves at most 0.1 per frame, so z going from 2 to 3.5 takes 15 frames. A zero offset
  /// skips move_list, and because move_list returns while Home is loading, the animation pauses
  /// during loading.
  /// </summary>
  private void update_animation(){
    float max_offset_y = 0.1f;
    float max_offset_z = 0.1f;

    float begin_y = get_list_y();
    float begin_z = get_list_z();

    float offset_y = m_target_y - begin_y;
    if (offset_y > max_offset_y) {
      offset_y = max_offset_y;
    }
    else if (offset_y < -max_offset_y) {
      offset_y = -max_offset_y;
    }

    float offset_z = m_target_z - begin_z;
    if (offset_z > max_offset_z) {
      offset_z = max_offset_z;
    }
    else if (offset_z < -max_offset_z) {
      offset_z = -max_offset_z;
    }

    if (offset_y!=0 || offset_z!=0) {
      move_list(offset_y, offset_z);
    }
  }
}
