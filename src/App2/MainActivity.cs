/*
 * Launcher screen that checks typed credentials against six fixed account pairs. On a match it
 * opens ScanActivity, passing that account's id and display name as intent extras. The activity is
 * locked to portrait and declares that it handles screen size and orientation changes itself, so
 * rotation does not recreate it and the click handler set in OnCreate stays attached.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace App2
{
	[Activity (Label = "Hrnem Brnem", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges=Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, Theme="@style/MyTheme")]
	public class MainActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.Main);
			Button _buttonLogin = FindViewById<Button> (Resource.Id.buttonLogin);
			_buttonLogin.Click += (sender, e) => 
				{
					// The fields are read on every click, so the latest typed text is checked.
					EditText userText=FindViewById<EditText> (Resource.Id.userName);
					EditText passwordText=FindViewById<EditText> (Resource.Id.password);
					String userName = userText.Text;
					String password = passwordText.Text;
					String id = null;
					String realName = null;
					// Each account accepts either its name or its digit as the user name; for
					// example, "2" with the second password yields id "2". The first matching
					// branch wins, and id stays null if none match.
					if ((userName=="cluba" || userName == "1") && password == "<password-a>")
					{
						id="1";
						realName="Club A";
					}
					else if ((userName=="clubb" || userName == "2") && password == "<password-b>")
					{
						id="2";
						realName="Club B";
					}
					else if ((userName=="clubc" || userName == "3") && password == "<password-c>")
					{
						id="3";
						realName="Club C";
					}
					else if ((userName=="clubd" || userName == "4") && password == "<password-d>")
					{
						id="4";
						realName="Club D";
					}
					else if ((userName=="clube" || userName == "5") && password == "<password-e>")
					{
						id="5";
						realName="Club E";
					}
					else if ((userName=="clubf" || userName == "6") && password == "<password-f>")
					{
						id="6";
						realName="Club F";
					}
					// On no match the alert's Ok handler only closes the dialog, and the user
					// stays on this screen.
					if (id == null)
					{
						var alert = new AlertDialog.Builder(this);
						alert.SetTitle("Nesprávné přihlašovací údaje");
						alert.SetNegativeButton ("Ok", delegate(object senderAlert, DialogClickEventArgs args) {
							return;
						});
						alert.Show();
						return;
					}
					Intent intent = new Intent(Android.App.Application.Context, typeof(ScanActivity));
					// ScanActivity reads "id" as the user_id it sends with each code and
					// "realName" as its window title, so these key names must match there.
					intent.PutExtra("id", id);
					intent.PutExtra("realName", realName);
					StartActivity (intent);
				};
		}
	}
}
