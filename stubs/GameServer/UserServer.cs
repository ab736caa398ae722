// Stand-in for the game's server (the users API that src/TeldeVio/Server.cs posts to): a small HTTP server on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Answers POST .../users/checkSocial (the user with that social id and type, or 404) and
    /// .../users/registerSocial (stores the user under a new "_id"). Replies are
    /// {"success": true, "data": user} or {"success": false, "error": {"status", "code"}}.
    /// Users are kept in memory, and in users.json when a data folder is given.
    /// </summary>
    public class UserServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _file;
        private readonly JsonArray _users = new JsonArray();

        public UserServer(int port, string dataFolder)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            if (!string.IsNullOrEmpty(dataFolder))
            {
                Directory.CreateDirectory(dataFolder);
                _file = Path.Combine(dataFolder, "users.json");
                if (File.Exists(_file))
                {
                    _users = JsonNode.Parse(File.ReadAllText(_file)).AsArray();
                }
            }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        // One request at a time, so the users need no lock.
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                int status;
                JsonObject reply;
                try
                {
                    reply = Answer(context.Request, out status);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    status = 400;
                    reply = Error(400, 406);
                }
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + status);
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JsonObject Answer(HttpListenerRequest request, out int status)
        {
            string path = request.Url.AbsolutePath;
            JsonObject body = JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()).AsObject();
            status = 404;
            if (request.HttpMethod != "POST")
            {
                return Error(404, 1);
            }
            if (path.EndsWith("/users/checkSocial"))
            {
                foreach (JsonNode user in _users)
                {
                    if ((string)user["_socialId"] == (string)body["socialId"] && (int)user["_socialType"] == (int)body["socialType"])
                    {
                        status = 200;
                        return Data(user.DeepClone());
                    }
                }
                return Error(404, 1);
            }
            if (path.EndsWith("/users/registerSocial"))
            {
                JsonObject user = new JsonObject
                {
                    ["_id"] = Guid.NewGuid().ToString("N"),
                    ["_socialId"] = (string)body["_socialId"],
                    ["_socialType"] = (int)body["_socialType"],
                    ["name"] = (string)body["name"],
                    ["surname"] = (string)body["surname"],
                    ["nickname"] = (string)body["nickname"],
                    ["email"] = (string)body["email"]
                };
                _users.Add(user);
                if (_file != null)
                {
                    File.WriteAllText(_file, _users.ToJsonString());
                }
                status = 201;
                return Data(user.DeepClone());
            }
            return Error(404, 1);
        }

        private static JsonObject Data(JsonNode user)
        {
            return new JsonObject { ["success"] = true, ["data"] = user };
        }

        private static JsonObject Error(int status, int code)
        {
            return new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["status"] = status, ["code"] = code } };
        }
    }
}
