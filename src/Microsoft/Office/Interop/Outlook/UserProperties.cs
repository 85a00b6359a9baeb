/*
 * COM collection of custom fields on an Outlook item, enumerable through IEnumerable. ReportPhish
 * adds a yes/no field with Add, then fetches it again by name through the default indexer to set
 * its Value.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.Office.Interop.Outlook;

    [ComImport]
    [Guid("0006303D-0000-0000-C000-000000000046")]
    public interface UserProperties : IEnumerable
    {
        /// <summary>
        /// Both optional arguments travel as VARIANTs; ReportPhish passes true for
        /// AddToFolderFields and olFormatYesNoTrueFalse as DisplayFormat.
        /// </summary>
        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserProperty Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] OlUserPropertyType Type, [Optional, In, MarshalAs(UnmanagedType.Struct)] object AddToFolderFields, [Optional, In, MarshalAs(UnmanagedType.Struct)] object DisplayFormat);

        [DispId(0)]
        UserProperty this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
	}
}
