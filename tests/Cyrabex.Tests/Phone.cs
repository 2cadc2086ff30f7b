using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Android.Host;
using Cyrabex.Android;
using Cyrabex.Android.Common;
using Cyrabex.Common;
using Cyrabex.Common.ServiceCenter;
using SsoServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyrabex.Tests
{
    /// <summary>
    /// The app on the stand-in device, started as a fresh process with an empty data folder, against
    /// an SSO stand-in on a free loopback port.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private static readonly SsoService Server = StartServer();
        public static string ServiceUrl => Server.BaseUrl;
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "cyrabex-" + Guid.NewGuid().ToString("N"));

        public Phone()
        {
            DeviceHost.DataFolder = DataFolder;
            Restart();
        }

        public string Screen { get; private set; }

        private static SsoService StartServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new SsoService("http://127.0.0.1:" + port + "/");
            server.Start();
            return server;
        }

        /// <summary>
        /// Stops the device and starts the app again as a new process would: static state cleared,
        /// stored preferences kept.
        /// </summary>
        public string Restart()
        {
            DeviceHost.Stop();
            InstanceManager.ActiveAppList = null;
            InstanceManager.ApplicationList = null;
            InstanceManager.ApplicationListActivityInstance = null;
            InstanceManager.LastInstanceStored = new InstanceManager.LastInstance();
            UICommon.IsInternetAvailable = false;
            Utilities.CanGoback = false;
            ServiceCallManager.UserServiceUrl = null;
            CommonAccess.AccessToken = null;
            DeviceHost.Launch(typeof(MainActivity).Assembly);
            return Screen = DeviceHost.Screen();
        }

        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Screen = DeviceHost.Execute(command);
            return Screen;
        }

        public string SignIn(string password = "alice-pass", string serviceUrl = null)
        {
            return Do("type textDomain CYRABEX", "type textUsername alice", "type textPassword " + password,
                "type textServiceUrl " + (serviceUrl ?? ServiceUrl), "tap btnLogin");
        }

        /// <summary>
        /// Signs in and sets the PIN 1234, which opens the dashboard.
        /// </summary>
        public string ToDashboard()
        {
            SignIn();
            return Do("type textNewPin 1234", "type textRePin 1234", "tap btnPinSetting");
        }

        /// <summary>
        /// Calls a method of the service for the token, as another client of the service would.
        /// </summary>
        public static string CallService(string method, string token)
        {
            using (var client = new WebClient())
                return client.DownloadString(ServiceUrl + "/api/sso/" + method + "?access_token=" + token);
        }

        public static bool IsTokenAlive(string token)
        {
            return CallService("isTokenAlive", token) == "true";
        }

        public void Dispose()
        {
            DeviceHost.Stop();
            Directory.Delete(DataFolder, true);
        }
    }
}
