/*
 * Display styles for a yes/no user property; ReportPhish uses the true/false style (3).
 */
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlFormatYesNo
    {
        olFormatYesNoYesNo = 1,
        olFormatYesNoOnOff = 2,
        olFormatYesNoTrueFalse = 3,
        olFormatYesNoIcon = 4,
    }
}
