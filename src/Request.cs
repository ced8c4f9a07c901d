/*
 * Fetches content lists, banners and item details as Unity coroutines and turns each JSON reply
 * into a typed result object. Every Get method builds a query URL on one of two base addresses
 * from its arguments, starts a WWW, yields once per frame until it is done, then hands the WWW to
 * Parse and passes what comes back to its delegate. The classes below Request are plain LitJson
 * targets. JsonMapper fills their public properties by name, so each property must keep the exact
 * spelling of its JSON key. The Result classes that have rtn judge success by rtn being 0, and no
 * state is shared between calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
 
/// <summary>
/// Wraps the content-server calls as coroutines. Each one must be run with StartCoroutine. It polls
/// a WWW once per frame, maps the body with LitJson and passes the result to the callback (null
/// when the download fails or the body is not JSON).
/// </summary>
public class Request
{
    /// <summary>
    /// VR content, sub-content and banners use this base; the game and global video calls use
    /// BASE_NEW.
    /// </summary>
    public const string BASE_OLD = "http://media-old.example/";
    public const string BASE_NEW = "http://content-new.example/";
     
    public delegate void OnVrContentReady(VRContentResult<VRContent> result);
    /// <summary>
    /// Page and pagesize are appended as given. The type filter is added only when type is not the
    /// empty string, so passing string.Empty lists every type. onReady is invoked unconditionally
    /// once the download ends, so it must not be null.
    /// </summary>
    public IEnumerator GetVRContent(string type, int page, int pagesize, OnVrContentReady onReady)
    {
        string url = BASE_OLD + "android/list?page=" + page + "&pagesize=" + pagesize;
        if (type != string.Empty)
            url += "&type=" + type;
        WWW w = new WWW(url);
        // There is no timeout: the coroutine keeps yielding every frame until the WWW reports
        // done, whether it succeeded or failed.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        VRContentResult<VRContent> result = Parse<VRContentResult<VRContent>>(w);
        onReady(result);
    }
 
    public delegate void OnSubContentReady(SubContentResult<SubContent> result);
    /// <summary>
    /// Here vrid is always part of the query, so each request is for the sub-entries of one content
    /// item.
    /// </summary>
    public IEnumerator GetSubContent(string vrid, int page, int pagesize, OnSubContentReady onReady)
    {
        string url = BASE_OLD + "android/sublist?vrid=" + vrid + "&page=" + page + "&pagesize=" + pagesize;
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        SubContentResult<SubContent> result = Parse<SubContentResult<SubContent>>(w);
        onReady(result);
    }
 
    public delegate void OnBannerReady(BannerResult<Banner> result);
    public IEnumerator GetBanner(string type, int page, int pagesize, OnBannerReady onReady)
    {
        // The banner URL takes only the optional type, joined with '?' because it is the first
        // query parameter.
        string url = BASE_OLD + "android/banner";
        if (type != string.Empty)
            url += "?type=" + type;
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        BannerResult<Banner> result = Parse<BannerResult<Banner>>(w);
        onReady(result);
    }
 
    public delegate void OnGameContentReady(GameContentResult result);
    /// <summary>
    /// The Oculus branch requests a fixed path with no paging query. The other branch requests the
    /// common game list with list_tag fixed at int.MaxValue (2147483647), plus page and pagesize.
    /// </summary>
    public IEnumerator GetGameContent(bool is_oculus, int page, int pagesize, OnGameContentReady onReady)
    {
        string url = string.Empty;
        if (is_oculus)
        {
            url = BASE_NEW + "3d_oc_list";
        }
        else
        {
            url = BASE_NEW + "list?class=common_game&list_type=common_game&list_tag=" + int.MaxValue + "&page=" + page + "&pagesize=" + pagesize;
        }
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        GameContentResult result = Parse<GameContentResult>(w);
        onReady(result);
    }
 
    public delegate void OnGameItemReady(GameItemResult result);
    public IEnumerator GetGameItem(string vrid, OnGameItemReady onReady)
    {
        // This is the same info URL as GetGlobalVideoItem; only the result type differs, so the
        // reply is mapped onto GameItem fields such as packagename and version_code.
        string url = BASE_NEW + "info?vrid=" + vrid + "&forsort=1";
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        GameItemResult result = Parse<GameItemResult>(w);
        onReady(result);
    }
 
    public delegate void OnGlobalVideoReady(GlobalVideoResult result);
    public IEnumerator GetGlobalVideo(bool is_normal, int page, int pagesize, OnGlobalVideoReady onReady)
    {
        // list_tag is 0 when is_normal is true and int.MaxValue otherwise. For example, is_normal
        // false, page 2 and pagesize 20 send list_tag=2147483647&page=2&pagesize=20.
        int list_tag = int.MaxValue;
        if (is_normal)
            list_tag = 0;
        string url = BASE_NEW + "list?class=hot&list_type=internet_video&list_tag=" + list_tag + "&page=" + page + "&pagesize=" + pagesize;
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        GlobalVideoResult result = Parse<GlobalVideoResult>(w);
        onReady(result);
    }
 
    public delegate void OnGlobalVideoItemReady(GlobalVideoItemResult result);
    public IEnumerator GetGlobalVideoItem(string vrid, OnGlobalVideoItemReady onReady)
    {
        // The reply is mapped onto GlobalVideoItem, whose level and playurl come from the data
        // object.
        string url = BASE_NEW + "info?vrid=" + vrid + "&forsort=1";
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        GlobalVideoItemResult result = Parse<GlobalVideoItemResult>(w);
        onReady(result);
    }

    /// <summary>
    /// A failed download or a body that is not JSON gives null, which every callback takes as a
    /// failed request. The WWW is disposed once read.
    /// </summary>
    static T Parse<T>(WWW w) where T : class
    {
        T result = null;
        try
        {
            // The text is mapped only when w.error is null or empty; otherwise result stays null.
            // A JsonException from malformed text is swallowed and also leaves result null.
            if (string.IsNullOrEmpty(w.error))
                result = JsonMapper.ToObject<T>(w.text);
        }
        catch (JsonException)
        {
        }
        w.Dispose();
        return result;
    }
}
 
/// <summary>
/// Top-level reply of the VR content list: the rtn status, total_count for paging, and the items of
/// the page in data, typed by T.
/// </summary>
public class VRContentResult<T>
{
    public int rtn { get; set; }
    public int total_count { get; set; }
    public List<T> data { get; set; }
 
    /// <summary>
    /// The public parameterless constructor lets JsonMapper create the object before it fills the
    /// properties.
    /// </summary>
    public VRContentResult()
    {
 
    }
 
    /// <summary>
    /// Only rtn 0 counts as success; any other code, including a negative one, does not. A null
    /// result from Parse must be checked before this is called.
    /// </summary>
    public bool isSuccess()
    {
        return (rtn == 0);
    }
}
 
public class VRContent
{
    public string vrid { get; set; }
    public string title { get; set; }
    public string type { get; set; }
    public string subtype { get; set; }
    public string area { get; set; }
    public string label { get; set; }
    public string poster { get; set; }
    public string author { get; set; }
    public int publish_t { get; set; }
    public int pay { get; set; }
 
    public VRContent()
    {
 
    }
}
 
/// <summary>
/// This reply has no rtn field, so a non-null result from Parse is the only success signal, and the
/// items are in sublist rather than data.
/// </summary>
public class SubContentResult<T>
{
    public string type { get; set; }
    public string introduction { get; set; }
    public List<T> sublist { get; set; }
 
    public SubContentResult()
    {
 
    }
}
 
public class SubContent
{
    public string vrid { get; set; }
    public string subid { get; set; }
    public string subtitle { get; set; }
    public int level { get; set; }
    /// <summary>
    /// Each sub-entry can carry several play URLs, one per PlayMapItem.
    /// </summary>
    public List<PlayMapItem> play_map { get; set; }
 
    public SubContent()
    {
 
    }
}
 
public class PlayMapItem
{
    public string playurl { get; set; }
 
    public PlayMapItem()
    {
 
    }
}
 
public class BannerResult<T>
{
    public int rtn { get; set; }
    public List<T> data { get; set; }
 
    public BannerResult()
    {
 
    }
 
    public bool isSuccess()
    {
        return (rtn == 0);
    }
}
 
public class Banner
{
    public string vrid { get; set; }
    public string title { get; set; }
    public string banner_url { get; set; }
    public int pay { get; set; }
 
    public Banner()
    {
 
    }
}
 
/// <summary>
/// Unlike the list results above, data here is one object that holds the paging fields and the
/// items in detail, so callers read result.data.detail.
/// </summary>
public class GameContentResult
{
    public int rtn { get; set; }
    public string msg { get; set; }
    public GameContentData data { get; set; }
 
    public GameContentResult()
    {
 
    }
 
    public bool isSuccess()
    {
        return (rtn == 0);
    }
}
 
public class GameContentData
{
    public int total_count { get; set; }
    public int current_page { get; set; }
    public int current_size { get; set; }
    public List<GameContent> detail { get; set; }
 
    public GameContentData()
    {
 
    }
}
 
public class GameContent
{
    public string vrid { get; set; }
    public string title { get; set; }
    public string poster { get; set; }
    public int pay { get; set; }
 
    public GameContent()
    {
 
    }
}
 
/// <summary>
/// data holds a single GameItem rather than a list, because the info call returns one entry.
/// </summary>
public class GameItemResult
{
    public int rtn { get; set; }
    public string msg { get; set; }
    public GameItem data { get; set; }
 
    public GameItemResult()
    {
 
    }
 
    public bool isSuccess()
    {
        return (rtn == 0);
    }
}
 
public class GameItem
{
    public string vrid { get; set; }
    public string title { get; set; }
    public string introduction { get; set; }
    public string playurl { get; set; }
    public string packagename { get; set; }
    public int version_code { get; set; }
 
    public GameItem()
    {
 
    }
}
 
public class GlobalVideoResult
{
    public int rtn { get; set; }
    public string msg { get; set; }
    public GlobalVideoData data { get; set; }
 
    public GlobalVideoResult()
    {
 
    }
 
    public bool isSuccess()
    {
        return (rtn == 0);
    }
}
 
/// <summary>
/// Same nesting as GameContentData: paging counts plus the items in detail.
/// </summary>
public class GlobalVideoData
{
    public int total_count { get; set; }
    public int current_page { get; set; }
    public int current_size { get; set; }
    public List<GlobalVideo> detail { get; set; }
 
    public GlobalVideoData()
    {
 
    }
}
 
public class GlobalVideo
{
    public string vrid { get; set; }
    public string title { get; set; }
    public string poster { get; set; }
    public int pay { get; set; }
 
    public GlobalVideo()
    {
 
    }
}
 
/// <summary>
/// Parsed from the same info reply as GameItemResult, with data mapped to one GlobalVideoItem.
/// </summary>
public class GlobalVideoItemResult
{
    public int rtn { get; set; }
    public string msg { get; set; }
    public GlobalVideoItem data { get; set; }
 
    public GlobalVideoItemResult()
    {
 
    }
 
    public bool isSuccess()
    {
        return (rtn == 0);
    }
}
 
public class GlobalVideoItem
{
    public string vrid { get; set; }
    public string title { get; set; }
    public string introduction { get; set; }
    public string playurl { get; set; }
    public int level { get; set; }
 
    public GlobalVideoItem()
    {
 
    }
}
