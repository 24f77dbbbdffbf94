/*
 * Writes two ad feeds into a temporary folder, points the game there and starts it again, then
 * checks how GameManager drops the own game's slots, orders and groups the rest and hands out
 * textures and store URLs. The second test uses a folder that does not exist.
 */
using System.IO;
using System.Linq;
using Xunit;

public class FeedTests : Host
{
    [Fact]
    public void FeedsAreFetchedWithoutTheOwnGameSortedAndGrouped()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllBytes(dir + "/ad.png", new byte[] { 1, 2, 3 });
        // Each "id name" string becomes a slot with that slotid, a store URL ending in the name,
        // and the same three-byte image file.
        string Feed(params string[] slots) => "{\"slots\": [" + string.Join(",", slots.Select(s => s.Split(' ')).Select(s =>
            $"{{\"slotid\": \"{s[0]}\", \"adurl\": \"store?id={s[1]}\", \"imgurl\": \"file://{dir}/ad.png\"}}")) + "]}";
        File.WriteAllText(dir + "/backscreen.json", Feed("1 b", "2 com.example.policechase", "3 c"));
        File.WriteAllText(dir + "/main.json", Feed("2 d", "1 e", "4 f", "1 g", "2 com.example.policechase"));
        Scenes.FeedFolder = dir;
        Start();
        Run("frames 10");

        var manager = GameManager.Instance;
        Assert.True(manager.BackscreenAdsReady && manager.MainAdsReady);
        Assert.Equal(new[] { "store?id=b", "store?id=c" }, manager.BackscreenAds.Select(a => a.AdUrl));
        // Only slots 1 and 2 form groups: slot 1 keeps e before g as in the feed, slot 2 keeps d
        // with the own game removed, and f from slot 4 is absent.
        Assert.Equal(new[] { new[] { "store?id=e", "store?id=g" }, new[] { "store?id=d" } }, manager.MainAds.Select(g => g.Select(a => a.AdUrl)));
        string url = null;
        // For the backscreen, index 1 gives a texture and b's store URL.
        Assert.NotNull(manager.GetAdTexture(true, 1, ref url));
        Assert.Equal("store?id=b", url);
        manager.GetAdTexture(false, 0, ref url);
        // Either ad of slot 1's group may be given.
        Assert.Contains(url, new[] { "store?id=e", "store?id=g" });
    }

    [Fact]
    public void AnUnreadableFeedLeavesItsFlagFalseAndTheGameGoesOn()
    {
        Scenes.FeedFolder = "/nonexistent";
        Start();
        Run("frames 10", "click Levels");
        Assert.False(GameManager.Instance.BackscreenAdsReady);
        // The menu still opens Levels after the failed fetch.
        Assert.True(Object("Levels").activeSelf);
    }
}
