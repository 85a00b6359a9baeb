namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The handler of ItemLoad gets the loaded item as an object.
    /// </summary>
    public delegate void ApplicationEvents_11_ItemLoadEventHandler(object Item);

    [ComImport]
    [Guid("00063001-0000-0000-C000-000000000046")]
    public interface Application
    {
        [DispId(278)]
        string Version
        {
            [DispId(278)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(61451)]
        NameSpace Session
        {
            [DispId(61451)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(272)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        NameSpace GetNamespace([In, MarshalAs(UnmanagedType.BStr)] string Type);

        /// <summary>
        /// ReportPhish enumerates this explorer's Selection and keeps only the MailItem entries, so
        /// items of other types are skipped.
        /// </summary>
        [DispId(273)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Explorer ActiveExplorer();

        /// <summary>
        /// Raised from the source interface ApplicationEvents_11 (0006302C).
        /// </summary>
        [DispId(64423)]
        event ApplicationEvents_11_ItemLoadEventHandler ItemLoad;
    }
}
