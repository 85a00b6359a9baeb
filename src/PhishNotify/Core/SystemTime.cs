/*
 * A process-wide clock that tests can pin with SetNow; Now returns the pinned value until Reset,
 * otherwise the real local time.
 */
using System;

namespace PhishNotify.Core
{
    public static class SystemTime
    {
        private static DateTimeOffset? testNow;

        public static DateTimeOffset Now()
        {
            return testNow ?? DateTimeOffset.Now;
        }

        public static void SetNow(DateTimeOffset now)
        {
            testNow = now;
        }

        public static void Reset()
        {
            testNow = null;
        }
    }
}
