// Stand-in for Mono.Android, the Android host that App2 runs on: only the members App2 calls,
// plus Device, the phone's state that the launcher, screen, camera and network switch play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android
{
    public static class Device
    {
        public static bool NetworkOn = true;
        public static string Camera;
        public static List<Activity> Screens = new List<Activity>();
        public static List<string> Shown = new List<string>();

        public static void Reset()
        {
            NetworkOn = true;
            Camera = null;
            Screens.Clear();
            Shown.Clear();
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public Content.PM.ScreenOrientation ScreenOrientation;
        public Content.PM.ConfigChanges ConfigurationChanges;
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public List<View> Views = new List<View>();
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public Application Application => (Application)Android.App.Application.Context;

        /// <summary>
        /// Runs OnCreate and OnAttachedToWindow at once, inside StartActivity, with a null bundle;
        /// Android starts activities asynchronously, after StartActivity has returned.
        /// </summary>
        internal void Start(Intent intent)
        {
            Intent = intent;
            Window.SetTitle(GetType().GetCustomAttribute<ActivityAttribute>().Label);
            Device.Screens.Add(this);
            OnCreate(null);
            OnAttachedToWindow();
        }

        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnBackPressed() => Device.Screens.Remove(this);

        // Inflates Resources/layout/NAME.axml, NAME being the app's Resource.Layout field with this id.
        public void SetContentView(int layoutResID)
        {
            Type resource = GetType().Assembly.GetType(GetType().Namespace + ".Resource");
            string name = resource.GetNestedType("Layout").GetFields().First(f => (int)f.GetValue(null) == layoutResID).Name;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Every element, containers included, becomes one entry in the flat Views list, and
            // only the id and text attributes are read; Android builds a view tree instead.
            foreach (XElement element in XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".axml")).Descendants())
            {
                var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName));
                string id = (string)element.Attribute(android + "id");
                if (id != null)
                    view.Id = (int)resource.GetNestedType("Id").GetField(id.Substring(id.IndexOf('/') + 1)).GetValue(null);
                if (view is Widget.TextView textView)
                    textView.Text = (string)element.Attribute(android + "text") ?? "";
                Views.Add(view);
            }
        }

        public T FindViewById<T>(int id) where T : View => (T)Views.FirstOrDefault(v => v.Id == id);
    }

    public class AlertDialog
    {
        public class Builder
        {
            string title, message;
            public Builder(Context context) { }
            public void SetTitle(string title) => this.title = title;
            public void SetMessage(string message) => this.message = message;
            /// <summary>
            /// The handler is dropped and no button exists. These setters return void here, unlike
            /// Android's builder, whose setters return the builder itself.
            /// </summary>
            public void SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { }
            public void Show() => Device.Shown.Add("dialog: " + title + ": " + message);
        }
    }

    public class ProgressDialog { }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";
        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        // the connectivity service is the only one that App2 asks for
        public object GetSystemService(string name) => new Net.ConnectivityManager();

        public void StartActivity(Intent intent) => ((Activity)Activator.CreateInstance(intent.Type)).Start(intent);
    }

    public class Intent
    {
        internal Type Type;
        Dictionary<string, string> extras = new Dictionary<string, string>();
        public Intent(Context packageContext, Type type) => Type = type;
        public void PutExtra(string name, string value) => extras[name] = value;
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
    }

    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // nothing to update: no library layout is shown
        public static void UpdateIdValues() { }
    }
}

namespace Android.Net
{
    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo => Device.NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        /// <summary>
        /// Always true here, so only a null ActiveNetworkInfo marks the device as offline.
        /// </summary>
        public bool IsConnected => true;
    }
}

namespace Android.Telephony
{
    public class TelephonyManager { }
}

namespace Android.Graphics
{
    public struct Color
    {
        public string Name;
        public static Color Green => new Color { Name = "Green" };
        public static Color Red => new Color { Name = "Red" };
    }

    public class PorterDuff
    {
        public enum Mode { SrcAtop }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public Color? ColorFilter;
        /// <summary>
        /// The mode is ignored; only the colour is recorded.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;
    }
}

namespace Android.Views
{
    public class View
    {
        public int Id { get; set; }
        public Graphics.Drawables.Drawable Background { get; set; } = new Graphics.Drawables.Drawable();
        public event EventHandler Click;
        /// <summary>
        /// Returns true even when no Click handler is attached, unlike Android, where PerformClick
        /// returns false if no listener was called.
        /// </summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    public class Window
    {
        public string Title;
        public void SetTitle(string title) => Title = title;
    }
}

namespace Android.Widget
{
    public class TextView : View { public string Text { get; set; } }
    public class EditText : TextView { }
    public class Button : TextView { }
    public class ImageButton : View { }
    public class ProgressBar : View { }
    public class RelativeLayout : View { }
    public class LinearLayout : View { }

    public enum ToastLength { Short }

    public class Toast
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Device.Shown.Add("toast: " + text);
    }
}
