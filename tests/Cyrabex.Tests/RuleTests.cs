/*
 * Tests the sign-in, sign-out, settings, PIN, logo download and licence rules. Some tests drive a
 * Phone through screen commands and read the text it shows, while others call the task classes
 * directly and capture what those classes raise on UIEventEnd. Every Phone shares the one SSO
 * service that Phone starts. Logging a token out through CallService lets a test check how the app
 * behaves with a dead token. Messages are matched with their surrounding quotes, so only a whole
 * message on the screen counts as a match.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Cyrabex.Android.Common;
using Cyrabex.Common;
using Cyrabex.Common.CommonTasks;
using Cyrabex.Common.ServiceCenter;
using Cyrabex.Common.StoreLogin;
using Xunit;

namespace Cyrabex.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Each case fills the sign-in form as Phone.SignIn does, but with a varying user name. A
        /// null serviceUrl means the shared service's address, so the first case can fail only on
        /// the empty user name.
        /// </summary>
        [Theory]
        [InlineData("", null, "Please enter the user name.")]
        [InlineData("alice", "http://127.0.0.1:1", CommonAccess.InvalidServiceURLMessage)]
        [InlineData("alice", "not-an-address", CommonAccess.InvalidServiceURLMessage)]
        public void SignInChecksFieldsAndAddress(string user, string serviceUrl, string message)
        {
            using (var phone = new Phone())
            {
                var screen = phone.Do("type textDomain CYRABEX", "type textUsername " + user, "type textPassword alice-pass",
                    "type textServiceUrl " + (serviceUrl ?? Phone.ServiceUrl), "tap btnLogin");
                Assert.Contains("\"" + message + "\"", screen);
            }
        }

        [Fact]
        public async Task SignInTriesAddressWithoutSchemeOverHttps()
        {
            // Port 0 lets the system pick a free port. The listener only reads the first byte the
            // app sends, so sign-in fails, but the byte shows which protocol the app tried for an
            // address given without a scheme.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var firstByte = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                    return client.GetStream().ReadByte();
            });
            using (var phone = new Phone())
                Assert.Contains("\"" + CommonAccess.InvalidServiceURLMessage + "\"", phone.SignIn(serviceUrl: "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port));
            listener.Stop();
            // 0x16 opens a TLS handshake.
            Assert.Equal(0x16, await firstByte);
        }

        [Fact]
        public void SignOutWithDeadTokenShowsMessage()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                // Logging the token out through the service, outside the app, leaves the app
                // holding a token that the service no longer accepts.
                Phone.CallService("logout", CommonAccess.AccessToken);
                var screen = phone.Do("tap LogoutMenu", "tap btnlogout", "ok");
                Assert.Contains("\"" + CommonAccess.ExceptionMessage + "\"", screen);
                // The screen after the failure must no longer show the wait text.
                Assert.DoesNotContain("Please wait", screen);
            }
        }

        /// <summary>
        /// The stored PIN is 1234 in every case. All fields blank means nothing to save and counts
        /// as valid. A current PIN without a new one is invalid. Only matching new PINs give a
        /// change.
        /// </summary>
        [Theory]
        [InlineData("", "", "", true, false, "Nothing to save.")]
        [InlineData("1234", "", "", false, false, "Please enter a new PIN.")]
        [InlineData("1234", "5678", "8765", false, false, "The new PINs do not match.")]
        [InlineData("1234", "5678", "5678", true, true, "PIN changed.")]
        public void SettingsPinRules(string current, string newPin, string confirm, bool valid, bool changed, string message)
        {
            var task = new SettingsTask();
            UIEventHandlerArgs result = null;
            // The handler keeps the last event, and result is read right after the call, so
            // ValidateSettingsData must raise the event before it returns.
            task.UIEventEnd += e => result = e;
            task.ValidateSettingsData(new Dictionary<SettingsDataTypes, string>
            {
                { SettingsDataTypes.StoredPIN, "1234" },
                { SettingsDataTypes.StoredServiceURL, "http://sso.example" },
                { SettingsDataTypes.CurrentPIN, current },
                { SettingsDataTypes.NewPIN, newPin },
                { SettingsDataTypes.ConfirmPIN, confirm },
                { SettingsDataTypes.ServiceURL, "http://sso.example" }
            });
            var response = (LocalSettingsResponse)result.Response;
            Assert.Equal(valid, response.IsPINDataValid);
            Assert.Equal(changed, response.IsPINChanged);
            Assert.Equal(message, result.UIMessage);
        }

        [Fact]
        public void SettingsChecksAndStoresNewServiceAddress()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                phone.Do("tap LogoutMenu", "tap btnsettings");
                Assert.Contains("\"" + CommonAccess.InvalidServiceURLMessage + "\"", phone.Do("type textUrl http://127.0.0.1:1", "tap btnsavesettings"));
                // The trailing slash gives an address that differs from the one used at sign-in
                // but still reaches the same service.
                var newUrl = Phone.ServiceUrl + "/";
                Assert.Contains("\"Service address changed.\"", phone.Do("ok", "type textUrl " + newUrl, "tap btnsavesettings"));
                phone.Do("ok");
                // Restart sets UserServiceUrl to null, so the assertion shows the new address was
                // read back from stored preferences. PIN login then opens the application list.
                phone.Restart();
                Assert.Equal(newUrl, ServiceCallManager.UserServiceUrl);
                Assert.StartsWith("== ApplicationListActivity", phone.Do("type textPinLogin 1234", "tap btnPinLogin"));
            }
        }

        [Fact]
        public void OpeningApplicationWithDeadTokenShowsMessage()
        {
            using (var phone = new Phone())
            {
                phone.ToDashboard();
                Phone.CallService("logout", CommonAccess.AccessToken);
                // Taps the item at index 0 of the grid.
                var screen = phone.Do("tap gridView1/0");
                Assert.Contains("\"" + CommonAccess.ExceptionMessage + "\"", screen);
                Assert.DoesNotContain("Signed in", screen);
            }
        }

        [Fact]
        public void PinRules()
        {
            var messages = new List<string>();
            var task = new PINTask();
            // Message and UIMessage are joined, so each event adds one string whichever field
            // carries the text.
            task.UIEventEnd += e => messages.Add(e.Message + e.UIMessage);
            task.PinSettingButtonClick("", "");
            task.PinButtonClick("", "");
            task.PinButtonClick("1234", "1234");
            Assert.Equal(new[] { "Please enter the PIN twice.", "The PIN is incorrect.", "success" }, messages);
        }

        [Fact]
        public async Task LogoIsDownloadedOnceAndCached()
        {
            var downloader = new AndroidImageDownloader();
            var uri = new Uri(Phone.ServiceUrl + "/logos/payroll.png");
            Assert.False(downloader.HasLocallyCachedCopy(uri));
            // Asking again for the same address before the download ends returns the same task, so
            // one download serves both calls.
            var first = downloader.GetImageAsync(uri);
            Assert.Same(first, downloader.GetImageAsync(uri));
            Assert.NotNull(await first);
            Assert.True(downloader.HasLocallyCachedCopy(uri));
            // A failed download is not kept: a later request for the same address gets a new task,
            // which allows a retry.
            var unreachable = new Uri("http://127.0.0.1:1/logo.png");
            var failed = downloader.GetImageAsync(unreachable);
            await Assert.ThrowsAnyAsync<Exception>(() => failed);
            Assert.NotSame(failed, downloader.GetImageAsync(unreachable));
        }

        [Fact]
        public void LicenceLineParsesStringCounts()
        {
            // The first argument is the total and the second the count in use, so ("10", "2")
            // reads "2 of 10". Text that is not a number and null both become 0.
            Assert.Equal("2 of 10 licenses in use", CommonMethods.AppLicenseDetailText("10", "2"));
            Assert.Equal("0 of 0 licenses in use", CommonMethods.AppLicenseDetailText("ten", null));
        }
    }
}
