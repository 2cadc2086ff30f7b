#pragma warning disable 1591

namespace Cyrabex.Android {
	
	
	/// <summary>
	///  Resource class
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
			global::Cyrabex.Common.Android.Resource.String.ApplicationName = global::Cyrabex.Android.Resource.String.ApplicationName;
		}
		
		public class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f050007
			public const int darkgray = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int darksky = 2131034120;
			
			// aapt resource value: 0x7f050005
			public const int lightgray = 2131034117;
			
			// aapt resource value: 0x7f050009
			public const int lightsky = 2131034121;
			
			// aapt resource value: 0x7f050006
			public const int mediumgray = 2131034118;
			
			// aapt resource value: 0x7f05000c
			public const int red = 2131034124;
			
			// aapt resource value: 0x7f050000
			public const int themecolor1 = 2131034112;
			
			// aapt resource value: 0x7f050003
			public const int themecolor1dark = 2131034115;
			
			// aapt resource value: 0x7f050001
			public const int themecolor1light = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int themecolor1medium = 2131034114;
			
			// aapt resource value: 0x7f05000b
			public const int transparent = 2131034123;
			
			// aapt resource value: 0x7f05000a
			public const int white = 2131034122;
			
			// aapt resource value: 0x7f050004
			public const int whitesmoke = 2131034116;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int active_app = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int appicon = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int appmenu = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int back = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int backward = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int @checked = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int close = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int DefaultLogo = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int DefaultLogo_x = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int details = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int forward = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int greenball = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int help = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int home = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int layoutborder = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int leftroundborder = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int logo_cyrabex2x = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int logo_sso2x = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int logout = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int next = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int password = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int pin = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int red_roundborder = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int roundborder = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int selectbutton = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int selectorcheckbox = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int settings = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int splash = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int @unchecked = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int url = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int warning_white = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int wornning = 2130837535;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f070058
			public const int ActiveApplicationList = 2131165272;
			
			// aapt resource value: 0x7f070059
			public const int InternetConnectionStatus = 2131165273;
			
			// aapt resource value: 0x7f070025
			public const int AppMenu = 2131165221;
			
			// aapt resource value: 0x7f070005
			public const int FlyOutMenu = 2131165189;
			
			// aapt resource value: 0x7f07001a
			public const int FooterView = 2131165210;
			
			// aapt resource value: 0x7f070022
			public const int LogoutMenu = 2131165218;
			
			// aapt resource value: 0x7f070019
			public const int MenuBox = 2131165209;
			
			// aapt resource value: 0x7f070026
			public const int RootLayout = 2131165222;
			
			// aapt resource value: 0x7f070014
			public const int activeAppsOverlay = 2131165204;
			
			// aapt resource value: 0x7f07000c
			public const int infoicon = 2131165196;
			
			// aapt resource value: 0x7f070017
			public const int activeapplist = 2131165207;
			
			// aapt resource value: 0x7f070001
			public const int activeappselecteditem = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int activeviewimage = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int activeviewname = 2131165187;
			
			// aapt resource value: 0x7f07001b
			public const int btnActiveAppMenu = 2131165211;
			
			// aapt resource value: 0x7f070004
			public const int CloseApp = 2131165188;
			
			// aapt resource value: 0x7f07001d
			public const int btnBack = 2131165213;
			
			// aapt resource value: 0x7f07001f
			public const int btnForward = 2131165215;
			
			// aapt resource value: 0x7f070035
			public const int btnNext = 2131165237;
			
			// aapt resource value: 0x7f07002f
			public const int btnLogin = 2131165231;
			
			// aapt resource value: 0x7f070042
			public const int btnPinLogin = 2131165250;
			
			// aapt resource value: 0x7f070047
			public const int btnPinSetting = 2131165255;
			
			// aapt resource value: 0x7f070049
			public const int btncanceldashboard = 2131165257;
			
			// aapt resource value: 0x7f07004b
			public const int btnsavesettings = 2131165259;
			
			// aapt resource value: 0x7f070023
			public const int btnback = 2131165219;
			
			// aapt resource value: 0x7f070032
			public const int btnhelp = 2131165234;
			
			// aapt resource value: 0x7f07003b
			public const int btnlogout = 2131165243;
			
			// aapt resource value: 0x7f070037
			public const int btnsettings = 2131165239;
			
			// aapt resource value: 0x7f07002a
			public const int containerLayout = 2131165226;
			
			// aapt resource value: 0x7f070016
			public const int footermenu = 2131165206;
			
			// aapt resource value: 0x7f070015
			public const int gridView1 = 2131165205;
			
			// aapt resource value: 0x7f070028
			public const int helpwebview = 2131165224;
			
			// aapt resource value: 0x7f07003f
			public const int imageView1 = 2131165247;
			
			// aapt resource value: 0x7f07004e
			public const int imageView5 = 2131165262;
			
			// aapt resource value: 0x7f070054
			public const int imageView6 = 2131165268;
			
			// aapt resource value: 0x7f07000a
			public const int imagelogo = 2131165194;
			
			// aapt resource value: 0x7f07000e
			public const int redicon = 2131165198;
			
			// aapt resource value: 0x7f070044
			public const int imgbtnsignout = 2131165252;
			
			// aapt resource value: 0x7f070024
			public const int include1 = 2131165220;
			
			// aapt resource value: 0x7f070040
			public const int internetConnectionMessage = 2131165248;
			
			// aapt resource value: 0x7f07003a
			public const int layLogout = 2131165242;
			
			// aapt resource value: 0x7f070031
			public const int layoutHep = 2131165233;
			
			// aapt resource value: 0x7f070036
			public const int layoutSetting = 2131165238;
			
			// aapt resource value: 0x7f070000
			public const int linearLayout1 = 2131165184;
			
			// aapt resource value: 0x7f07003e
			public const int linearLayout11 = 2131165246;
			
			// aapt resource value: 0x7f07000b
			public const int linearLayout2 = 2131165195;
			
			// aapt resource value: 0x7f07001e
			public const int linearLayout3 = 2131165214;
			
			// aapt resource value: 0x7f07000d
			public const int linearLayout4 = 2131165197;
			
			// aapt resource value: 0x7f07000f
			public const int linearLayout5 = 2131165199;
			
			// aapt resource value: 0x7f070012
			public const int linearLayout6 = 2131165202;
			
			// aapt resource value: 0x7f070008
			public const int linearLayout7 = 2131165192;
			
			// aapt resource value: 0x7f07003d
			public const int linearLayout9 = 2131165245;
			
			// aapt resource value: 0x7f07001c
			public const int linearLayoutBackandForword = 2131165212;
			
			// aapt resource value: 0x7f07004f
			public const int linearLayoutChangePIN = 2131165263;
			
			// aapt resource value: 0x7f070034
			public const int linearLayoutHelpForword = 2131165236;
			
			// aapt resource value: 0x7f070030
			public const int linearLayoutPopupMenu = 2131165232;
			
			// aapt resource value: 0x7f070039
			public const int linearLayoutSettingForword = 2131165241;
			
			// aapt resource value: 0x7f070055
			public const int linearLayoutUserFriendlyURL = 2131165269;
			
			// aapt resource value: 0x7f070057
			public const int web_view = 2131165271;
			
			// aapt resource value: 0x7f070027
			public const int linearLayouthelpWebview = 2131165223;
			
			// aapt resource value: 0x7f070007
			public const int listApplication = 2131165191;
			
			// aapt resource value: 0x7f070020
			public const int logoImage = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int logoText = 2131165217;
			
			// aapt resource value: 0x7f070018
			public const int networklayout = 2131165208;
			
			// aapt resource value: 0x7f07004d
			public const int passwordchangeHeder = 2131165261;
			
			// aapt resource value: 0x7f070009
			public const int relativeLayout1 = 2131165193;
			
			// aapt resource value: 0x7f070048
			public const int relativeLayout2 = 2131165256;
			
			// aapt resource value: 0x7f070033
			public const int textHelp = 2131165235;
			
			// aapt resource value: 0x7f07003c
			public const int textLogout = 2131165244;
			
			// aapt resource value: 0x7f070038
			public const int textSetting = 2131165240;
			
			// aapt resource value: 0x7f07005a
			public const int textUrl = 2131165274;
			
			// aapt resource value: 0x7f07004c
			public const int textVersion = 2131165260;
			
			// aapt resource value: 0x7f070006
			public const int textView1 = 2131165190;
			
			// aapt resource value: 0x7f070043
			public const int textViewForgotPIN = 2131165251;
			
			// aapt resource value: 0x7f070051
			public const int text_ChangeNewPin = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int textConfirmPin = 2131165266;
			
			// aapt resource value: 0x7f070050
			public const int textCurrentPin = 2131165264;
			
			// aapt resource value: 0x7f07002b
			public const int textDomain = 2131165227;
			
			// aapt resource value: 0x7f070056
			public const int text_FriendlyURL = 2131165270;
			
			// aapt resource value: 0x7f070045
			public const int textNewPin = 2131165253;
			
			// aapt resource value: 0x7f07002d
			public const int textPassword = 2131165229;
			
			// aapt resource value: 0x7f070041
			public const int textPinLogin = 2131165249;
			
			// aapt resource value: 0x7f070046
			public const int textRePin = 2131165254;
			
			// aapt resource value: 0x7f07002e
			public const int textServiceUrl = 2131165230;
			
			// aapt resource value: 0x7f07002c
			public const int textUsername = 2131165228;
			
			// aapt resource value: 0x7f070010
			public const int monthlycost = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int licenseusage = 2131165201;
			
			// aapt resource value: 0x7f070013
			public const int textlogo = 2131165203;
			
			// aapt resource value: 0x7f07004a
			public const int txt_Settings = 2131165258;
			
			// aapt resource value: 0x7f070053
			public const int userFriendlyUrlHeder = 2131165267;
			
			// aapt resource value: 0x7f070029
			public const int webview = 2131165225;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int ActiveApplicationListItem = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int Activelist = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int ApplicationListItem = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int DashBoard = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int footerview = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int Header = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int HelpScreen = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int LoginUI = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int LogoutPopup = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int OfflineToast = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int PinLogin = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int SetPin = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int SettingsLayout = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int WebviewLayout = 2130903053;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f040000
			public const int ApplicationName = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int DialogAlertTitle = 2130968577;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f060001
			public const int FormButton = 2131099649;
			
			// aapt resource value: 0x7f060003
			public const int FormEditText = 2131099651;
			
			// aapt resource value: 0x7f060002
			public const int FormTabletButton = 2131099650;
			
			// aapt resource value: 0x7f060005
			public const int SettingEditText = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int SmallTextStyle = 2131099654;
			
			// aapt resource value: 0x7f060000
			public const int SplashScreen = 2131099648;
			
			// aapt resource value: 0x7f060004
			public const int TabletFormEditText = 2131099652;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
