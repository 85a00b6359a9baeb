using Microsoft.Office.Interop.Outlook;
using System.Linq;
using System;

namespace PhishNotify.Core
{
    public static class MailConversionTools
    {
	    public static EmailMessage _mailItemToEmailMessage(Microsoft.Office.Interop.Outlook.MailItem o, Application app)
	    {
            // ToEmail and AttachmentNames are lazy queries over the mail item, so they read the
            // mail item again each time they are enumerated.
            return new EmailMessage
            {
                ToEmail = o.Recipients.OfType<Recipient>().Select(r => r.EmailAddress()),
                FromEmail = o.SenderEmailString(app),
                FromName = o.SenderName,
                Subject = o.Subject ?? "",
                AttachmentNames = o.Attachments.OfType<Attachment>().Select(a => a.FileName),
                RawMailContent = MailItemToMIME.Convert(o, app),
                HtmlContent = o.HTMLBody,
                Headers = o.HeaderLookup().ToDictionary(
                    pair => pair.Key,
                    pair => o.HeaderLookup()[pair.Key].AsEnumerable()
                )
            };
        }
    }
}
