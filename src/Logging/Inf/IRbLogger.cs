/*
 * Error-only logging contract, with an overload that attaches an exception.
 */
using System;

namespace ZenmeNex.Common.Logging.Inf
{
    public interface IRbLogger
    {
        void WriteError(string message);
        void WriteError(string message, Exception exception);
    }
}
