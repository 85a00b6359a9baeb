/*
 * Reports the sample message to the local service through PhishApiEndpoint.ReportPhish and checks
 * what it kept. By default only form fields are kept; AllowEMailUpload adds an uploaded .eml, and
 * its attachment is included only under AllowAttachments. An unresolvable sender is refused, and
 * MailItemToMIME dates an undated message with the time pinned by SystemTime.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Interop.Outlook;
using MimeKit;
using PhishNotify.Core;
using Stubs;
using Xunit;

namespace PhishNotify.Tests
{
    /// <summary>
    /// Begins behind the licence check, which the stand-in service always refuses: the test fills
    /// the settings that a successful check would give.
    /// </summary>
    public class ReportPhishTests : ServiceTests
    {
        private readonly OutlookApplication _outlook = new OutlookApplication("me@corp.example", OlExchangeConnectionMode.olCachedConnectedFull);
        private readonly PhishSettings _settings = new PhishSettings("16.0", "me@corp.example");

        private Task<OperationResult> Report(OutlookMailItem item)
        {
            return PhishApiEndpoint.ReportPhish(MailConversionTools._mailItemToEmailMessage(item, _outlook), _settings);
        }

        private MimeMessage Uploaded()
        {
            // Single fails unless exactly one report .eml is in Reports.
            return MimeMessage.Load(Directory.GetFiles(Reports, "report-*.eml").Single());
        }

        [Fact]
        public async Task ReportSendsTheFormFields()
        {
            Assert.Equal(OperationResult.Ok, await Report(_outlook.Receive("data/phish.eml")));
            var report = Assert.Single(Kept("report"));
            Assert.Equal("payroll@evil.example", report["from_email"]);
            Assert.Equal("Your bonus", report["subject"]);
            // Attachment names travel as one JSON array in a single field.
            Assert.Equal("[\"bonus.txt\"]", report["attachments"]);
            // Without AllowEMailUpload no file part is sent, so the service writes no .eml.
            Assert.Empty(Directory.GetFiles(Reports, "*.eml"));
        }

        [Fact]
        public async Task UploadKeepsTheBodyAndTheAttachment()
        {
            _settings.AllowEMailUpload = _settings.AllowAttachments = true;
            Assert.Equal(OperationResult.Ok, await Report(_outlook.Receive("data/phish.eml")));
            var eml = Uploaded();
            Assert.Contains("evil.example/a", eml.HtmlBody);
            Assert.Equal("bonus.txt", Assert.Single(eml.Attachments).ContentDisposition.FileName);
            Assert.Equal("spring sale", eml.Headers["X-Campaign"].Trim());
            // The message's own Date header is carried into the upload.
            Assert.Equal(new DateTimeOffset(2026, 12, 7, 9, 0, 0, TimeSpan.Zero), eml.Date);
        }

        [Fact]
        public async Task UploadWithoutAttachmentsLeavesThemOut()
        {
            _settings.AllowEMailUpload = true;
            Assert.Equal(OperationResult.Ok, await Report(_outlook.Receive("data/phish.eml")));
            Assert.Contains("evil.example/a", Uploaded().HtmlBody);
            Assert.Empty(Uploaded().Attachments);
        }

        [Fact]
        public async Task ReportWithoutSenderIsRefused()
        {
            var item = _outlook.Receive("data/phish.eml");
            item.SenderEmailType = "EX";
            item.SenderEmailAddress = "/o=corp/cn=nobody";
            // An EX sender with no Exchange user resolves to no address, and a report without a
            // sender is refused.
            Assert.Equal(OperationResult.InvalidParameters, await Report(item));
        }

        [Fact]
        public void DateFallsBackToThePinnedTime()
        {
            var now = new DateTimeOffset(2026, 1, 2, 3, 4, 5, TimeSpan.Zero);
            // SetNow pins the time used for a missing Date; finally restores the clock so later
            // tests are unaffected.
            SystemTime.SetNow(now);
            try
            {
                var path = Path.Combine(Reports, "undated.eml");
                // Replace matches the whole line with its CRLF; if the file's line differs, the
                // date stays and the assertion fails.
                File.WriteAllText(path, File.ReadAllText("data/phish.eml").Replace("Date: Mon, 7 Dec 2026 09:00:00 +0000\r\n", ""));
                // Convert gives a delegate taking a bool; called with false, it returns the raw
                // MIME bytes parsed below.
                var raw = MailItemToMIME.Convert(_outlook.Receive(path), _outlook)(false);
                Assert.Equal(now, MimeMessage.Load(new MemoryStream(raw)).Date);
            }
            finally
            {
                SystemTime.Reset();
            }
        }
    }
}
