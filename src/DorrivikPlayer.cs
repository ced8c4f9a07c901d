/*
 * Wraps a MediaPlayerCtrl found on the "VideoSource" object. OpenPlayer restores a stored volume,
 * loads the path and raises an opening flag. Update then polls every frame until the player has an
 * output texture, reapplies the volume and, at the end of that frame, tells the Home script that
 * opening succeeded. Volume is clamped to 0–100, kept in m_volume and written back to Android
 * storage on each change. On quit, Home tracking is switched off and an exit event is sent.
 */
using System;

using System.Collections;
using UnityEngine;

public class DorrivikPlayer : MonoBehaviour {
  private const string CONFIG_VOLUME = "Volume";

  private MediaPlayerCtrl m_EasyPlayer;

  /// <summary>
  /// Set by OpenPlayer and cleared by ClosePlayer or when the first output texture appears, so the
  /// success notice fires at most once per open.
  /// </summary>
  private bool m_openning = false;
  /// <summary>
  /// Volume in percent, 0–100; 70 stays in use until a stored value is read.
  /// </summary>
  private int m_volume = 70;

  private void Awake() {

  }

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
    if (m_openning) {
      Texture2D texture = m_EasyPlayer.m_OutputTexture;
      if (texture != null) {
        m_openning = false;

        // Applies the volume again now that the video has produced output.
        SetVolume(m_volume);

        // The coroutine waits for the end of the frame before calling Home.
        StartCoroutine( NotifySucceeded() );
      }
    }
  }

  public void OnApplicationPause( bool bPause )
  {
  }

  void OnApplicationQuit() {
    Home.tracking = false;

    Statistics.Send("3D_Exit","android");
  }

  public bool IsPlayed() {
    return false;
  }

  /// <summary>
  /// Must be called before any other player method, since it looks up and stores the player;
  /// until then GetDuration and GetCurrentPosition give 0 (a picture). A stored volume that fails
  /// to parse leaves the current value.
  /// </summary>
  public void OpenPlayer(string mediaPath, bool force_system_player = false) {
    m_EasyPlayer = GameObject.Find("VideoSource").GetComponent<MediaPlayerCtrl>();
    m_EasyPlayer.OnReady = EasyPlayer_VideoReady;
    m_EasyPlayer.OnEnd = EasyPlayer_VideoEnd;

    try {
      AndroidFun af = new AndroidFun();
      string value = af.getSPValue(CONFIG_VOLUME);
      if (value != null && value != string.Empty) {
        m_volume = Convert.ToInt32(value);
      }
    }catch(Exception){
    }
    SetVolume(m_volume);

    string path = mediaPath;
    if (mediaPath[0] == '/') {
      path = "file://" + mediaPath;
    }

    m_EasyPlayer.Load(path);
    m_openning = true;
  }

  public void ClosePlayer() {
    m_openning = false;

    if (m_EasyPlayer != null) {
      m_EasyPlayer.UnLoad();
    }
  }

  public Texture2D GetVideoTexture() {
    return m_EasyPlayer.GetVideoTexture();
  }

  public int GetVideoWidth() {
    return m_EasyPlayer.GetVideoWidth();
  }

  public int GetVideoHeight() {
    return m_EasyPlayer.GetVideoHeight();
  }

  public int GetDuration() {
    return m_EasyPlayer == null ? 0 : m_EasyPlayer.GetDuration();
  }

  public int GetCurrentPosition() {
    return m_EasyPlayer == null ? 0 : m_EasyPlayer.GetSeekPosition();
  }

  public void SetCurrentPosition(int value) {
    m_EasyPlayer.SeekTo(value);
  }

  public int GetVolume() {
    return m_volume;
  }

  public void SetVolume(int nValue) {
    if (nValue<0) {
        nValue = 0;
    }
    else if (nValue>100) {
        nValue = 100;
    }

    m_volume = nValue;
    // The player takes 0.0–1.0, so 70 becomes 0.7f. Failures while saving the value are ignored.
    m_EasyPlayer.SetVolume(Convert.ToSingle(m_volume)/100);

    try {
      AndroidFun af = new AndroidFun();
      af.setSPValue(CONFIG_VOLUME, m_volume.ToString());
    }catch(Exception){
    }
  }

  public void Play() {
    m_EasyPlayer.Play();
  }

  public void Pause() {
    m_EasyPlayer.Pause();
  }

  IEnumerator NotifySucceeded() {
    yield return new WaitForEndOfFrame();

    Home home = Tools.GetHomeScript();
    home.OnOpenSucceeded();
  }



  public void EasyPlayer_VideoReady(){
  }

  public void EasyPlayer_VideoEnd(){
  }
}
