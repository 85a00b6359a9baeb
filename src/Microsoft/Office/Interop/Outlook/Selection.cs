/*
 * Declares the explorer's selection for COM; items are reached only by enumeration.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComImport]
    [Guid("00063087-0000-0000-C000-000000000046")]
    public interface Selection : IEnumerable
    {
    }
}
