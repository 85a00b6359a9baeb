namespace Microsoft.Office.Interop.Outlook
{
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Value is the default member, dispatch id 0. It is marshalled as a VARIANT, so the boolean
    /// set in ReportPhish passes through.
    /// </summary>
    [ComImport]
    [DefaultMember("Value")]
    [Guid("00063042-0000-0000-C000-000000000046")]
    public interface UserProperty
    {
        [DispId(0)]
        object Value
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(0)]
            [param: MarshalAs(UnmanagedType.Struct)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }
}
