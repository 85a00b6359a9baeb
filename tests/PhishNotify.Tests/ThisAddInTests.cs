/*
 * Starts the add-in against a stub Outlook with two selected copies of one message, lets Boxes
 * close every box it shows, and checks that a report attempt then sends the service nothing,
 * leaves both items in the Inbox and flags neither.
 */
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Stubs;
using Xunit;

namespace PhishNotify.Tests
{
    public class ThisAddInTests : ServiceTests
    {
        [Fact]
        public void RefusedLicenceReportsNothing()
        {
            var outlook = new OutlookApplication("me@corp.example", OlExchangeConnectionMode.olCachedConnectedFull);
            var items = new[] { outlook.Receive("data/phish.eml"), outlook.Receive("data/phish.eml") };
            outlook.Explorer.Selection.AddRange(items);
            var addIn = new ThisAddIn();
            using (var shown = new Boxes())
            {
                addIn.Startup(outlook);
                // One box at a time: the licence check's first, as a user would answer it.
                for (int i = 0; i < 200 && shown.Count < 1; i++)
                    Thread.Sleep(50);
                addIn.ReportPhish();
                // Two: the licence box from startup, plus one shown during this report attempt.
                Assert.Equal(2, shown.Count);
            }

            Assert.False(addIn.ReportEnabled);
            Assert.Empty(Kept("report"));
            foreach (var item in items)
            {
                Assert.Equal("Inbox", item.Folder.Name);
                Assert.Null(item.UserProperties["siq-phish-reported"]);
            }
        }
    }
}
