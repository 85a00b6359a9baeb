/*
 * Runs PhishController and PhishApiEndpoint against the local reporting service. The licence check
 * always reports false, with one error box unless the session is offline. A service that accepts
 * the connection but never answers yields NetworkError. A simulation report sends the data-id
 * found in the message's HTML.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Office.Interop.Outlook;
using PhishNotify.Core;
using Xunit;

namespace PhishNotify.Tests
{
    public class PhishApiEndpointTests : ServiceTests
    {
        [Theory]
        [InlineData(true, OlExchangeConnectionMode.olCachedConnectedFull, 1)]
        [InlineData(false, OlExchangeConnectionMode.olCachedConnectedFull, 1)]
        [InlineData(false, OlExchangeConnectionMode.olCachedOffline, 0)]
        public void CheckLicenseFailsWithAnErrorBoxUnlessOffline(bool listening, OlExchangeConnectionMode mode, int boxes)
        {
            // Stopping the service makes the request fail on the network rather than be refused;
            // the result is false either way.
            if (!listening)
                Service.Stop();
            var licensed = new TaskCompletionSource<bool>();
            using (var shown = new Boxes())
            {
                new PhishController("16.0", "me@corp.example").CheckLicense(mode, licensed.SetResult);
                // The callback completes the task; the 20-second bound turns a missing callback
                // into a failure instead of a hang.
                Assert.True(licensed.Task.Wait(20000));
                Assert.False(licensed.Task.Result);
                Assert.Equal(boxes, shown.Count);
            }
        }

        /// <summary>
        /// A service that takes the connection and never answers: HttpClient gives up after its
        /// 100 seconds.
        /// </summary>
        [Fact]
        public async Task SettingsRequestThatTimesOutIsANetworkError()
        {
            Service.Stop();
            // Binds the port from PHISHNOTIFY_API_URL, so the request connects but never gets a
            // reply.
            var silent = new TcpListener(IPAddress.Loopback, new Uri(Environment.GetEnvironmentVariable("PHISHNOTIFY_API_URL")).Port);
            // ReuseAddress lets the port be bound again right after the service released it.
            silent.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            silent.Start();
            try
            {
                Assert.Equal(OperationResult.NetworkError, await PhishApiEndpoint.GetSettings(new PhishSettings("16.0", "me@corp.example")));
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public async Task ReportTestPhishSendsTheSimulationId()
        {
            var html = "<p>Quarterly bonus</p><img id=\"siq-image\" data-id=\"sim-7\" src=\"t.png\">";
            var phishId = new PhishController("16.0", "me@corp.example")._phishTestId(new EmailMessage { HtmlContent = html });

            Assert.Equal(OperationResult.Ok, await PhishApiEndpoint.ReportTestPhish("", phishId));
            Assert.Equal("sim-7", Assert.Single(Kept("simulation"))["phish_id"]);
            Assert.Equal(OperationResult.InvalidParameters, await PhishApiEndpoint.ReportTestPhish("", null));
        }
    }
}
