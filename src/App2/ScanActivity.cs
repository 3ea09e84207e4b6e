/*
 * Screen where a logged-in account enters codes, by keypad or camera scan, and reports them to a
 * web API. Both entry paths check the code with BarcodeChecker. When offline they save it as
 * pending; when online they first flush older pending rows through TrySendCodes and then post the
 * new code. SaveEntry records every attempt in the local Entry table with sent -1 for invalid, 0
 * for pending and 1 for sent, and for valid codes it refreshes the status labels. The unsent flag
 * tells TrySendCodes whether it needs to query the table for pending rows.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using ZXing.Common;
using ZXing.Mobile;
using Android.Graphics;
using Android.Net;
using Newtonsoft.Json;
using System.Net;
using Android.Telephony;

namespace App2
{
    [Activity(Label = "Název klubu",  ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, Theme="@style/MyTheme")]
    public class ScanActivity : Activity
    {
        BarcodeChecker checker;
        EntriesDataAccess database;
        /// <summary>
        /// Starts true, so the first online send after launch also flushes pending rows left from
        /// earlier runs. SaveEntry sets it on each pending save, and TrySendCodes clears it only
        /// after every pending row is sent.
        /// </summary>
        bool unsent = true;
        EditText textBox;
        ProgressBar progresBar;
        RelativeLayout layout;
        ProgressDialog progresDialog;
        /// <summary>
        /// Shape of the server's JSON reply for a code. Json.NET matches properties to keys
        /// ignoring case by default, so count and annoucement must keep the reply's key spellings.
        /// </summary>
        public class CodeInfo
        {
            public int count { get; set; }
            public String annoucement { get; set; }
        }
        /// <summary>
        /// Left empty so Back does nothing, keeping the user on this screen instead of returning to
        /// login.
        /// </summary>
        public override void OnBackPressed()
        {
        }
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // realName is the display name MainActivity put in the intent.
            String realName = Intent.GetStringExtra("realName");
            this.Window.SetTitle(realName);
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Scan);
            database=new EntriesDataAccess();
            checker = new BarcodeChecker(Assets);
            // The scanner library is initialized here, before any click can reach scanBarcode.
            MobileBarcodeScanner.Initialize(Application);
            ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Android.Content.Context.ConnectivityService);
            ImageButton btnScan = FindViewById<ImageButton>(Resource.Id.buttonScan);
            Button btnInput = FindViewById<Button>(Resource.Id.buttonInput);
            textBox= FindViewById<EditText> (Resource.Id.editTextInput);
            progresBar= FindViewById<ProgressBar> (Resource.Id.progressBar);
            layout= FindViewById<RelativeLayout> (Resource.Id.relativeLayout1);
            // One dialog builder serves every keypad submit; its Ok button only closes the dialog.
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetNegativeButton("Ok", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });
            // Every digit button shares numberPressed, which appends the button's own text, so the
            // label is the digit typed.
            Button buttonZero = FindViewById<Button>(Resource.Id.btn0);
            buttonZero.Click += numberPressed;
            Button buttonOne = FindViewById<Button>(Resource.Id.btn1);
            buttonOne.Click += numberPressed;
            Button buttonTwo = FindViewById<Button>(Resource.Id.btn2);
            buttonTwo.Click += numberPressed;
            Button buttonThree = FindViewById<Button>(Resource.Id.btn3);
            buttonThree.Click += numberPressed;
            Button buttonFour = FindViewById<Button>(Resource.Id.btn4);
            buttonFour.Click += numberPressed;
            Button buttonFive = FindViewById<Button>(Resource.Id.btn5);
            buttonFive.Click += numberPressed;
            Button buttonSix = FindViewById<Button>(Resource.Id.btn6);
            buttonSix.Click += numberPressed;
            Button buttonSeven = FindViewById<Button>(Resource.Id.btn7);
            buttonSeven.Click += numberPressed;
            Button buttonEight = FindViewById<Button>(Resource.Id.btn8);
            buttonEight.Click += numberPressed;
            Button buttonNine = FindViewById<Button>(Resource.Id.btn9);
            buttonNine.Click += numberPressed;
            Button btnRemove = FindViewById<Button>(Resource.Id.btnRemove);
            btnRemove.Click += removePressed;
            // Colors the field for its current text before any key is pressed.
            ValidateInput();
            btnInput.Click+= (sender, e) =>
                {
                    NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
                    // Online means a network is active and connected. This does not prove the
                    // server is reachable; the catch below covers that case.
                    bool isOnline = (activeConnection != null) &&activeConnection.IsConnected;
                    String textCode = textBox.Text;
                    // Invalid codes are still logged, as value -1 with sent -1, and nothing is
                    // sent.
                    if(!checker.CheckCode(textCode))
                    {
                        alert.SetMessage("Načtený kód není validní.");
                        SaveEntry(-1,-1);
                        alert.Show();
                        return;
                    }
                    // Parsed only after CheckCode has accepted the text, since the stored value is
                    // an int.
                    int numCode = Int32.Parse(textCode);
                    if (!isOnline)
                    {
                        SaveEntry(numCode, 0);
                        alert.SetTitle("Varování");
                        alert.SetMessage("Připojení k internetu není dostupné. Kód byl uložen a bude odeslán, jakmile bude připojení obnoveno. Pro získání aktuálních dat se připojte k internetu.");
                        alert.Show();
                        return;
                    }
                    // Pending codes go out before the new one, so the server gets them in the
                    // order they were entered; TrySendCodes handles its own failures.
                    TrySendCodes();
                    String id = Intent.GetStringExtra("id");
                    try
                    {
                        // SendCode throws on any network or server error. The catch then stores
                        // the code as pending (sent 0), which sets unsent so a later online submit
                        // resends it.
                        SendCode(id, textCode);
                        SaveEntry(numCode, 1);
                    }
                    catch
                    {
                        alert.SetTitle("Varování");
                        alert.SetMessage("Připojení k serveru se nezdařilo. Kód byl uložen a bude odeslán, jakmile bude připojení úspěšné.");
                        alert.Show();
                        SaveEntry(numCode, 0);
                        return;
                    }
                    // Only a successful send clears the field; on the other paths the text stays
                    // for another try.
                    textBox.Text = string.Empty;
                };
            btnScan.Click+= (sender, e) =>
                {
                    scanBarcode();
                };
        }
        void numberPressed(object sender, EventArgs e)
        {
            textBox.Text += ((Button)sender).Text;
            ValidateInput();
        }
        void removePressed(object sender, EventArgs e)
        {
            // Guard so Remove on an empty field does nothing instead of calling Remove(-1), which
            // would throw.
            if (textBox.Text.Length > 0)
            {
                textBox.Text = textBox.Text.Remove(textBox.Text.Length - 1);
                ValidateInput();
            }
        }
        void ValidateInput()
        {
            // The color filter tints the field's existing background drawable: green when
            // CheckCode accepts the text, red otherwise. It runs again after every keypad change.
            var background = textBox.Background;
            if(checker.CheckCode(textBox.Text))
            { 
                    background.SetColorFilter(Android.Graphics.Color.Green, PorterDuff.Mode.SrcAtop);
            }
            else
            {
                background.SetColorFilter(Android.Graphics.Color.Red, PorterDuff.Mode.SrcAtop);
            }
            textBox.Background = background;
        }

        /// <summary>
        /// async void, so the click handler can start it and the code after Scan runs once the
        /// camera returns. A null result skips everything. Otherwise it follows the keypad path's
        /// steps and outcomes but never clears the text box.
        /// </summary>
        public async void scanBarcode()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Android.Content.Context.ConnectivityService);
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetNegativeButton("Ok", delegate (object senderAlert, DialogClickEventArgs args)
            {
                return;
            });
            var scanner = new MobileBarcodeScanner();
            var result = await scanner.Scan();
            if (result != null)
            {
                if (!checker.CheckCode(result.Text))
                {
                    SaveEntry(-1, -1);
                    alert.SetMessage("Načtený kód není validní.");
                    alert.Show();
                    return;
                }
                NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
                bool isOnline = (activeConnection != null) && activeConnection.IsConnected;
                int numCode= Int32.Parse(result.Text);
                if (!isOnline)
                {
                    SaveEntry(numCode, 0);
                    alert.SetTitle("Varování");
                    alert.SetMessage("Připojení k internetu není dostupné. Kód byl uložen a bude odeslán, jakmile bude připojení obnoveno. Pro získání aktuálních dat se připojte k internetu.");
                    alert.Show();
                    return;
                }
                TrySendCodes();
                String id = Intent.GetStringExtra("id");
                try
                {
                    SendCode(id,result.Text);
                    SaveEntry(numCode, 1);
                }
                catch
                {
                    alert.SetTitle("Varování");
                    alert.SetMessage("Připojení k serveru se nezdařilo. Kód byl uložen a bude odeslán, jakmile bude připojení úspěšné.");
                    alert.Show();
                    SaveEntry(numCode, 0);
                    return;
                }
            }
        }
        void SendCode(String id, String value)
        {
            // Posts the code as JSON with value and user_id as strings; for example, value "123"
            // and id "2" give {"value":"123","user_id":"2"}. UploadString without a method
            // argument sends POST, and any network or HTTP error throws to the caller.
            using (var webClient = new System.Net.WebClient())
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                string code = "{\"value\":\"" + value + "\",\"user_id\":\"" + id + "\"}";
                webClient.UploadString("http://scanner-api.example/hrnem-brnem-api/index.php/entries/", code);
            }
        }
        CodeInfo getCount(String value)
        {
            using (var webClient = new System.Net.WebClient())
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                // Fetches the server's info for one code by appending the code to the entries
                // path, then maps the JSON to CodeInfo. Errors propagate, and SaveEntry catches
                // them.
                String answer = webClient.DownloadString("http://scanner-api.example/hrnem-brnem-api/index.php/entries/" + value);
                return JsonConvert.DeserializeObject<CodeInfo>(answer);
            }
        }
        void TrySendCodes()
        {
            // Skips the table query when nothing has been saved as pending since the last full
            // flush.
            if (!unsent) return;
            IEnumerable<Entry> unsentEntries = database.GetFilteredEntries("SELECT * FROM entry WHERE sent=0");
            String id = Intent.GetStringExtra("id");
            // Rows are sent one at a time. Each success is marked sent 1 and saved, which updates
            // the existing row because its Id is set. On the first failure it returns with unsent
            // still true. For example, with three pending rows and the second failing, the first
            // is marked sent and the other two stay pending for the next call.
            foreach (Entry entry in unsentEntries)
            {
                try
                {
                    SendCode(id, entry.value.ToString());
                    entry.sent = 1;
                    database.SaveEntry(entry);
                }
                catch
                {
                    return;
                }
            }
            unsent = false;
        }
        /// <summary>
        /// Records one attempt and updates the status labels. sent -1 inserts the row and returns
        /// without touching the labels. sent 0 marks the code pending and shows N/A for the club
        /// count. sent 1 shows a toast and asks the server for the count and any announcement,
        /// falling back to N/A if that request fails.
        /// </summary>
        void SaveEntry(int value,int sent)
        {
            String sendStatus;
            String clubCount;
            if (sent == -1)
            {
                Entry entry = new Entry
                {
                    value = value,
                    sent = -1
                };
                database.SaveEntry(entry);
                return;
            }
            else if (sent == 0)
            {
                unsent = true;
                sendStatus = "Čeká se na odeslání na server";
                clubCount = "N/A";
            }
            else
            {
                sendStatus = "Úspěšně odesláno";
                Toast.MakeText(this, "Kód úspěšně odeslán", ToastLength.Short).Show();
                try
                {
                    CodeInfo info = getCount(value.ToString());
                    clubCount = info.count.ToString();
                    // An announcement dialog appears only when the reply carries non-blank text.
                    if (!String.IsNullOrWhiteSpace(info.annoucement))
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(this);
                        alert.SetTitle("Upozornění");
                        alert.SetMessage(info.annoucement);
                        alert.SetNegativeButton("Ok", delegate (object senderAlert, DialogClickEventArgs args)
                        {
                            return;
                        });
                        alert.Show();
                    }
                }
                catch
                {
                    clubCount = "N/A";
                }
            }
            FindViewById<TextView>(Resource.Id.textViewCode).Text = "Kód: " + value.ToString();
            // 12-hour time with seconds and the current culture's AM/PM designator.
            FindViewById<TextView>(Resource.Id.textViewTime).Text = "Čas: " + DateTime.Now.ToString("h:mm:ss tt");
            FindViewById<TextView>(Resource.Id.textViewState).Text = "Status: " + sendStatus;
            FindViewById<TextView>(Resource.Id.textViewClubs).Text = "Počet klubů: " + clubCount;
            // Id is left at 0, so SaveEntry inserts a new row for each attempt rather than
            // updating an earlier row for the same code.
            Entry newEntry = new Entry
            {
                value = value,
                sent = sent
            };
            database.SaveEntry(newEntry);

        }

    }
}
