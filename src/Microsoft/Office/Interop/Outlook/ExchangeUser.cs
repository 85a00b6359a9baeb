/*
 * Declares the COM view of an Exchange directory user; only its primary SMTP address is read,
 * which is what an EX-type sender resolves to.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport]
    [Guid("000630C9-0000-0000-C000-000000000046")]
    public interface ExchangeUser
    {
        [DispId(64245)]
        string PrimarySmtpAddress
        {
            [DispId(64245)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
