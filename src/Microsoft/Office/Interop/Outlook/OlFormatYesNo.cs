using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlFormatYesNo")]
    public enum OlFormatYesNo
    {
        olFormatYesNoYesNo = 1,
        olFormatYesNoOnOff = 2,
        /// <summary>
        /// ReportPhish uses this so the reported flag shows as True or False.
        /// </summary>
        olFormatYesNoTrueFalse = 3,
        olFormatYesNoIcon = 4,
    }
}
