using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlUserPropertyType
    {
        olOutlookInternal = 0, // 0x00000000
        olText = 1, // 0x00000001
        olNumber = 3, // 0x00000003
        olDateTime = 5, // 0x00000005
        /// <summary>
        /// Type of the reported-flag property. The values are not contiguous and must equal the
        /// client's, since they cross COM.
        /// </summary>
        olYesNo = 6, // 0x00000006
        olDuration = 7, // 0x00000007
        olKeywords = 11, // 0x0000000B
        olPercent = 12, // 0x0000000C
        olCurrency = 14, // 0x0000000E
        olFormula = 18, // 0x00000012
        olCombination = 19, // 0x00000013
        olInteger = 20, // 0x00000014
        olEnumeration = 21, // 0x00000015
        olSmartFrom = 22, // 0x00000016
    }
}
