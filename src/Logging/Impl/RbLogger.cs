using System;
using System.Data.Entity.Validation;
using ZenmeNex.Common.DB;
using ZenmeNex.Common.Logging.Inf;

namespace ZenmeNex.Common.Logging.Impl
{
    public class RbLogger : IRbLogger
    {
        public void WriteError(string message)
        {
           
        }

        public void WriteError(string message, Exception exception)
        {
         }
    }
}
