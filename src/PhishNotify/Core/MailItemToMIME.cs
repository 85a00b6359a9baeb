/*
 * Builds a MIME rendering of an Outlook MailItem: Convert returns a closure that, each time it is
 * called, assembles a MimeKit message from the sender, subject, date, copied transport headers and
 * both bodies, optionally saves attachments through a temporary directory, and serialises the
 * result to bytes. Headers come from the MailItemExtension lookup, and AttachmentPath keeps each
 * saved file inside that directory.
 */
using Microsoft.Office.Interop.Outlook;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PhishNotify.Core
{
	public static class MailItemToMIME
	{
        /// <summary>
        /// These are set from the mail item itself or by the new body, so copying them from the
        /// headers would write them twice.
        /// </summary>
        static List<String> _excludeHeaders = new List<String> { "From", "Subject", "Date", "Content-Type", "Content-Transfer-Encoding" };

        public static Func<bool, byte[]> Convert(MailItem mail, Application app)
        {
            return allowAttachments =>
            {
                MimeMessage message = new MimeMessage();

                var headers = mail.HeaderLookup();

                message.From.Add(
                    new MailboxAddress(mail.SenderName, mail.SenderEmailString(app))
                );
                message.Subject = mail.Subject ?? "";
                // A missing Date header gives an empty group, so FirstOrDefault yields null,
                // parsing fails and the current time is used; the lookup is case-sensitive, so
                // only "Date" matches.
                if (DateTimeOffset.TryParse(
                        headers["Date"].FirstOrDefault(), out DateTimeOffset date))
                {

                    message.Date = date;
                }
                else
                {
                    message.Date = SystemTime.Now();
                }

                // Excluded names are compared case-insensitively, and every remaining header,
                // repeats included, is added in its parsed order.
                headers.Where(hline => !_excludeHeaders.Any(
                                        eh => hline.Key.Equals(eh, StringComparison.InvariantCultureIgnoreCase))).ToList().ForEach(
                                            hline =>
                                            {
                                                headers[hline.Key].ToList().ForEach(
                                                        hvalue => message.Headers.Add(hline.Key, hvalue));
                                            });

                // With both bodies set, MimeKit makes a multipart/alternative body, which is
                // wrapped in multipart/mixed once attachments are added.
                var bodyBuilder = new BodyBuilder
                {
                    TextBody = mail.Body,
                    HtmlBody = mail.HTMLBody
                };

                if (allowAttachments)
                {
                    string tempDir = Path.Combine(Path.GetTempPath(), new Random(321).Next(0, int.MaxValue).ToString());
                    // grab attachments
                    mail.Attachments.OfType<Attachment>().ToList().ForEach(att =>
                    {
                        // The directory is only created when at least one attachment exists.
                        if (!Directory.Exists(tempDir))
                        {
                            Directory.CreateDirectory(tempDir);
                        }
                        string attFile = AttachmentPath(tempDir, att.FileName);
                        try
                        {
                            att.SaveAsFile(attFile);

                            // The content is read in while adding, so the file can be deleted
                            // straight after, and is deleted too when saving or adding throws.
                            bodyBuilder.Attachments.Add(attFile);
                        }
                        finally
                        {
                            File.Delete(attFile);
                        }
                    });
                    // Directory.Delete without recursion needs an empty directory, which the
                    // finally blocks above ensure once the loop completes.
                    if (Directory.Exists(tempDir))
                    {
                        Directory.Delete(tempDir);
                    }
                }

                message.Body = bodyBuilder.ToMessageBody();
                using (var mstream = new MemoryStream())
                {
                    message.WriteTo(mstream);
                    return mstream.ToArray();
                }
            };
        }

        /// <summary>
        /// Keeps only the final name component and rejects any result whose parent is not the base
        /// directory: "..\x.txt" becomes x.txt inside it, while an empty name or ".." resolves to
        /// the directory itself or to its parent and throws.
        /// </summary>
        private static string AttachmentPath(string dir, string fileName)
        {
            string baseDir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, Path.GetFileName(fileName ?? "")));
            if (!string.Equals(Path.GetDirectoryName(fullPath), baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid attachment file name: " + fileName);
            }
            return fullPath;
        }
   }
}
