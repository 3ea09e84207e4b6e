#pragma warning disable 1591

namespace App2 {
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		/// <summary>
		/// Runs once, when Resource's static members are first touched; const fields are inlined
		/// where they are used and do not trigger it.
		/// </summary>
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		/// <summary>
		/// The scanner library looks up its content frame and its activity and fragment layouts
		/// through its own Resource fields. Assigning this app's IDs here makes those lookups hit
		/// the resources packaged in this app.
		/// </summary>
		public static void UpdateIdValues() {
			global::ZXing.Mobile.Resource.Id.contentFrame = global::App2.Resource.Id.contentFrame;
			global::ZXing.Mobile.Resource.Layout.zxingscanneractivitylayout = global::App2.Resource.Layout.zxingscanneractivitylayout;
			global::ZXing.Mobile.Resource.Layout.zxingscannerfragmentlayout = global::App2.Resource.Layout.zxingscannerfragmentlayout;
		}
		
		public class Attribute
		{
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// The private constructor keeps the class from being instantiated; it only holds
			/// constants.
			/// </summary>
			private Attribute() {
			}
			
		}
		
		public class Color
		{
			public const int theme_material_background = 2131099648;

			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
			
		}
		
		public class Drawable
		{
			
			public const int Icon = 2130837504;
			
			public const int qr = 2130837505;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
			
		}
		
		public class Id
		{
			/// <summary>
			/// View IDs used with FindViewById. btn0 to btn9 are the keypad buttons whose text
			/// ScanActivity appends to the input field.
			/// </summary>
			public const int btn0 = 2131165208;
			
			public const int btn1 = 2131165198;
			
			public const int btn2 = 2131165199;
			
			public const int btn3 = 2131165200;
			
			public const int btn4 = 2131165201;
			
			public const int btn5 = 2131165202;
			
			public const int btn6 = 2131165203;
			
			public const int btn7 = 2131165204;
			
			public const int btn8 = 2131165205;
			
			public const int btn9 = 2131165206;
			
			public const int btnRemove = 2131165207;
			
			public const int buttonInput = 2131165209;
			
			public const int buttonLogin = 2131165189;
			
			public const int buttonScan = 2131165195;
			
			public const int contentFrame = 2131165211;
			
			public const int editTextInput = 2131165196;
			
			public const int imageView1 = 2131165184;
			
			public const int numericLayout = 2131165197;
			
			public const int password = 2131165188;
			
			public const int progressBar = 2131165210;
			
			public const int relativeLayout1 = 2131165190;
			
			public const int textView1 = 2131165185;
			
			public const int textView2 = 2131165187;
			
			public const int textViewClubs = 2131165194;
			
			public const int textViewCode = 2131165192;
			
			public const int textViewState = 2131165191;
			
			public const int textViewTime = 2131165193;
			
			public const int userName = 2131165186;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
			
		}
		
		public class Layout
		{
			
			/// <summary>
			/// Main is the layout MainActivity sets and Scan the one ScanActivity sets.
			/// </summary>
			public const int Main = 2130903040;
			
			public const int Scan = 2130903041;
			
			public const int zxingscanneractivitylayout = 2130903042;
			
			public const int zxingscannerfragmentlayout = 2130903043;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
			
		}
		
		public class String
		{
			public const int ApplicationName = 2130968577;
			
			public const int Hello = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
			
		}
		
		public class Style
		{
			public const int MyTheme = 2131034112;
			
			public const int Theme_Custom = 2131034113;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
			
		}
	}
}
#pragma warning restore 1591
