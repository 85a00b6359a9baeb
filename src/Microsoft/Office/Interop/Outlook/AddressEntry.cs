/*
 * COM view of an Outlook address entry with two members: a read-write Address string marshaled as
 * BSTR, and GetExchangeUser, which returns an ExchangeUser interface. The runtime routes each call
 * to the Outlook object by its DispId under the interface Guid.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.Office.Interop.Outlook;

    [ComImport]
    [Guid("0006304B-0000-0000-C000-000000000046")]
    public interface AddressEntry
    {
        [DispId(12291)]
        string Address
        {
            [DispId(12291)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(12291)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64241)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ExchangeUser GetExchangeUser();
    }
}
