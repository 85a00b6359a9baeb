// A stand-in for the reporting service that PhishNotify talks to, on HttpListener: it refuses
// every licence key and keeps the reports and simulation ids it receives in a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MimeKit;
using Newtonsoft.Json;

namespace Stubs
{
    public class ReportingServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public ReportingServer(string prefix, string folder)
        {
            _listener.Prefixes.Add(prefix);
            _folder = folder;
        }

        public static void Main(string[] args)
        {
            new ReportingServer(args[0], args[1]).Start();
            Console.WriteLine("Listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Directory.CreateDirectory(_folder);
            _listener.Start();
            _listener.BeginGetContext(Answer, null);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Answer(IAsyncResult next)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(next);
            }
            catch (Exception)
            {
                return;
            }
            _listener.BeginGetContext(Answer, null);
            var request = context.Request;
            var path = request.HttpMethod == "POST" ? request.Url.AbsolutePath : "";
            context.Response.StatusCode =
                path == "/Outlook/connection" ? 401 :
                path == "/Outlook/reportPhishing" ? Keep("report", request, "from_email") :
                path == "/Outlook/reportSimulation" ? Keep("simulation", request, "phish_id") :
                404;
            context.Response.Close();
        }

        /// <summary>
        /// Reads a form or multipart/form-data body; a multipart file part (email_content) is kept
        /// byte for byte beside the fields.
        /// </summary>
        private int Keep(string kind, HttpListenerRequest request, string required)
        {
            var fields = new Dictionary<string, string>();
            byte[] file = null;
            if (request.ContentType.StartsWith("multipart/form-data"))
            {
                var body = (Multipart)MimeEntity.Load(ContentType.Parse(request.ContentType), request.InputStream);
                foreach (var part in body.OfType<MimePart>())
                {
                    var content = new MemoryStream();
                    part.Content.DecodeTo(content);
                    if (part.FileName != null)
                        file = content.ToArray();
                    else
                        fields[part.ContentDisposition.Parameters["name"]] = Encoding.UTF8.GetString(content.ToArray());
                }
            }
            else
            {
                var form = new StreamReader(request.InputStream).ReadToEnd();
                foreach (var pair in form.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
                    fields[WebUtility.UrlDecode(pair[0])] = WebUtility.UrlDecode(pair[1]);
            }
            if (!fields.TryGetValue(required, out var value) || value == "")
                return 400;

            var name = Path.Combine(_folder, kind + "-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(name + ".json", JsonConvert.SerializeObject(fields));
            if (file != null)
                File.WriteAllBytes(name + ".eml", file);
            Console.WriteLine(kind + (file != null ? " with .eml " : " ") + JsonConvert.SerializeObject(fields));
            return 200;
        }
    }
}
