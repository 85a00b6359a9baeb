/*
 * Sends the add-in's POST requests to a reporting server and turns each HTTP status into an
 * OperationResult. GetSettings posts the user's key, address and version strings, then copies the
 * returned JSON settings into the given PhishSettings object. ReportTestPhish and ReportPhish send
 * reports; ReportPhish uploads the raw message as a multipart file only when the server settings
 * allow it. Each request helper returns a (status code, body) tuple. Failures are turned into the
 * -1 code, which _codeToResult maps to NetworkError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;

using Newtonsoft.Json;
using System.IO;

namespace PhishNotify.Core {
    public static class PhishApiEndpoint {

        public static async Task<OperationResult> GetSettings(PhishSettings settings) {
            // get new settings from website
            var res = await _makePOSTRequest("Outlook/connection", new Dictionary<string, string>() {
                { "key", settings.Key },
                { "email", settings.EMail },
                { "outlook_version", settings.OutlookVersion },
                { "os_version", settings.OSVersion },
                { "plugin_version", settings.PluginVersion },
            });
            // A non-200 result returns here before any parsing, so the settings object is left
            // unchanged.
            var result = _codeToResult(res.Item1);
            if (result != OperationResult.Ok)
                return result;
            // Only the last line of the body is parsed as JSON; for example, a body of
            // "notice\n{...}" parses just "{...}".
            var responseBody = _parseResponse(res.Item2.Split('\n').Last());

            // fill in settings object
            settings.ID = responseBody.settings.id;
            settings.PhishDetectMessage = responseBody.settings.phish_detected_message;
            settings.ReportEmailMessage = responseBody.settings.report_email_message;
            settings.MultiSubmitMessage = responseBody.settings.multi_submit_message;
            settings.AllowEMailUpload = responseBody.settings.allow_email_upload;
            settings.AllowAttachments = responseBody.settings.allow_attachments;
            // A missing or null total_storage_mb becomes 0, and a null remove_links below becomes
            // false.
            settings.TotalStorageMB = responseBody.settings.total_storage_mb ?? 0;
            settings.EmailAction = responseBody.settings.email_action;
            settings.RemoveLinks = responseBody.settings.remove_links ?? false;

            return OperationResult.Ok;
        }

        public static async Task<OperationResult> ReportTestPhish(string key, string phishId) {
            // send POST request to the server
            var res = await _makePOSTRequest("Outlook/reportSimulation", new Dictionary<string, string>() {
                { "key", key },
                { "phish_id", phishId }
            });

            return _codeToResult(res.Item1);
        }


        /// <summary>
        /// The Where filter after the dictionary drops every entry whose value is null. An empty
        /// attachment list therefore omits the "attachments" key entirely instead of sending "[]".
        /// </summary>
        public static async Task<OperationResult> ReportPhish(EmailMessage msg, PhishSettings settings) {
            // all parameters to be sent
            var parameters = new Dictionary<string, string>() {
                { "key", settings.Key },
                { "to_email", settings.EMail },
                { "from_email", msg.FromEmail },
                { "from_name", msg.FromName },
                { "subject", msg.Subject },
                { "attachments", msg.AttachmentNames.Any() ? JsonConvert.SerializeObject(msg.AttachmentNames) : null },
            }.Where(pair => pair.Value != null).ToDictionary(pair => pair.Key, pair => pair.Value);

            // send POST request to the server
            var res = settings.AllowEMailUpload ?
                (await _makePOSTFileRequest("Outlook/reportPhishing", parameters, msg.RawMailContent(settings.AllowAttachments))) :
                (await _makePOSTRequest("Outlook/reportPhishing", parameters));

            return _codeToResult(res.Item1);
        }



        /// <summary>
        /// Maps HTTP status codes to results: for example, 404 gives UnknownPhisihingId and 500
        /// falls to Unknown. The -1 case is the value the request helpers return when they catch an
        /// exception.
        /// </summary>
        private static OperationResult _codeToResult(int code) {
            switch (code) {
                case 200:
                    return OperationResult.Ok;
                case 400:
                    return OperationResult.InvalidParameters;
                case 401:
                    return OperationResult.InvalidKey;
                case 404:
                    return OperationResult.UnknownPhisihingId;
                case -1:
                    return OperationResult.NetworkError;

                default:
                    return OperationResult.Unknown;
            }
        }

        private static async Task<Tuple<int, string>> _makePOSTRequest(string command, Dictionary<string, string> values) {
            using (var client = new HttpClient()) {
                var content = new MyFormUrlEncodedContent(values);
                await content.ReadAsStringAsync();
                try {
                    // A failed request and a timed-out one (TaskCanceledException) become -1 here,
                    // while the file upload variant catches every exception.
                    return await _parseResponse(await client.PostAsync(
                        new Uri(_apiEndpointUrl + command),
                        content));
                } catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException) {
                    return Tuple.Create(-1, e.Message);
                }
            }
        }

        /// <summary>
        /// Every form value becomes its own string part. The message bytes are added last as a file
        /// part named "email_content" with the file name "email_content.eml".
        /// </summary>
        private static async Task<Tuple<int, string>> _makePOSTFileRequest(string command, Dictionary<string, string> values, byte[] mainContent) {
            using (var client = new HttpClient()) {
                using (var content = new MultipartFormDataContent()) {
                    // add all other parameters
                    values.ToList().ForEach(kv => content.Add(new StringContent(kv.Value), "\"" + kv.Key + "\""));
                    // add email content
                    content.Add(new StreamContent(new MemoryStream(mainContent)), "email_content", "email_content.eml");

                    try {
                        using (var response = await client.PostAsync(
                            new Uri(_apiEndpointUrl + command),
                            content)) {
                            // The response is disposed after _parseResponse has read its body.
                            return await _parseResponse(response);
                        }
                    } catch (Exception e) {
                        return Tuple.Create(-1, e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the query string by joining key=value pairs with "&amp;" as given, so {a:1, b:2}
        /// gives "?a=1&amp;b=2". Exceptions from GetAsync are not caught here.
        /// </summary>
        private static async Task<Tuple<int, string>> _makeGETRequest(string command, Dictionary<string, string> values) {
            using (var client = new HttpClient()) {
                var url = string.Join("&", values
                    .Select(pair => string.Join("=", pair.Key, pair.Value)));

                return await _parseResponse(await client.GetAsync(
                    new Uri(_apiEndpointUrl + command + "?" + url)));
            }
        }

        /// <summary>
        /// The body is read only for a 200 status; any other status yields an empty string together
        /// with the numeric code.
        /// </summary>
        private static async Task<Tuple<int, string>> _parseResponse(HttpResponseMessage response) {
            // Converting the enum gives its numeric value, for example NotFound becomes 404.
            var resCode = Convert.ToInt32(response.StatusCode);
            var resHttpBody = "";

            // if response OK - parse the body
            if (response.StatusCode == HttpStatusCode.OK) {
                resHttpBody = await response.Content.ReadAsStringAsync();
            }

            return Tuple.Create(resCode, resHttpBody);
        }

        /// <summary>
        /// Returns a dynamic JSON object, so GetSettings reads fields such as settings.id by name
        /// at run time.
        /// </summary>
        private static dynamic _parseResponse(string responseString) {
            return JsonConvert.DeserializeObject(responseString);
        }


        /// <summary>
        /// The base address is read once, when the type is initialised, and falls back to the
        /// default. Command paths are appended directly, so the base must end with "/".
        /// </summary>
        private static readonly string _apiEndpointUrl = Environment.GetEnvironmentVariable("PHISHNOTIFY_API_URL") ?? "https://reporting.example/";

    }
}
