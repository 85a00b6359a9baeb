/*
 * Declares the COM view of the Outlook session: the signed-in user, whose address goes to the
 * controller, and the Exchange connection mode passed to the licence check. It also gives
 * recipient lookup by name and the default folders listed in OlDefaultFolders.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport]
    [Guid("00063002-0000-0000-C000-000000000046")]
    public interface NameSpace
    {
        [DispId(8449)]
        Recipient CurrentUser
        {
            [DispId(8449)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// In olCachedOffline the licence check fails without showing an error box, as
        /// PhishApiEndpointTests expects.
        /// </summary>
        [DispId(64193)]
        OlExchangeConnectionMode ExchangeConnectionMode
        {
            [DispId(64193)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(8458)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Recipient CreateRecipient([In, MarshalAs(UnmanagedType.BStr)] string RecipientName);

        [DispId(8459)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MAPIFolder GetDefaultFolder([In] OlDefaultFolders FolderType);
    }
}
