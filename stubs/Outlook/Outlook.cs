// A stand-in for Outlook: it implements the Outlook interfaces that PhishNotify calls over .eml
// files read with MimeKit, and hosts the add-in as Outlook does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using MimeKit;
using PhishNotify;
using Application = Microsoft.Office.Interop.Outlook.Application;

namespace Stubs
{
    public class OutlookApplication : Application
    {
        public OutlookApplication(string user, OlExchangeConnectionMode mode)
        {
            Session = new OutlookSession(user, mode);
            Explorer = new OutlookExplorer { Session = Session };
        }

        /// <summary>
        /// `Outlook.exe [--mode olCachedOffline] --user me@corp.example a.eml b.eml`: puts the
        /// messages in the Inbox, starts the add-in, loads and selects them, clicks Report Phish and
        /// prints what became of them.
        /// </summary>
        public static void Main(string[] args)
        {
            var mode = OlExchangeConnectionMode.olCachedConnectedFull;
            string user = null;
            var files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--mode")
                    mode = (OlExchangeConnectionMode)Enum.Parse(typeof(OlExchangeConnectionMode), args[++i]);
                else if (args[i] == "--user")
                    user = args[++i];
                else
                    files.Add(args[i]);
            }

            WindowsFormsSynchronizationContext.AutoInstall = false;
            var outlook = new OutlookApplication(user, mode);
            var items = files.Select(outlook.Receive).ToList();
            var addIn = new ThisAddIn();
            addIn.Startup(outlook);
            items.ForEach(outlook.Load);
            outlook.Explorer.Selection.AddRange(items);
            // The user answers the licence check's box, if one shows, before clicking: two boxes
            // at once crash Mono's drawing.
            for (int i = 0; i < 50 && System.Windows.Forms.Application.OpenForms.Count == 0; i++)
                Thread.Sleep(100);
            WaitForBoxes();
            addIn.ReportPhish();
            WaitForBoxes();

            foreach (var item in items)
                Console.WriteLine("{0} | {1} | reported: {2}", item.Subject, item.Folder.Name,
                    item.UserProperties["siq-phish-reported"]?.Value ?? false);
            Console.WriteLine("Report Phish enabled: " + addIn.ReportEnabled);
        }

        private static void WaitForBoxes()
        {
            while (System.Windows.Forms.Application.OpenForms.Count > 0)
                Thread.Sleep(100);
        }

        public OutlookExplorer Explorer { get; }
        /// <summary>
        /// Version is fixed here, whereas Outlook reports the version of the running installation.
        /// </summary>
        public string Version => "16.0.0.0";
        public NameSpace Session { get; }
        public event ApplicationEvents_11_ItemLoadEventHandler ItemLoad;

        /// <summary>
        /// Type is ignored here and the session comes back for any string, whereas Outlook supports
        /// only "MAPI".
        /// </summary>
        public NameSpace GetNamespace(string Type) => Session;
        public Explorer ActiveExplorer() => Explorer;

        /// <summary>
        /// Delivers an .eml file to the Inbox.
        /// </summary>
        public OutlookMailItem Receive(string path) => new OutlookMailItem(path, (OutlookSession)Session);

        public void Load(OutlookMailItem item) => ItemLoad?.Invoke(item);
    }

    public class OutlookExplorer : Explorer
    {
        public NameSpace Session { get; set; }
        public OutlookItems<MailItem> Selection { get; } = new OutlookItems<MailItem>();
        Selection Explorer.Selection => Selection;
    }

    public class OutlookItems<T> : List<T>, Selection, Recipients, Attachments
    {
        public OutlookItems(IEnumerable<T> items = null) : base(items ?? new T[0]) { }
    }

    public class OutlookSession : NameSpace
    {
        public OutlookSession(string user, OlExchangeConnectionMode mode)
        {
            CurrentUser = new OutlookRecipient(user, null);
            ExchangeConnectionMode = mode;
        }

        /// <summary>
        /// The Exchange directory: each Exchange user's address and primary SMTP address.
        /// </summary>
        public Dictionary<string, string> ExchangeUsers { get; } = new Dictionary<string, string>();
        public Dictionary<OlDefaultFolders, OutlookFolder> Folders { get; } = new Dictionary<OlDefaultFolders, OutlookFolder>
        {
            { OlDefaultFolders.olFolderInbox, new OutlookFolder("Inbox") },
            { OlDefaultFolders.olFolderJunk, new OutlookFolder("Junk Email") },
            { OlDefaultFolders.olFolderDeletedItems, new OutlookFolder("Deleted Items") },
        };
        public Recipient CurrentUser { get; }
        public OlExchangeConnectionMode ExchangeConnectionMode { get; }

        public Recipient CreateRecipient(string RecipientName) =>
            new OutlookRecipient(RecipientName, ExchangeUsers.TryGetValue(RecipientName, out var smtp) ? smtp : null);

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => Folders[FolderType];
    }

    public class OutlookFolder : MAPIFolder
    {
        public OutlookFolder(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A recipient and its address entry; it is an Exchange user when it has a primary SMTP
    /// address.
    /// </summary>
    public class OutlookRecipient : Recipient, AddressEntry, ExchangeUser
    {
        public OutlookRecipient(string address, string primarySmtpAddress)
        {
            Address = address;
            PrimarySmtpAddress = primarySmtpAddress;
        }

        /// <summary>
        /// Setting AddressEntry does nothing here, while in Outlook the property is writable.
        /// </summary>
        public AddressEntry AddressEntry { get => this; set { } }
        public string Address { get; set; }
        public string PrimarySmtpAddress { get; }

        public ExchangeUser GetExchangeUser() => PrimarySmtpAddress == null ? null : this;
    }

    public class OutlookMailItem : MailItem, PropertyAccessor
    {
        private const string TransportMessageHeaders = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";
        private readonly OutlookSession _session;
        private readonly string _headers;

        public OutlookMailItem(string path, OutlookSession session)
        {
            _session = session;
            Folder = session.Folders[OlDefaultFolders.olFolderInbox];
            var text = File.ReadAllText(path);
            var end = text.IndexOf("\r\n\r\n");
            _headers = end < 0 ? text : text.Substring(0, end + 2);

            var message = MimeMessage.Load(path);
            var from = message.From.Mailboxes.FirstOrDefault();
            Subject = message.Subject;
            SenderName = from?.Name;
            SenderEmailAddress = from?.Address;
            Body = message.TextBody ?? "";
            HTMLBody = message.HtmlBody ?? "<html><body><pre>" + WebUtility.HtmlEncode(Body) + "</pre></body></html>";
            Recipients = new OutlookItems<Recipient>(message.To.Mailboxes.Concat(message.Cc.Mailboxes)
                .Select(m => new OutlookRecipient(m.Address, null)));
            Attachments = new OutlookItems<Attachment>(message.Attachments.OfType<MimePart>()
                .Select(p => new OutlookAttachment(p)));
        }

        public OutlookFolder Folder { get; private set; }
        public bool Saved { get; private set; }
        public string Subject { get; }
        public string SenderName { get; }
        public string SenderEmailAddress { get; set; }
        public string SenderEmailType { get; set; } = "SMTP";
        public string HTMLBody { get; set; }
        public string Body { get; }
        public Recipients Recipients { get; }
        public Attachments Attachments { get; }
        public UserProperties UserProperties { get; } = new OutlookUserProperties();
        public PropertyAccessor PropertyAccessor => this;

        /// <summary>
        /// Only the transport headers schema name is answered here, and any other name throws
        /// ArgumentException. Outlook instead reads the named property from the item.
        /// </summary>
        public object GetProperty(string SchemaName) => SchemaName == TransportMessageHeaders
            ? _headers
            : throw new ArgumentException("No such property: " + SchemaName);

        /// <summary>
        /// Save here only sets the Saved flag and writes nothing, whereas Outlook stores the item's
        /// changes.
        /// </summary>
        public void Save() => Saved = true;

        public object Move(MAPIFolder DestFldr)
        {
            Folder = (OutlookFolder)DestFldr;
            return this;
        }

        /// <summary>
        /// Delete here always moves the item to Deleted Items, whereas Outlook deletes permanently
        /// an item that is already there.
        /// </summary>
        public void Delete() => Folder = _session.Folders[OlDefaultFolders.olFolderDeletedItems];
    }

    public class OutlookAttachment : Attachment
    {
        private readonly MimePart _part;

        public OutlookAttachment(MimePart part)
        {
            _part = part;
        }

        public string FileName => _part.FileName;

        public void SaveAsFile(string Path)
        {
            using (var file = File.Create(Path))
                _part.Content.DecodeTo(file);
        }
    }

    public class OutlookUserProperties : List<OutlookUserProperty>, UserProperties
    {
        /// <summary>
        /// Type and the two display arguments are ignored here, whereas Outlook uses Type as the
        /// property's data type.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            var property = new OutlookUserProperty { Name = Name };
            Add(property);
            return property;
        }

        public UserProperty this[object Index] => Find(p => p.Name == (string)Index);
    }

    public class OutlookUserProperty : UserProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
