namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// No members are called; it is only the target of MailItem.Move.
    /// </summary>
    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    public interface MAPIFolder
    {
    }
}
