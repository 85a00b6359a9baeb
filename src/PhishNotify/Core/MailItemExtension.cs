/*
 * Extension helpers that read sender and recipient addresses as SMTP strings and parse a
 * MailItem's raw transport header block into a case-sensitive lookup.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PhishNotify.Core
{
    public static class MailItemExtension
    {
        /// <summary>
        /// A header matches only if it ends in CRLF, and folded lines stay in the value, so
        /// "Subject: Hi\r\n there\r\n" yields "Hi\r\n there".
        /// </summary>
        const String HeaderRegex = @"^(?<header_key>[-A-Za-z0-9]+)(?<seperator>:[ \t]*)(?<header_value>([^\r\n]|\r\n[ \t]+)*)(?<terminator>\r\n)";
	    const String TransportMessageHeadersSchema = @"http://schemas.microsoft.com/mapi/proptag/0x007D001E";

	    public static string SenderEmailString(this MailItem m, Application app)
	    {
            // Exchange senders carry an internal address, so it is resolved through MAPI to the
            // primary SMTP address, or to null when no Exchange user is found.
            if (m.SenderEmailType.ToLower() == "ex")               // Exchange
            {
                AddressEntry senderAddyEntry = app.GetNamespace("MAPI").CreateRecipient(m.SenderEmailAddress).AddressEntry;
                return senderAddyEntry.GetExchangeUser()?.PrimarySmtpAddress;

            }
            return m.SenderEmailAddress.Replace("'", "");           
	    }

        public static string EmailAddress(this Recipient r)
        {
            // Falls back to the entry's own address when it is not an Exchange user.
            return r.AddressEntry.GetExchangeUser()?.PrimarySmtpAddress ?? r.AddressEntry.Address;
        }

        public static string[] Headers(this MailItem mailItem, string name)	    {
            var lookup = mailItem.HeaderLookup();
            if (!lookup.Contains(name))
                return new string[0];

            return lookup[name].ToArray();
	    }

        public static ILookup<string, string> HeaderLookup(this MailItem mailItem)
        {
            return
        (
            from Match h
            in Regex.Matches(mailItem.HeaderString(), HeaderRegex, RegexOptions.Multiline)
            select h
        ).ToLookup(h =>  h.Groups["header_key"].Value, h => h.Groups["header_value"].Value);
        } 
  
        public static string HeaderString(this MailItem mailItem)
        {
            return (string)mailItem.PropertyAccessor.GetProperty(TransportMessageHeadersSchema);
        }
    }
}
