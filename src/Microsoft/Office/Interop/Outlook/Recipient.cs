/*
 * COM view of a message recipient that exposes only its AddressEntry, readable and writable as an
 * interface pointer under DispId 121; that entry in turn gives the address string or an
 * ExchangeUser.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Outlook;
namespace Microsoft.Office.Interop.Outlook
{
    [ComImport]
    [Guid("00063045-0000-0000-C000-000000000046")]
    public interface Recipient
    {
        [DispId(121)]
        AddressEntry AddressEntry
        {
            [DispId(121)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [DispId(121)]
            [param: MarshalAs(UnmanagedType.Interface)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

    }
}
