using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using PhishNotify.Core;
using Stubs;
using Xunit;

namespace PhishNotify.Tests
{
    /// <summary>
    /// Begins behind the licence check, which the stand-in service always refuses: the controller
    /// gets the settings that a successful check would have kept.
    /// </summary>
    public class FixMessageTests : ServiceTests
    {
        private readonly OutlookApplication _outlook = new OutlookApplication("me@corp.example", OlExchangeConnectionMode.olCachedConnectedFull);

        private OutlookMailItem FixedItem(bool removeLinks, bool reported)
        {
            var controller = new PhishController("16.0", "me@corp.example");
            // GetField returns null once the field is renamed, and SetValue then throws
            // NullReferenceException, failing every test here.
            typeof(PhishController).GetField("_lastSettings", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(controller, new PhishSettings("16.0", "me@corp.example") { RemoveLinks = removeLinks });
            var item = _outlook.Receive("data/phish.eml");
            if (reported)
                item.UserProperties.Add("siq-phish-reported", OlUserPropertyType.olYesNo, true, OlFormatYesNo.olFormatYesNoTrueFalse).Value = true;
            controller.FixMessage(_outlook, item);
            return item;
        }

        [Fact]
        public void ReportedMessageLosesItsLinks()
        {
            var item = FixedItem(removeLinks: true, reported: true);
            Assert.DoesNotContain("href", item.HTMLBody);
            // The anchor's text remains; only the href attribute is removed.
            Assert.Contains(">here</a>", item.HTMLBody);
            Assert.True(item.Saved);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void OtherMessagesStayAsTheyAre(bool removeLinks, bool reported)
        {
            var item = FixedItem(removeLinks, reported);
            Assert.Contains("href=\"http://evil.example/a\"", item.HTMLBody);
            Assert.Contains("href=\"http://evil.example/b\"", item.HTMLBody);
            Assert.False(item.Saved);
        }
    }
}
