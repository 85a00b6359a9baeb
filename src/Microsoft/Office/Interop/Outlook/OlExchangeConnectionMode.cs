/*
 * Outlook's Exchange connection states, spaced 100 apart from olNoExchange (0) to olOnline (800);
 * PhishController treats every state except the cached offline and cached disconnected ones as
 * online.
 */
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlExchangeConnectionMode
    {
        olNoExchange = 0,
        olOffline = 100, // 0x00000064
        olCachedOffline = 200, // 0x000000C8
        olDisconnected = 300, // 0x0000012C
        olCachedDisconnected = 400, // 0x00000190
        olCachedConnectedHeaders = 500, // 0x000001F4
        olCachedConnectedDrizzle = 600, // 0x00000258
        olCachedConnectedFull = 700, // 0x000002BC
        olOnline = 800, // 0x00000320
    }
}
