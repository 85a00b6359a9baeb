/*
 * Names the three default folders used; the values must match Outlook's codes.
 */
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderInbox = 6,
        olFolderJunk = 23,
    }
}
