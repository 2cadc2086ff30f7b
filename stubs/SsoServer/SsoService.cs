// Stand-in for the Cyrabex SSO web service: its api/sso methods, logos, target sites and sign-on callbacks, from ssodata.json.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace SsoServer
{
    public class SsoService
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JsonNode data;
        private readonly string dataDir;
        private readonly ConcurrentDictionary<string, JsonNode> tokens = new ConcurrentDictionary<string, JsonNode>();
        private readonly Aes aes = Aes.Create();

        /// <summary>
        /// prefix: a loopback root such as "http://127.0.0.1:5080/"; dataFile: ssodata.json beside the assembly when null.
        /// </summary>
        public SsoService(string prefix, string dataFile = null)
        {
            dataFile = Path.GetFullPath(dataFile ?? Path.Combine(AppContext.BaseDirectory, "ssodata.json"));
            data = JsonNode.Parse(File.ReadAllText(dataFile));
            dataDir = Path.GetDirectoryName(dataFile);
            BaseUrl = prefix.TrimEnd('/');
            listener.Prefixes.Add(BaseUrl + "/");
        }

        /// <summary>
        /// The service address, without a trailing slash.
        /// </summary>
        public string BaseUrl { get; }

        private JsonArray Users => data["Users"].AsArray();

        private IEnumerable<JsonNode> Apps => data["Applications"].AsArray();

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Stop() => listener.Close();

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var url = context.Request.RawUrl.Split('?', 2);
                var path = Norm(url[0]);
                var query = HttpUtility.ParseQueryString(url.Length > 1 ? url[1] : "");
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var token = query["access_token"] ?? "";
                tokens.TryGetValue(token, out var user);
                var type = "text/html; charset=utf-8";
                var status = 200;
                JsonNode json = null;
                byte[] bytes = null;
                JsonNode app;
                if (path == "/api/sso")
                {
                    json = "ok";
                }
                else if (path.StartsWith("/api/sso/"))
                {
                    var method = path.Substring(9);
                    app = UserApps(user).FirstOrDefault(a => (string)a["AccessKey"] == query["signature"]);
                    json = method switch
                    {
                        "token" => SignIn(JsonNode.Parse(body)),
                        "istokenalive" => user != null,
                        "logout" => tokens.TryRemove(token, out _) ? 0 : 1,
                        "getapplications" => user == null ? null : new JsonArray(UserApps(user).Select(a => AppView(a, user)).ToArray()),
                        "getauthorizeduser" => (string)user?["ADFullname"],
                        "gfsencrypt" => app == null ? null : Encrypt(user["ADUser"] + "|" + app["Id"] + "|" + token),
                        "getuserlicensereportdata" => user == null ? null : Report(),
                        _ => null
                    };
                    status = json != null ? 200
                        : user == null && method is "getapplications" or "getauthorizeduser" or "gfsencrypt" or "getuserlicensereportdata" ? 401 : 404;
                }
                else if ((app = AppAt("SmallImageFileName", path)) != null)
                {
                    type = "image/png";
                    bytes = File.ReadAllBytes(Path.Combine(dataDir, ((string)app["SmallImageFileName"]).TrimStart('/')));
                }
                else if ((app = AppAt("TargetSiteUrl", path)) != null)
                {
                    bytes = Page(app["Name"].ToString());
                }
                else if ((app = AppAt("CallBackUrl", path)) != null)
                {
                    var title = SignOn(app, HttpUtility.ParseQueryString(body));
                    status = title == null ? 403 : 200;
                    bytes = Page(title ?? "Sign-on refused");
                }
                else
                {
                    status = 404;
                }
                if (json != null)
                {
                    type = "application/json";
                    bytes = Encoding.UTF8.GetBytes(json.ToJsonString());
                }
                response.StatusCode = status;
                response.ContentType = type;
                response.OutputStream.Write(bytes ?? []);
                response.Close();
            }
            catch (Exception)
            {
                response.StatusCode = 500;
                response.Close();
            }
        }

        private static string Norm(string path) => Regex.Replace(path, "/+", "/").ToLowerInvariant();

        private JsonNode AppAt(string field, string path) => Apps.FirstOrDefault(a => Norm((string)a[field]) == path);

        private IEnumerable<JsonNode> UserApps(JsonNode user) => Apps.Where(a => user?["Apps"][a["Id"].ToString()] != null);

        private JsonNode AppView(JsonNode app, JsonNode user)
        {
            var view = app.DeepClone();
            view["CredentialsPopulated"] = (bool)user["Apps"][app["Id"].ToString()];
            view["TargetUser"] = (string)user["ADUser"];
            foreach (var field in new[] { "CallBackUrl", "TargetSiteUrl", "SmallImageFileName" })
                view[field] = (string)app[field] == "" ? "" : BaseUrl + app[field];
            return view;
        }

        private JsonNode SignIn(JsonNode request)
        {
            string Field(string name) => request?[name]?.ToString();
            var user = Users.FirstOrDefault(u => (u["ADDomain"] + "\\" + u["ADUser"]).Equals(Field("domain") + "\\" + Field("username"), StringComparison.OrdinalIgnoreCase)
                && (string)u["Password"] == Field("password"));
            var error = Field("client_id") != "CyrabexSSOMobile" ? "Unsupported client."
                : Field("grant_type") != "password" ? "Unsupported grant type."
                : user == null ? "The user name or password is incorrect." : null;
            if (error != null)
                return new JsonObject { ["error"] = error, ["status"] = "error" };
            var token = NewKey();
            tokens[token] = user;
            var purchased = (int)data["UserLicensesPurchased"];
            var seat = Users.IndexOf(user) + 1;
            return new JsonObject
            {
                ["access_token"] = token,
                ["id"] = (int)user["Id"],
                ["instance_url"] = BaseUrl,
                ["issued_at"] = DateTime.UtcNow.ToString("o"),
                ["signature"] = NewKey(),
                ["status"] = "ok",
                ["license_details"] = new JsonObject
                {
                    ["LicenseFailureCause"] = null,
                    ["LicenseSeatNum"] = seat,
                    ["LicensesPurchased"] = purchased,
                    ["UserIsLicensed"] = seat <= purchased
                }
            };
        }

        /// <summary>
        /// An assignment per user (its AD fields); the first UserLicensesPurchased users are licensed.
        /// </summary>
        private JsonNode Report()
        {
            var purchased = (int)data["UserLicensesPurchased"];
            var licensed = Math.Min(Users.Count, purchased);
            return new JsonObject
            {
                ["IsSSOProductLicensed"] = purchased > 0,
                ["LicenseAssignments"] = new JsonArray(Users.Select((u, i) =>
                {
                    var assignment = u.DeepClone().AsObject();
                    foreach (var field in new[] { "Id", "Password", "Apps" })
                        assignment.Remove(field);
                    assignment["IsLicensed"] = i < purchased;
                    assignment["SSOStatus"] = i < purchased ? "Licensed" : "Waiting for licence";
                    return assignment;
                }).ToArray()),
                ["UserLicensesPurchased"] = purchased,
                ["UsersWaitingForLicense"] = Users.Count - licensed,
                ["UsersWithLicense"] = licensed
            };
        }

        private static string NewKey() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

        /// <summary>
        /// Base64 of a random IV and the AES-CBC cipher of "user|appId|token" under the key made at start.
        /// </summary>
        private string Encrypt(string text)
        {
            var iv = RandomNumberGenerator.GetBytes(16);
            lock (aes)
                return Convert.ToBase64String(iv.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv)).ToArray());
        }

        /// <summary>
        /// The signed-in page's title, or null unless the data was made for this application and a live token.
        /// </summary>
        private string SignOn(JsonNode app, NameValueCollection form)
        {
            try
            {
                var bytes = Convert.FromBase64String(form["data"]);
                string[] parts;
                lock (aes)
                    parts = Encoding.UTF8.GetString(aes.DecryptCbc(bytes[16..], bytes[..16])).Split('|');
                if (form["signature"] == (string)app["AccessKey"] && parts[1] == app["Id"].ToString()
                    && tokens.TryGetValue(parts[2], out var user) && (string)user["ADUser"] == parts[0])
                    return "Signed in to " + app["Name"] + " as " + user["ADFullname"];
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static byte[] Page(string title) => Encoding.UTF8.GetBytes("<html><title>" + title + "</title><h1>" + title + "</h1></html>");
    }

    public static class Program
    {
        /// <summary>
        /// Address: first argument, else SSO_URL, else http://127.0.0.1:5080/. Runs until Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            var server = new SsoService(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SSO_URL") ?? "http://127.0.0.1:5080/");
            server.Start();
            Console.WriteLine("SSO stand-in at " + server.BaseUrl);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
