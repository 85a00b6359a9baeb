namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport]
    [Guid("00063034-0000-0000-C000-000000000046")]
    public interface MailItem
    {
        [DispId(55)]
        string Subject
        {
            [DispId(55)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3098)]
        string SenderName
        {
            [DispId(3098)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Its form follows SenderEmailType: a plain address for "SMTP", or an Exchange directory
        /// path for "EX". SenderEmailString turns a directory path into the Exchange user's primary
        /// SMTP address, or into null when there is no such user.
        /// </summary>
        [DispId(3103)]
        string SenderEmailAddress
        {
            [DispId(3103)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3102)]
        string SenderEmailType
        {
            [DispId(3102)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Writable so that links can be stripped in place; the new HTML lasts only once Save is
        /// called.
        /// </summary>
        [DispId(62468)]
        string HTMLBody
        {
            [DispId(62468)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(62468)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(37120)]
        string Body
        {
            [DispId(37120)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(63508)]
        Recipients Recipients
        {
            [DispId(63508)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(63509)]
        Attachments Attachments
        {
            [DispId(63509)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(63510)]
        UserProperties UserProperties
        {
            [DispId(63510)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Reads raw MAPI properties by schema name, such as the transport message headers that
        /// hold the received header lines.
        /// </summary>
        [DispId(64253)]
        PropertyAccessor PropertyAccessor
        {
            [DispId(64253)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(61512)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Save();

        /// <summary>
        /// Returns the moved item.
        /// </summary>
        [DispId(61492)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Move([In, MarshalAs(UnmanagedType.Interface)] MAPIFolder DestFldr);

        [DispId(61514)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Delete();
    }
}
