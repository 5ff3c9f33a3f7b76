// Stand-in for the login service, which can't be had here: GET {prefix}profile answers 200 with the
// profile that sessions.json holds for the value of the SSO cookie, and 401 for any other request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace LoginApi
{
    public static class Program
    {
        /// <summary>
        /// Usage: LoginApi [prefix] [cookie name]
        /// </summary>
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/api/";
            Start(prefix, args.Length > 1 ? args[1] : "OBMENOWebSSO");
            Console.WriteLine("Login service stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on the prefix and answers requests on a background thread.
        /// </summary>
        public static void Start(string prefix, string cookieName)
        {
            var sessions = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sessions.json"))).RootElement;
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    var request = context.Request;
                    var cookie = request.Cookies[cookieName];
                    JsonElement profile;
                    if (request.HttpMethod == "GET" && request.Url.AbsolutePath == new Uri(prefix).AbsolutePath + "profile"
                        && cookie != null && sessions.TryGetProperty(cookie.Value, out profile))
                    {
                        var body = Encoding.UTF8.GetBytes(profile.GetRawText());
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
                    }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
