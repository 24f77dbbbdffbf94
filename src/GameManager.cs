/*
 * Works out screen scale factors and downloads two ad feeds at startup, then hands ad textures and
 * link URLs to callers. Start launches two coroutines. Each one fetches a JSON feed, skips slots
 * whose adurl contains BundleId, downloads each image in turn, and sets BackscreenAdsReady or
 * MainAdsReady when it finishes. Main ads are sorted by slot id and grouped, so MainAds[n] holds
 * every banner of slot n+1. GetAdTexture indexes into these lists, so callers should check the
 * ready flags first. Pressing Escape opens the pre-close window once and freezes time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdmobAdLib;
using SimpleJSON;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public string JsonUrl;
    /// <summary>
    /// Index of the fallback back-screen entry in GetAdTexture, so that path needs at least four
    /// loaded back-screen ads.
    /// </summary>
    private const int BackscreenAdLimit = 3;
    public string IasStaticAds = "http://ads.example/ad/31.json";

    public float EditorWidth;
    public float EditorHeight;

    [HideInInspector]
    public float Scale;
    [HideInInspector]
    public float PosScale;

    public GameObject PreCloseWindow;

    [HideInInspector]
    public int UnlockedLevel;
    [HideInInspector]
    public int LevelIndex;

    [HideInInspector]
    public bool BackscreenAdsReady;
    [HideInInspector]
    public bool MainAdsReady;

    [HideInInspector]
    public bool Preclose;

    public List<IasBackscreenBannerDetails> BackscreenAds;
    public List<List<IasMainBannerDetails>> MainAds;
    private void Start()
    {
        // Example: editor 800x480 gives 1.667 and a 1920x1080 device gives 1.778, so Scale is
        // about 1.067 and PosScale is 1; a 4:3 device (1.333) gives Scale and PosScale of 0.8.
        float screenRatio = EditorWidth / EditorHeight;
        float deviceScreenRatio = (float)Screen.width / Screen.height;

        Scale = deviceScreenRatio / screenRatio;
        // PosScale stays 1 on screens wider than the editor aspect and follows Scale only on
        // narrower ones.
        PosScale = (screenRatio < deviceScreenRatio) ? 1 : Scale;

        // The lists are created before the coroutines start because both coroutines append to
        // them.
        BackscreenAds = new List<IasBackscreenBannerDetails>();
        MainAds = new List<List<IasMainBannerDetails>>();

         StartCoroutine(FetchBackscreenAds());
        StartCoroutine(FetchMainAds());
    }

    private void Update()
    {
        // Preclose stops repeated Escape presses from stacking windows; nothing in this class
        // clears it again.
        if (!Preclose && Input.GetKeyDown(KeyCode.Escape))
        {
            Instantiate(PreCloseWindow);
            // A timeScale of 0 freezes time-based updates while the window is open.
            Time.timeScale = 0;
            Preclose = true;
            GoogleAnalytics.Instance.LogEvent("Back Screen", "Opened");
            AdMob_Manager.Instance.hideBanner(true);
        }
    }

    private IEnumerator FetchBackscreenAds()
    {
        WWW jsonWWW = new WWW(IasStaticAds);
        yield return jsonWWW;

        // BackscreenAdsReady stays false on any request error or empty body.
        if (string.IsNullOrEmpty(jsonWWW.error) && !string.IsNullOrEmpty(jsonWWW.text))
        {
            JSONNode rootNode = JSON.Parse(jsonWWW.text);

            foreach (JSONNode node in rootNode["slots"].AsArray)
            {
                string sloturl = node["adurl"];
                string slotimg = node["imgurl"];
                string slotid = node["slotid"];
                // Slots whose ad URL contains this game's BundleId are never added.
                if (!sloturl.Contains(BundleId))
                {

                    WWW imgWWW = new WWW(slotimg);
                    // Images download one after another, each awaited before the next slot is
                    // read.
                    yield return imgWWW;

                    BackscreenAds.Add(new IasBackscreenBannerDetails(sloturl, imgWWW.texture, slotid));
                    imgWWW.Dispose();

                    // Waits one extra frame after each ad before going to the next slot.
                    yield return null;
                }
            }

            BackscreenAdsReady = true;
        }
        jsonWWW.Dispose();
    }

    private IEnumerator FetchMainAds()
    {
        WWW jsonWWW = new WWW(JsonUrl);
        yield return jsonWWW;

        // As with the back-screen feed, MainAdsReady stays false when the feed fails or is empty.
        if (!string.IsNullOrEmpty(jsonWWW.error) || string.IsNullOrEmpty(jsonWWW.text))
        {
            jsonWWW.Dispose();
            yield break;
        }

        JSONNode rootNode = JSON.Parse(jsonWWW.text);
        // Sorting happens before disposal because the parsed tree no longer needs the request.
        var sorted = SortJsonAscending(rootNode);
        jsonWWW.Dispose();

        List<IasMainBannerDetails> mainAdsContainer = new List<IasMainBannerDetails>();

        foreach (JSONNode node in sorted)
        {
            var sloturl = node["adurl"];
            var slotimg = node["imgurl"];
            var slotid = node["slotid"];
            if (!((string)sloturl).Contains(BundleId))
            {

                WWW imgWww = new WWW(slotimg);
                yield return imgWww;

                // The group number is the first character of slotid, e.g. "23" gives 2. int.Parse
                // throws if that character isn't a digit.
                mainAdsContainer.Add(new IasMainBannerDetails(sloturl, imgWww.texture, int.Parse(((string)slotid)[0].ToString())));

                imgWww.Dispose();

            }
        }

        // Appends to MainAds, which Start created empty.
        SplitList(mainAdsContainer, ref MainAds);

        MainAdsReady = true;
    }

    private JSONArray SortJsonAscending(JSONNode rootNode)
    {
        // The sort key is the single digit at index 1 of the slotid node's serialized text.
        // OrderBy is stable, so slots with equal keys keep their feed order.
        var sortedItems = rootNode["slots"].AsArray.Cast<JSONNode>()
            .Select(item =>
                new KeyValuePair<int, string>(int.Parse(item["slotid"].ToString()[1].ToString()), item.ToString()))
            .OrderBy(sortedItem => sortedItem.Key);

        JSONArray sortedJson = new JSONArray();

        foreach (var pair in sortedItems)
        {
            sortedJson.Add(JSON.Parse(pair.Value));
        }

        return sortedJson;
    }

    public void SplitList(List<IasMainBannerDetails> mainList, ref List<List<IasMainBannerDetails>> splittedList)
    {
        // Group numbers start at 1 and stop at the first missing one. For slot ids 1,1,2,4 the
        // result is [[1,1],[2]] and the slot 4 banner is left out.
        var currentIndex = 1;
        while (true)
        {

            var tempList =
                mainList.Where(banner => banner.SlotId == currentIndex).ToList();

            if (tempList.Count > 0)
            {
                splittedList.Add(tempList);
                currentIndex++;
            }
            else
                break;
        }
    }

    public Texture GetAdTexture(bool isBackScreen, int id, ref string url)
    {
        if (isBackScreen)
        {
            // For back-screen ads, id is 1-based, so id 1 reads BackscreenAds[0].
            url = BackscreenAds[id - 1].AdUrl;
            if (url.Contains(BundleId))
            {
                url = BackscreenAds[BackscreenAdLimit].AdUrl;
                return BackscreenAds[BackscreenAdLimit].AdTexture;
            }

            return BackscreenAds[id - 1].AdTexture;
        }

        // The integer Random.Range excludes its upper bound, so index covers every banner in group
        // id, which holds slot id+1. An empty or missing group throws.
        int index = UnityEngine.Random.Range(0, MainAds[id].Count);

        url = MainAds[id][index].AdUrl;

        return MainAds[id][index].AdTexture;
    }

    /// <summary>
    /// Recomputes only Scale from the given editor size and leaves PosScale unchanged.
    /// </summary>
    public void GetScale(float editorWidth, float editorHeight)
    {
        float screenRatio = editorWidth / editorHeight;
        float deviceScreenRatio = (float)Screen.width / Screen.height;

        Scale = deviceScreenRatio / screenRatio;
    }

    public string BundleId;
    public string GameUrl;
}
