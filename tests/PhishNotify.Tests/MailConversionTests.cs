/*
 * Checks the conversion of the sample message into an EmailMessage, including recipients from To
 * and Cc and raw headers. It also checks how SenderEmailString turns the sender into an SMTP
 * address for SMTP and EX senders.
 */
using Microsoft.Office.Interop.Outlook;
using PhishNotify.Core;
using Stubs;
using Xunit;

namespace PhishNotify.Tests
{
    public class MailConversionTests : ServiceTests
    {
        private readonly OutlookApplication _outlook = new OutlookApplication("me@corp.example", OlExchangeConnectionMode.olCachedConnectedFull);

        [Fact]
        public void MailItemToEmailMessageReadsTheItem()
        {
            var item = _outlook.Receive("data/phish.eml");
            var message = MailConversionTools._mailItemToEmailMessage(item, _outlook);

            Assert.Equal(new[] { "me@corp.example", "boss@corp.example" }, message.ToEmail);
            Assert.Equal("payroll@evil.example", message.FromEmail);
            Assert.Equal("Pay Roll", message.FromName);
            Assert.Equal("Your bonus", message.Subject);
            Assert.Equal(new[] { "bonus.txt" }, message.AttachmentNames);
            // A folded header keeps its CRLF and leading space; values are not unfolded.
            Assert.Equal(new[] { "spring\r\n sale" }, message.Headers["X-Campaign"]);
            Assert.Equal(2, item.Headers("Received").Length);
            // An absent header gives an empty array, not null.
            Assert.Empty(item.Headers("X-Absent"));
        }

        [Fact]
        public void SenderEmailStringResolvesExchangeSenders()
        {
            ((OutlookSession)_outlook.Session).ExchangeUsers["/o=corp/cn=payroll"] = "payroll@corp.example";
            var item = _outlook.Receive("data/phish.eml");
            // An EX address is looked up as an Exchange user: a known path gives its primary SMTP
            // address, and an unknown one gives null.
            item.SenderEmailType = "EX";
            item.SenderEmailAddress = "/o=corp/cn=payroll";
            Assert.Equal("payroll@corp.example", item.SenderEmailString(_outlook));

            item.SenderEmailAddress = "/o=corp/cn=nobody";
            Assert.Null(item.SenderEmailString(_outlook));

            item.SenderEmailType = "SMTP";
            // Single quotes around an SMTP address are stripped.
            item.SenderEmailAddress = "'payroll@evil.example'";
            Assert.Equal("payroll@evil.example", item.SenderEmailString(_outlook));
        }
    }
}
