/*
 * Declares the COM view of an Outlook window: its Session and its Selection, the items the user
 * has highlighted, which ThisAddIn enumerates and filters to MailItems when Report Phish is
 * clicked.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport]
    [Guid("00063003-0000-0000-C000-000000000046")]
    public interface Explorer
    {
        [DispId(61451)]
        NameSpace Session
        {
            [DispId(61451)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(8706)]
        Selection Selection
        {
            [DispId(8706)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
