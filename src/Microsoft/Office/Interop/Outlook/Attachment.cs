/*
 * COM view of an Outlook attachment with two members: SaveAsFile, which writes the attachment to
 * the given path, and the read-only FileName. Both strings cross as BSTR, and calls are dispatched
 * by DispId.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.Office.Interop.Outlook;

    [ComImport]
    [Guid("00063007-0000-0000-C000-000000000046")]
    public interface Attachment
    {
        [DispId(104)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveAsFile([In, MarshalAs(UnmanagedType.BStr)] string Path);

        [DispId(14084)]
        string FileName
        {
            [DispId(14084)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
	}
}
