// The start of App2: plays the Android launcher and touch screen on the stand-in of stubs/Android.
// Starts the MainLauncher activity, then reads commands from standard input until it ends:
// type ID TEXT, click ID, camera [CODE], network on|off, back. Prints the screen after each.
using System;
using System.Linq;
using System.Reflection;
using Android;
using Android.App;
using Android.Content;
using Android.Widget;

var ids = typeof(App2.Resource.Id).GetFields().Where(f => f.IsLiteral).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
Type launcher = typeof(App2.MainActivity).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
Application.Context.StartActivity(new Intent(Application.Context, launcher));
Print();
for (string line; (line = Console.ReadLine()) != null; )
{
    string[] words = line.Split(' ', 3);
    Activity screen = Device.Screens.Last();
    switch (words[0])
    {
        case "type": screen.FindViewById<TextView>(ids[words[1]]).Text = words.Length > 2 ? words[2] : ""; break;
        case "click": screen.FindViewById<Android.Views.View>(ids[words[1]]).PerformClick(); break;
        case "camera": Device.Camera = words.Length > 1 ? words[1] : null; break;
        case "network": Device.NetworkOn = words[1] == "on"; break;
        case "back": screen.OnBackPressed(); break;
    }
    Print();
}

void Print()
{
    if (Device.Screens.Count > 0)
    {
        Activity screen = Device.Screens.Last();
        Console.WriteLine("title: " + screen.Window.Title);
        foreach (TextView view in screen.Views.OfType<TextView>().Where(v => v.Id != 0))
            Console.WriteLine(ids.First(i => i.Value == view.Id).Key + ": " + view.Text + (view.Background.ColorFilter is { } color ? " [" + color.Name + "]" : ""));
    }
    Device.Shown.ForEach(Console.WriteLine);
    Device.Shown.Clear();
}
