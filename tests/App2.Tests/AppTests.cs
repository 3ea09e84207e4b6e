using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives App2 as the launcher and touch screen of stubs/AndroidHost do; each test has its own database folder.
public class AppTests : IDisposable
{
    /// <summary>
    /// Set only by StartApi and killed in Dispose; it stays null in tests that never call StartApi.
    /// </summary>
    System.Diagnostics.Process api;

    public AppTests()
    {
        // A new temporary HOME gives a new personal folder, so the app's entries.db3 starts with
        // no rows.
        Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
        // Device is static, so screens, shown messages, camera text and network state left by the
        // previous test are cleared here.
        Device.Reset();
        // Every test therefore starts on the MainActivity login screen.
        Launch();
    }

    public void Dispose() => api?.Kill();

    static void Launch() => Application.Context.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
    static Activity Screen => Device.Screens.Last();
    static string Text(int id) => Screen.FindViewById<TextView>(id).Text;
    static void Type(int id, string text) => Screen.FindViewById<TextView>(id).Text = text;
    static void Click(int id) => Screen.FindViewById<View>(id).PerformClick();
    /// <summary>
    /// Reads every row through EntriesDataAccess and keeps only (value, sent), in the order the
    /// query returns them.
    /// </summary>
    static (int, int)[] Stored() => new EntriesDataAccess().GetFilteredEntries("SELECT * FROM entry").Select(e => (e.value, e.sent)).ToArray();

    static void Login(string user, string password)
    {
        Type(Resource.Id.userName, user);
        Type(Resource.Id.password, password);
        Click(Resource.Id.buttonLogin);
    }

    static void Submit(string code)
    {
        Type(Resource.Id.editTextInput, code);
        Click(Resource.Id.buttonInput);
    }

    /// <summary>
    /// Port 0 lets the operating system pick a free loopback port. The listener is then stopped, so
    /// the port can go to the API or, in UnreachableServerKeepsTheCodeUnsent, stay with nothing
    /// listening on it.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // Starts stubs/EntriesApi and points the app's web requests at it, as http_proxy does for the host.
    void StartApi(params string[] options)
    {
        string url = "http://127.0.0.1:" + FreePort();
        // Runs EntriesApi.dll from the test output folder with dotnet; options such as
        // --announcement TEXT are appended after --urls.
        api = System.Diagnostics.Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "EntriesApi.dll"), "--urls", url }.Concat(options));
        // All WebRequest traffic, whatever its host, now goes to the local API, which is how
        // made-up hosts like scanner-api.example reach it.
        WebRequest.DefaultWebProxy = new WebProxy(url);
        // Polls until the server answers, sleeping 100 ms between tries. Any HTTP reply, even an
        // error status, ends the wait, while a WebException with no response (nothing listening
        // yet) leads to another try.
        for (var client = new WebClient(); ; System.Threading.Thread.Sleep(100))
            try { client.DownloadString("http://scanner-api.example/"); }
            catch (WebException e) when (e.Response != null) { return; }
            catch (WebException) { }
    }

    [Fact]
    public void WrongPasswordShowsAlertAndStaysOnLogin()
    {
        // cluba with another club's password gets the wrong-credentials dialog, with an empty
        // message, and the login screen stays on top.
        Login("cluba", "<password-b>");
        Assert.Equal(new[] { "dialog: Nesprávné přihlašovací údaje: " }, Device.Shown);
        Assert.IsType<MainActivity>(Screen);
    }

    [Theory]
    [InlineData("clubb", "<password-b>", "Club B", "2")]
    [InlineData("6", "<password-f>", "Club F", "6")]
    public void ClubLogsInByNameOrNumberAndBackKeepsTheScanScreen(string user, string password, string realName, string id)
    {
        Login(user, password);
        // Pressing back on the scan screen must not remove it, so ScanActivity is still on top
        // afterwards.
        Screen.OnBackPressed();
        Assert.IsType<ScanActivity>(Screen);
        Assert.Equal(realName, Screen.Window.Title);
        // A name login (clubb) and a number login (6) both pass the club's number as the id extra
        // and show its full name as the title.
        Assert.Equal(id, Screen.Intent.GetStringExtra("id"));
    }

    [Fact]
    public void KeypadAppendsRemovesAndColoursTheBox()
    {
        Login("cluba", "<password-a>");
        // Four digits colour the box green; once btnRemove leaves three, it turns red.
        foreach (int button in new[] { Resource.Id.btn1, Resource.Id.btn2, Resource.Id.btn3, Resource.Id.btn4 })
            Click(button);
        Assert.Equal("1234", Text(Resource.Id.editTextInput));
        Assert.Equal("Green", Screen.FindViewById<EditText>(Resource.Id.editTextInput).Background.ColorFilter?.Name);
        Click(Resource.Id.btnRemove);
        Assert.Equal("123", Text(Resource.Id.editTextInput));
        Assert.Equal("Red", Screen.FindViewById<EditText>(Resource.Id.editTextInput).Background.ColorFilter?.Name);
    }

    [Fact]
    public void OfflineSubmitRejectsUnlistedAndKeepsListedForLater()
    {
        Login("cluba", "<password-a>");
        // With the network off, the unlisted code 55 is rejected yet still leaves a (-1, -1) row,
        // while the listed code 1234 is kept with sent 0 for a later send.
        Device.NetworkOn = false;
        Submit("55");
        Assert.Equal("dialog: : Načtený kód není validní.", Device.Shown.Last());
        Submit("1234");
        Assert.StartsWith("dialog: Varování: Připojení k internetu není dostupné.", Device.Shown.Last());
        Assert.Equal("Status: Čeká se na odeslání na server", Text(Resource.Id.textViewState));
        Assert.Equal(new[] { (-1, -1), (1234, 0) }, Stored());
    }

    [Fact]
    public void EntriesDataAccessSavesFindsAndDeletes()
    {
        var entries = new EntriesDataAccess();
        var entry = new Entry { value = 2468, sent = 0 };
        entries.SaveEntry(entry);
        entry.sent = 1;
        entries.SaveEntry(entry);
        // After a second save of the same object, looking up 2468 gives sent 1; an absent value
        // such as 1357 gives null.
        Assert.Equal(1, entries.GetSpecificEntry(2468).sent);
        Assert.Null(entries.GetSpecificEntry(1357));
        entries.DeleteAllEntries();
        Assert.Empty(Stored());
    }

    [Fact]
    public void OnlineSubmitIsSentAndCountedPerClub()
    {
        StartApi();
        Login("cluba", "<password-a>");
        Submit("1234");
        // A sent code shows a success toast, clears the input, is stored with sent 1, and the
        // server counts one club.
        Assert.Equal(new[] { "toast: Kód úspěšně odeslán" }, Device.Shown);
        Assert.Equal("Kód: 1234", Text(Resource.Id.textViewCode));
        Assert.Equal("Status: Úspěšně odesláno", Text(Resource.Id.textViewState));
        Assert.Equal("Počet klubů: 1", Text(Resource.Id.textViewClubs));
        Assert.Equal("", Text(Resource.Id.editTextInput));
        Assert.Equal(new[] { (1234, 1) }, Stored());
        // A fresh launch lets clubb log in. The same code from a second club raises the count to
        // 2, because the API counts distinct user_id values per code.
        Launch();
        Login("clubb", "<password-b>");
        Submit("1234");
        Assert.Equal("Počet klubů: 2", Text(Resource.Id.textViewClubs));
    }

    [Fact]
    public void CodesStoredOfflineAreSentAtTheNextOnlineSubmission()
    {
        StartApi();
        Login("cluba", "<password-a>");
        Device.NetworkOn = false;
        Submit("1357");
        Device.NetworkOn = true;
        // Back online, submitting 2468 also sends the pending 1357, and the GET below checks that
        // the server really received it.
        Submit("2468");
        Assert.Equal(new[] { (1357, 1), (2468, 1) }, Stored());
        Assert.Contains("\"count\":1", new WebClient().DownloadString("http://scanner-api.example/hrnem-brnem-api/index.php/entries/1357"));
        Device.NetworkOn = false;
        Submit("4321");
        Device.NetworkOn = true;
        // 4321 stays pending across a new launch and login and is sent together with 9876, so
        // pending codes are read from the database, not kept in the activity.
        Launch();
        Login("cluba", "<password-a>");
        Submit("9876");
        Assert.Equal(new[] { (1357, 1), (2468, 1), (4321, 1), (9876, 1) }, Stored());
    }

    [Fact]
    public void UnreachableServerKeepsTheCodeUnsent()
    {
        // The proxy points at a free port with nothing listening, so every request fails: the code
        // stays with sent 0 and the club count shows N/A.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + FreePort());
        Login("cluba", "<password-a>");
        Submit("1234");
        Assert.StartsWith("dialog: Varování: Připojení k serveru se nezdařilo.", Device.Shown.Single());
        Assert.Equal("Počet klubů: N/A", Text(Resource.Id.textViewClubs));
        Assert.Equal(new[] { (1234, 0) }, Stored());
    }

    [Fact]
    public void ServerAnnouncementIsShown()
    {
        // The text given to the API with --announcement comes back in the GET reply and is shown
        // as the last dialog.
        StartApi("--announcement", "Zavíráme ve 22:00");
        Login("cluba", "<password-a>");
        Submit("1234");
        Assert.Equal("dialog: Upozornění: Zavíráme ve 22:00", Device.Shown.Last());
    }

    [Fact]
    public void ScanCancelledChangesNothingOtherwiseChecksAndSends()
    {
        StartApi();
        Login("cluba", "<password-a>");
        // Device.Camera is null, so the scan counts as cancelled and nothing is shown or stored.
        Click(Resource.Id.buttonScan);
        Assert.Empty(Device.Shown);
        Assert.Empty(Stored());
        // A scanned code goes through the same check as typed input: the unlisted 55 is rejected
        // with a (-1, -1) row, and the listed 9876 is sent.
        Device.Camera = "55";
        Click(Resource.Id.buttonScan);
        Assert.Equal("dialog: : Načtený kód není validní.", Device.Shown.Single());
        Device.Camera = "9876";
        Click(Resource.Id.buttonScan);
        Assert.Equal("Počet klubů: 1", Text(Resource.Id.textViewClubs));
        Assert.Equal(new[] { (-1, -1), (9876, 1) }, Stored());
    }
}
