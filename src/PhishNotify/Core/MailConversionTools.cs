/*
 * Copies an Outlook MailItem's recipients, sender, subject, attachment names, HTML body and parsed
 * headers into an EmailMessage.
 */
using Microsoft.Office.Interop.Outlook;
using System.Linq;
using System;

namespace PhishNotify.Core
{
    public static class MailConversionTools
    {
	    public static EmailMessage _mailItemToEmailMessage(MailItem mailItem, Application app)
	    {
            // ToEmail and AttachmentNames stay deferred LINQ queries over the live COM
            // collections, so they read Outlook only when enumerated.
            return new EmailMessage
            {
                ToEmail = mailItem.Recipients.OfType<Recipient>().Select(r => r.EmailAddress()),
                FromEmail = mailItem.SenderEmailString(app),
                FromName = mailItem.SenderName,
                Subject = mailItem.Subject ?? "",
                AttachmentNames = mailItem.Attachments.OfType<Attachment>().Select(a => a.FileName),
                RawMailContent = MailItemToMIME.Convert(mailItem, app),
                HtmlContent = mailItem.HTMLBody,
                Headers = mailItem.HeaderLookup().ToDictionary(
                    pair => pair.Key,
                    pair => pair.AsEnumerable()
                )
            };
        }
    }
}
