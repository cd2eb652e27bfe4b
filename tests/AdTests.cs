/*
 * Runs the example as a separate dotnet process with its own local HTTP promo server, feeds it
 * commands on standard input and checks the printed lines. Play sets up the server and the
 * ready-video count, and States keeps only the state lines, one per command. The tests cover the
 * ad display, clicks on it, interstitial timing, free gold and the boosts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class AdTests
{
    /// <summary>
    /// A published ad; the theory below breaks it by replacing one field.
    /// </summary>
    const string Ad = "{\"yayinDurum\":\"true\",\"banner\":\"banner.png\",\"url\":\"http://next.example\",\"icon\":\"icon.png\",\"yazi\":\"Next\"}";

    // Runs the example in a fresh process against a promo server on 127.0.0.1 that answers the JSON
    // and the pictures of stubs/promo, or fails when the JSON is empty.
    static string[] Play(string json, string commands, string videos = null)
    {
        // Port 0 lets the system pick a free port; the listener is stopped at once so HttpListener
        // can bind that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string server = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var http = new HttpListener();
        http.Prefixes.Add(server + "/");
        http.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = http.GetContext();
                string path = context.Request.Url.AbsolutePath;
                // An empty JSON makes every answer a 500, so the example's downloads fail.
                context.Response.StatusCode = json == "" ? 500 : 200;
                // The root path answers the JSON; any other path is read from stubs/promo relative
                // to the test output folder, so banner.png and icon.png must exist there.
                context.Response.OutputStream.Write(path == "/" ? System.Text.Encoding.UTF8.GetBytes(json) : File.ReadAllBytes(AppContext.BaseDirectory + "../../../../stubs/promo" + path));
                context.Response.Close();
            }
        });
        var start = new ProcessStartInfo("dotnet", "Example.dll " + server) { RedirectStandardInput = true, RedirectStandardOutput = true };
        // A null count does not parse in the IronSource stub, which then has no limit.
        start.Environment["IRONSOURCE_VIDEOS"] = videos;
        using Process game = Process.Start(start);
        game.StandardInput.Write(commands);
        // Closing input ends the example's command loop, so ReadToEnd returns.
        game.StandardInput.Close();
        string[] output = game.StandardOutput.ReadToEnd().Split('\n');
        http.Stop();
        return output;
    }

    static string[] States(string json, string commands, string videos = null) => Play(json, commands, videos).Where(line => line.StartsWith("active:")).ToArray();

    [Fact]
    public void BannerFitsTheAdAreaAndTheIconShows()
    {
        // The 600x400 ad area shows the banner at 600x200, and the icon text reads "Play Next".
        Assert.StartsWith("active: AdPanel AdImage(600x200) IconHolder MiniIcon IconText=\"Play Next\" ", States(Ad, "wait 1")[0]);
    }

    [Fact]
    public void BannerAndIconClicksOpenTheUrl()
    {
        string[] output = Play(Ad, "wait 1\nclick AdImage\nclick MiniIcon");
        Assert.Equal(2, output.Count(line => line == "OpenURL http://next.example"));
        // After the clicks, the last state starts with IconHolder, so AdPanel is no longer active.
        Assert.StartsWith("active: IconHolder", output.Last(line => line.StartsWith("active:")));
    }

    [Fact]
    public void CloseAdHidesAndShowAdShowsAgain()
    {
        string[] states = States(Ad, "wait 1\nAdvertisementManager.CloseAd\nAdvertisementManager.ShowAd");
        Assert.StartsWith("active: IconHolder", states[1]);
        Assert.StartsWith("active: AdPanel AdImage(600x200)", states[2]);
    }

    [Theory]
    [InlineData("true", "false")]
    [InlineData("banner.png", "")]
    [InlineData("http://next.example", "")]
    [InlineData(Ad, "")]
    public void NothingShowsWithoutAPublishedAd(string field, string value)
    {
        // Each case spoils the ad: publication set to false, an empty banner, an empty URL, or an
        // empty JSON that makes the server fail; only VideoButton and BoostTimer stay active.
        Assert.StartsWith("active: VideoButton BoostTimer;", States(Ad.Replace(field, value), "wait 1")[0]);
    }

    [Fact]
    public void InterstitialsWaitSixtySecondsThenSeventyFive()
    {
        string[] output = Play("", "adController.ShowAd\nwait 60\nadController.ShowAd\nadController.ShowAd\nwait 75\nadController.ShowAd");
        // Only the calls made after 60 seconds, then after 75 more, show an interstitial; the
        // others print a line containing " --- " instead.
        Assert.Equal(new[] { "False --- False", "IronSource interstitial", "False --- False", "IronSource interstitial" },
            output.Where(line => line.Contains("interstitial") || line.Contains(" --- ")));
    }

    [Fact]
    public void FreeGoldAsksOnceThenGivesFifteenAVideo()
    {
        // With two videos ready, the first click asks, the answer yes gives 15 gold, the second
        // click gives 15 more, and VideoButton is no longer active.
        string[] states = States("", "adController.FreeVideoButtonClick\nadController.AnsweredYes\nadController.FreeVideoButtonClick", "2");
        Assert.StartsWith("active: WatchVideoPanel VideoButton BoostTimer; gold 0;", states[0]);
        Assert.StartsWith("active: WantMoreVideoPanel VideoButton BoostTimer; gold 15;", states[1]);
        Assert.StartsWith("active: GetFreeGoldPanel WantMoreVideoPanel BoostTimer; gold 30;", states[2]);
    }

    [Fact]
    public void CheckAnyWatchedVideoForGoldAsksOnTheSecondAndThirdCalls()
    {
        string check = "adController.CheckAnyWatchedVideoForGold\n", yes = "adController.AnsweredYes\n";
        string[] states = States("", check + check + yes + check + yes + check);
        // The panel asks after the second and fourth commands, which are the second and third
        // checks; each yes closes it.
        Assert.Equal(new[] { false, true, false, true, false, false }, states.Select(state => state.Contains("WatchVideoPanel")));
    }

    [Theory]
    [InlineData("Mass", "BoostTimer; gold 0; boosts: mass; started False")]
    [InlineData("Experience", "BoostTimer; gold 0; boosts: experience; started False")]
    [InlineData("MassOnStart", "VideoButton; gold 0; boosts: mass; started True")]
    [InlineData("ExperienceOnStart", "VideoButton; gold 0; boosts: experience; started True")]
    public void BoostIsOnAfterTheVideo(string form, string state)
    {
        // Each form turns on its boost; the OnStart forms also start the game and hide BoostTimer,
        // so VideoButton ends the list.
        Assert.EndsWith(state, States("", "adController.ShowIncentivizedAdForDouble" + form)[0]);
    }
}
