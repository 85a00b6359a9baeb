using System.Linq;
using Microsoft.Office.Interop.Outlook;
using PhishNotify.Core;

namespace PhishNotify
{
    /// <summary>
    /// The class that Outlook creates and calls: it starts the controller with Outlook's state and
    /// answers the Report Phish button.
    /// </summary>
    public class ThisAddIn
    {
        private Application _application;
        private PhishController _controller;

        /// <summary>
        /// The Report Phish button's enabled state, read by the ribbon; true once the licence
        /// check succeeds.
        /// </summary>
        public bool ReportEnabled { get; private set; }

        public void Startup(Application application)
        {
            _application = application;
            _controller = new PhishController(application.Version, application.Session.CurrentUser.EmailAddress());
            application.ItemLoad += item => _controller.FixMessage(application, item);
            _controller.CheckLicense(application.Session.ExchangeConnectionMode, enabled => ReportEnabled = enabled);
        }

        public void ReportPhish()
        {
            _controller.ReportPhish(_application, _application.ActiveExplorer().Selection.OfType<MailItem>());
        }
    }
}
