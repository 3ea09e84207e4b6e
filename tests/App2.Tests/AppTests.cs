using System;
using System.IO;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives App2 as the launcher and touch screen of stubs/AndroidHost do; each test has its own database folder.
public class AppTests
{
    public AppTests()
    {
        Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
        Device.Reset();
        Launch();
    }

    static void Launch() => Application.Context.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
    static Activity Screen => Device.Screens.Last();
    static string Text(int id) => Screen.FindViewById<TextView>(id).Text;
    static void Type(int id, string text) => Screen.FindViewById<TextView>(id).Text = text;
    static void Click(int id) => Screen.FindViewById<View>(id).PerformClick();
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

    [Fact]
    public void WrongPasswordShowsAlertAndStaysOnLogin()
    {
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
        Screen.OnBackPressed();
        Assert.IsType<ScanActivity>(Screen);
        Assert.Equal(realName, Screen.Window.Title);
        Assert.Equal(id, Screen.Intent.GetStringExtra("id"));
    }

    [Fact]
    public void KeypadAppendsRemovesAndColoursTheBox()
    {
        Login("cluba", "<password-a>");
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
        Assert.Equal(1, entries.GetSpecificEntry(2468).sent);
        Assert.Null(entries.GetSpecificEntry(1357));
        entries.DeleteAllEntries();
        Assert.Empty(Stored());
    }
}
