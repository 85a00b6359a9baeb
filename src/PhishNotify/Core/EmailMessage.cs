/*
 * Carries one Outlook mail as plain values for later use, with its MIME form produced on demand
 * rather than stored.
 */
using System;
using System.Collections.Generic;

namespace PhishNotify.Core
{
    public class EmailMessage
    {
        public IEnumerable<string> ToEmail { get; set; }
        public string FromEmail { get; set; }
        public string FromName { get; set; }
        public string Subject { get; set; }
        public IEnumerable<string> AttachmentNames { get; set; }
        /// <summary>
        /// Passing true embeds the attachments, and each call rebuilds the bytes.
        /// </summary>
        public Func<bool, byte[]> RawMailContent { get; set; }
        public string HtmlContent { get; set; }
        public Dictionary<string, IEnumerable<string>> Headers { get; set; }
    }
}
