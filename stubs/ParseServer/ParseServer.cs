// Stand-in for the game's Parse server (not Parse's code): a small HTTP server on 127.0.0.1 answering the
// Parse Server REST API calls of the game's client (sign-up, login, user update, class objects query/create),
// with every answer carrying a Date header; its data is kept in one JSON file (parse-server.json) of its data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace ParseServer
{
    public class LocalParseServer
    {
        private const string IdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        private static readonly string[] ReservedFields = { "objectId", "createdAt", "updatedAt", "sessionToken" };

        private readonly object _lock = new object();
        private readonly string _dataFile;
        private readonly string _applicationId;
        private readonly string _restApiKey;
        private readonly JsonObject _data;
        private HttpListener _listener;
        private Thread _thread;

        public LocalParseServer(string dataFolder, string applicationId, string restApiKey)
        {
            Directory.CreateDirectory(dataFolder);
            _dataFile = Path.Combine(dataFolder, "parse-server.json");
            _applicationId = applicationId;
            _restApiKey = restApiKey;
            _data = File.Exists(_dataFile) ? JsonNode.Parse(File.ReadAllText(_dataFile)).AsObject() : new JsonObject();
            foreach (var key in new[] { "users", "sessions", "classes" })
            {
                _data[key] ??= new JsonObject();
            }
        }

        public string Url { get; private set; }

        public string RootUrl { get; private set; }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            RootUrl = "http://127.0.0.1:" + port + "/";
            Url = RootUrl + "parse";
            _listener = new HttpListener();
            _listener.Prefixes.Add(RootUrl);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "LocalParseServer" };
            _thread.Start();
        }

        public void Stop()
        {
            _listener?.Close();
            _thread?.Join(2000);
            _listener = null;
            _thread = null;
        }

        private void Listen()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException)
                {
                    return;
                }

                new Thread(() => Serve(context)) { IsBackground = true }.Start();
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            int status;
            JsonNode body;
            try
            {
                var text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (_lock)
                {
                    (status, body) = Answer(context.Request, text);
                }
            }
            catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException)
            {
                (status, body) = Error(400, 107, "Invalid JSON.");
            }
            catch (Exception e)
            {
                (status, body) = Error(500, 1, "Internal server error: " + e.Message);
            }

            try
            {
                response.StatusCode = status;
                response.Headers.Set("Date", DateTime.UtcNow.ToString("r", CultureInfo.InvariantCulture));
                var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
                response.ContentType = "application/json; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception e) when (e is HttpListenerException or IOException or ObjectDisposedException)
            {
                // the client went away
            }
        }

        private (int, JsonNode) Answer(HttpListenerRequest request, string text)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            if (path == "")
            {
                return (200, new JsonObject { ["status"] = "ok" });
            }

            if (!path.StartsWith("/parse/", StringComparison.Ordinal))
            {
                return Error(404, 119, "Not found: " + path);
            }

            if (request.Headers["X-Parse-Application-Id"] != _applicationId
                || (!string.IsNullOrEmpty(_restApiKey) && request.Headers["X-Parse-REST-API-Key"] != _restApiKey))
            {
                return (403, new JsonObject { ["error"] = "unauthorized" });
            }

            var parts = path.Substring("/parse/".Length).Split('/');
            var method = request.HttpMethod;
            var users = _data["users"].AsObject();
            if (method == "POST" && parts.Length == 1 && parts[0] == "users")
            {
                var user = ParseBody(text);
                var name = (string)user["username"];
                if (string.IsNullOrEmpty(name))
                {
                    return Error(400, 200, "bad or missing username");
                }

                if (string.IsNullOrEmpty((string)user["password"]))
                {
                    return Error(400, 201, "password is required");
                }

                if (FindUser(name) != null)
                {
                    return Error(400, 202, "Account already exists for this username.");
                }

                var id = Create(users, user);
                return (201, new JsonObject { ["objectId"] = id, ["createdAt"] = (string)user["createdAt"], ["sessionToken"] = NewSession(id) });
            }

            // Login is answered only as a GET with query parameters; Parse Server also takes POST
            // /login.
            if (method == "GET" && parts.Length == 1 && parts[0] == "login")
            {
                var user = FindUser(request.QueryString["username"]);
                if (user == null || (string)user["password"] != request.QueryString["password"])
                {
                    return Error(404, 101, "Invalid username/password.");
                }

                var answer = WithoutPassword(user);
                answer["sessionToken"] = NewSession((string)user["objectId"]);
                return (200, answer);
            }

            if (parts.Length == 2 && parts[0] == "users" && method == "PUT")
            {
                var user = users[parts[1]]?.AsObject();
                if (user == null)
                {
                    return Error(404, 101, "Object not found.");
                }

                var token = request.Headers["X-Parse-Session-Token"];
                var owner = token == null ? null : (string)_data["sessions"][token];
                if (owner == null)
                {
                    return Error(400, 209, "Invalid session token");
                }

                if (owner != parts[1])
                {
                    return Error(400, 206, "Cannot modify user " + parts[1] + ".");
                }

                // Each sent value replaces the stored one as it is, so Parse operation objects
                // such as Delete or Increment (__op) are stored literally rather than applied as
                // Parse Server does.
                foreach (var field in ParseBody(text).Where(f => !ReservedFields.Contains(f.Key)).ToList())
                {
                    user.Remove(field.Key);
                    if (field.Value != null)
                    {
                        user[field.Key] = field.Value.DeepClone();
                    }
                }

                user["updatedAt"] = Now();
                Save();
                return (200, new JsonObject { ["updatedAt"] = (string)user["updatedAt"] });
            }

            if (parts.Length == 2 && parts[0] == "classes" && parts[1] != "")
            {
                var classes = _data["classes"].AsObject();
                if (method == "POST")
                {
                    var item = ParseBody(text);
                    var id = Create((classes[parts[1]] ??= new JsonObject()).AsObject(), item);
                    return (201, new JsonObject { ["objectId"] = id, ["createdAt"] = (string)item["createdAt"] });
                }

                // Only order and limit are read; where, skip, keys and count are ignored, so every
                // object of the class matches. With no limit all of them are returned, while Parse
                // Server returns at most 100 by default.
                if (method == "GET")
                {
                    var results = (classes[parts[1]]?.AsObject() ?? new JsonObject()).Select(pair => pair.Value);
                    var order = request.QueryString["order"];
                    if (!string.IsNullOrEmpty(order))
                    {
                        // The whole order value is taken as one field name, while Parse Server
                        // accepts a comma-separated list of keys here.
                        var field = order.TrimStart('-');
                        var comparer = Comparer<JsonNode>.Create(CompareValues);
                        results = order.StartsWith('-') ? results.OrderByDescending(o => o[field], comparer) : results.OrderBy(o => o[field], comparer);
                    }

                    if (int.TryParse(request.QueryString["limit"], out var limit) && limit >= 0)
                    {
                        results = results.Take(limit);
                    }

                    return (200, new JsonObject { ["results"] = new JsonArray(results.Select(o => o.DeepClone()).ToArray()) });
                }
            }

            return Error(404, 119, "Not found: " + method + " " + path);
        }

        private string Create(JsonObject collection, JsonObject item)
        {
            var id = RandomNumberGenerator.GetString(IdChars, 10);
            item["objectId"] = id;
            item["createdAt"] = Now();
            item["updatedAt"] = (string)item["createdAt"];
            collection[id] = item;
            Save();
            return id;
        }

        private string NewSession(string userId)
        {
            var token = "r:" + Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            _data["sessions"][token] = userId;
            Save();
            return token;
        }

        private JsonObject FindUser(string name)
        {
            return _data["users"].AsObject().Select(pair => pair.Value.AsObject()).FirstOrDefault(u => name != null && (string)u["username"] == name);
        }

        private void Save()
        {
            var temporary = _dataFile + ".tmp";
            File.WriteAllText(temporary, _data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temporary, _dataFile, true);
        }

        private static JsonObject ParseBody(string text)
        {
            return JsonNode.Parse(text) as JsonObject ?? throw new JsonException("not an object");
        }

        private static JsonObject WithoutPassword(JsonObject user)
        {
            var copy = user.DeepClone().AsObject();
            copy.Remove("password");
            return copy;
        }

        private static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        }

        private static (int, JsonNode) Error(int status, int code, string message)
        {
            return (status, new JsonObject { ["code"] = code, ["error"] = message });
        }

        private static int CompareValues(JsonNode x, JsonNode y)
        {
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }

            return x.GetValueKind() == JsonValueKind.Number && y.GetValueKind() == JsonValueKind.Number
                ? x.GetValue<double>().CompareTo(y.GetValue<double>())
                : string.CompareOrdinal(x.ToJsonString(), y.ToJsonString());
        }
    }
}
