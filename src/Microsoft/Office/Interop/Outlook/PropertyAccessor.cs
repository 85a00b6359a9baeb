/*
 * Declares the COM accessor for raw MAPI properties; GetProperty takes a schema name, such as a
 * proptag URL, and returns a VARIANT as object.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport]
    [Guid("0006302D-0000-0000-C000-000000000046")]
    public interface PropertyAccessor
    {
        [DispId(64251)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In, MarshalAs(UnmanagedType.BStr)] string SchemaName);
    }
}
