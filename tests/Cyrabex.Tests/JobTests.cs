using System.IO;
using Cyrabex.Common;
using Xunit;

namespace Cyrabex.Tests
{
    /// <summary>
    /// One test a job of the app, each from the app's start on the stand-in device.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartOpensLoginThenPinScreenAfterRestart()
        {
            using (var phone = new Phone())
            {
                // A device with no saved data starts on the login screen.
                Assert.StartsWith("== LoginActivity", phone.Screen);
                phone.ToDashboard();
                // The restart keeps the device's data folder, so the credentials and PIN saved
                // during ToDashboard make the app open on the PIN screen instead of login.
                var screen = phone.Restart();
                Assert.StartsWith("== PINActivity", screen);
                Assert.Contains("btnPinLogin", screen);
                Assert.Equal(Phone.ServiceUrl, Cyrabex.Common.ServiceCenter.ServiceCallManager.UserServiceUrl);
            }
        }

        [Fact]
        public void SignInRefusesWrongPasswordThenStoresCredentialsEncrypted()
        {
            using (var phone = new Phone())
            {
                // The service's error text for a wrong password is shown as a dialog titled
                // "Cyrabex SSO". The "ok" that follows dismisses it before the right password is
                // typed into the same form.
                Assert.Contains("dialog \"Cyrabex SSO\": \"The user name or password is incorrect.\"", phone.SignIn("wrong"));
                var screen = phone.Do("ok", "type textPassword alice-pass", "tap btnLogin");
                Assert.StartsWith("== PINActivity", screen);
                Assert.Contains("textNewPin", screen);
                // prefs.json in the device's data folder must name the user but hold neither the
                // password nor the live access token as plain text.
                var stored = File.ReadAllText(Path.Combine(phone.DataFolder, "prefs.json"));
                Assert.Contains("alice", stored);
                Assert.DoesNotContain("alice-pass", stored);
                Assert.DoesNotContain(CommonAccess.AccessToken, stored);
            }
        }

        [Fact]
        public void SetPinRefusesUnequalPinsThenOpensDashboard()
        {
            using (var phone = new Phone())
            {
                phone.SignIn();
                Assert.Contains("\"The PINs do not match.\"", phone.Do("type textNewPin 1234", "type textRePin 4321", "tap btnPinSetting"));
                // Only textRePin is retyped after the dialog, so textNewPin must still hold 1234
                // from the refused attempt for the PINs to match.
                var screen = phone.Do("ok", "type textRePin 1234", "tap btnPinSetting");
                Assert.StartsWith("== ApplicationListActivity", screen);
                // Row paths read grid id, item index, then the child view's id, so row 0 here is
                // the first application tile.
                Assert.Contains("gridView1/0/textlogo [TextView] \"Expense Desk\"", screen);
            }
        }

        [Fact]
        public void SignOutFromSetPinScreen()
        {
            using (var phone = new Phone())
            {
                phone.SignIn();
                var token = CommonAccess.AccessToken;
                // The sign-out icon first asks for confirmation with CommonAccess.SignOutMessage;
                // the "ok" that follows confirms it.
                Assert.Contains(CommonAccess.SignOutMessage, phone.Do("tap imgbtnsignout"));
                Assert.StartsWith("== LoginActivity", phone.Do("ok"));
                // The token the app held before signing out must be dead at the service, not just
                // forgotten by the app.
                Assert.False(Phone.IsTokenAlive(token));
            }
        }

        [Fact]
        public void UnlockRefusesWrongPinAndSignsInAgainWithDeadToken()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                var token = CommonAccess.AccessToken;
                phone.Restart();
                Assert.Contains("\"The PIN is incorrect.\"", phone.Do("type textPinLogin 9999", "tap btnPinLogin"));
                phone.Do("ok");
                // The token is ended at the service behind the app's back, while the PIN screen is
                // open.
                Phone.CallService("logout", token);
                // The right PIN still unlocks, and the app must get a new live token from its
                // stored credentials instead of reusing the dead one.
                var screen = phone.Do("type textPinLogin 1234", "tap btnPinLogin");
                Assert.StartsWith("== ApplicationListActivity", screen);
                Assert.NotEqual(token, CommonAccess.AccessToken);
                Assert.True(Phone.IsTokenAlive(CommonAccess.AccessToken));
            }
        }

        [Fact]
        public void ForgotPinOpensLoginAndBackRestoresPin()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                phone.Restart();
                // Forgot PIN opens the login screen. Going back returns to the PIN screen with the
                // old PIN still valid, so this path does not clear it.
                Assert.StartsWith("== LoginActivity", phone.Do("tap textViewForgotPIN"));
                Assert.Contains("btnPinLogin", phone.Do("back"));
                Assert.StartsWith("== ApplicationListActivity", phone.Do("type textPinLogin 1234", "tap btnPinLogin"));
            }
        }

        [Fact]
        public void DashboardShowsTiles()
        {
            using (var phone = new Phone())
            {
                var screen = phone.ToDashboard();
                // Tile 0 shows a 48x48 bitmap logo, its licence usage and monthly cost. Tile 1
                // shows an empty usage text, and only tile 2 carries the red icon.
                Assert.Contains("gridView1/0/imagelogo [ImageView] image=bitmap 48x48", screen);
                Assert.Contains("gridView1/0/licenseusage [TextView] \"2 of 10 licenses in use\"", screen);
                Assert.Contains("gridView1/0/monthlycost [TextView] \"12.50\"", screen);
                Assert.Contains("gridView1/1/licenseusage [TextView] \"\"", screen);
                Assert.Contains("gridView1/2/redicon", screen);
                Assert.DoesNotContain("gridView1/0/redicon", screen);
                // Before any application has been opened, no tile shows the info icon and no
                // footer is present.
                Assert.DoesNotContain("infoicon", screen);
                Assert.DoesNotContain("FooterView", screen);
            }
        }

        [Fact]
        public void OpenApplicationSignsOnAndKeepsHistory()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                const string signedIn = "/sites/expensedesk/callback title=\"Signed in to Expense Desk as Alice Archer\"";
                // Tapping a tile opens the application in a web view. The page that must load is
                // the callback page, whose title names the signed-in user.
                Assert.Contains(signedIn, phone.Do("tap gridView1/0"));
                // btnBack and btnForward step through the web view's history: back to the target
                // site page, then forward to the callback page again.
                Assert.Contains("/sites/expensedesk/ title=\"Expense Desk\"", phone.Do("tap btnBack"));
                Assert.Contains(signedIn, phone.Do("tap btnForward"));
                var screen = phone.Do("back");
                Assert.StartsWith("== ApplicationListActivity", screen);
                // After returning to the dashboard, tile 0 carries the info icon because its
                // application stays open.
                Assert.Contains("gridView1/0/infoicon", screen);
                // btnback, in lower case, is a different control from btnBack; tapping it returns
                // straight to the dashboard.
                Assert.StartsWith("== ApplicationListActivity", phone.Do("tap gridView1/0", "tap btnback"));
            }
        }

        [Fact]
        public void ActiveApplicationsSwitchAndClose()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                // Expense Desk and then Timesheets are opened before the active-application menu,
                // so the list rows follow the order they were opened.
                phone.Do("tap gridView1/0", "tap btnback", "tap gridView1/1", "tap btnActiveAppMenu");
                Assert.Contains("activeapplist/1/activeviewname [TextView] \"Timesheets\"", phone.Screen);
                Assert.Contains("title=\"Signed in to Expense Desk as Alice Archer\"", phone.Do("tap activeapplist/0"));
                // Closing an active application first asks with
                // CommonAccess.CloseActiveAppMessage.
                Assert.Contains("\"" + CommonAccess.CloseActiveAppMessage + "\"", phone.Do("tap btnActiveAppMenu", "tap activeapplist/1/CloseApp"));
                // After Timesheets is closed, Expense Desk moves up to row 0 and still shows its
                // signed-in page.
                Assert.Contains("title=\"Signed in to Expense Desk as Alice Archer\"", phone.Do("ok", "tap btnActiveAppMenu", "tap activeapplist/0"));
                // Closing the last active application must leave the dashboard without the info
                // icon and without the footer.
                var screen = phone.Do("back", "tap btnActiveAppMenu", "tap activeapplist/0/CloseApp", "ok");
                Assert.StartsWith("== ApplicationListActivity", screen);
                Assert.DoesNotContain("infoicon", screen);
                Assert.DoesNotContain("FooterView", screen);
            }
        }

        [Fact]
        public void SettingsChangePinAfterCheckingCurrentOne()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                var screen = phone.Do("tap LogoutMenu", "tap btnsettings");
                Assert.Contains("textVersion [TextView] \"Version 1.0\"", screen);
                Assert.Contains("textUrl [EditText] \"" + Phone.ServiceUrl + "\"", screen);
                // The new PIN is refused when the current PIN is wrong, even though the new and
                // confirm fields match.
                Assert.Contains("\"The current PIN is incorrect.\"", phone.Do("type textCurrentPin 1111", "type textNewPin 5678", "type textConfirmPin 5678", "tap btnsavesettings"));
                Assert.Contains("\"PIN changed.\"", phone.Do("ok", "type textCurrentPin 1234", "type textNewPin 5678", "type textConfirmPin 5678", "tap btnsavesettings"));
                Assert.StartsWith("== ApplicationListActivity", phone.Do("ok"));
                phone.Restart();
                // The changed PIN must unlock the app after a restart, so the change has to be
                // saved to the data folder, not just held in memory.
                Assert.StartsWith("== ApplicationListActivity", phone.Do("type textPinLogin 5678", "tap btnPinLogin"));
                // Cancel leaves settings for the dashboard without going through the save path.
                Assert.StartsWith("== ApplicationListActivity", phone.Do("tap LogoutMenu", "tap btnsettings", "tap btncanceldashboard"));
            }
        }

        [Fact]
        public void HelpShowsHelpUrl()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                var screen = phone.Do("tap LogoutMenu", "tap btnhelp");
                Assert.StartsWith("== HelpActivity", screen);
                // The help screen's web view must load the address held in Utilities.helpUrl.
                Assert.Contains("helpwebview [WebView] url=" + Cyrabex.Android.Common.Utilities.helpUrl, screen);
            }
        }

        [Fact]
        public void SignOutFromHeaderMenu()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                var token = CommonAccess.AccessToken;
                // Sign-out is confirmed while the network is off, and no dialog follows.
                Assert.DoesNotContain("dialog", phone.Do("tap LogoutMenu", "tap btnlogout", "network off", "ok"));
                // With the network back, a second sign-out reaches the login screen, and the old
                // token must be dead at the service.
                Assert.StartsWith("== LoginActivity", phone.Do("network on", "tap LogoutMenu", "tap btnlogout", "ok"));
                Assert.False(Phone.IsTokenAlive(token));
                // A restart after signing out opens login, not the PIN screen, so the saved
                // credentials must be gone.
                Assert.StartsWith("== LoginActivity", phone.Restart());
            }
        }

        [Fact]
        public void OfflineShowsBannerAndSignInDoesNothing()
        {
            using (var phone = new Phone())
            {
                var screen = phone.Do("network off");
                // Going offline shows the CommonAccess.NoConnectionMessage banner on the login
                // screen.
                Assert.Contains("internetConnectionMessage [TextView] \"" + CommonAccess.NoConnectionMessage + "\"", screen);
                // Signing in while offline must leave the login screen open with no dialog. The
                // banner must disappear once the network is back.
                screen = phone.SignIn();
                Assert.StartsWith("== LoginActivity", screen);
                Assert.DoesNotContain("dialog", screen);
                Assert.DoesNotContain("internetConnectionMessage", phone.Do("network on"));
            }
        }
    }
}
