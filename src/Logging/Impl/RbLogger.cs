/*
 * Implements IRbLogger by passing each error message, with or without an exception, to a log4net
 * logger named after RbLogger.
 */
using System;
using log4net;
using ZenmeNex.Common.Logging.Inf;

namespace ZenmeNex.Common.Logging.Impl
{
    public class RbLogger : IRbLogger
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RbLogger));

        public void WriteError(string message)
        {
            Log.Error(message);
        }

        public void WriteError(string message, Exception exception)
        {
            Log.Error(message, exception);
        }
    }
}
