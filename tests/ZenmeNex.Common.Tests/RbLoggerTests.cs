/*
 * Sends log4net output for RbLogger's assembly repository into an in-memory appender and checks
 * that both WriteError overloads log at Error level, once without an exception and once with one.
 */
using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;
using ZenmeNex.Common.Logging.Impl;

namespace ZenmeNex.Common.Tests
{
    public class RbLoggerTests
    {
        [Fact]
        public void EachErrorIsWrittenAtErrorLevel()
        {
            var appender = new MemoryAppender();
            // The appender is attached to the repository of RbLogger's own assembly so that its
            // events are captured here; the count of two holds only if nothing else logs there
            // during the test.
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(RbLogger).Assembly), appender);
            var exception = new InvalidOperationException("broken");

            new RbLogger().WriteError("first");
            new RbLogger().WriteError("second", exception);

            var events = appender.GetEvents();
            Assert.Equal(2, events.Length);
            Assert.All(events, e => Assert.Equal(Level.Error, e.Level));
            Assert.Equal("first", events[0].RenderedMessage);
            Assert.Null(events[0].ExceptionObject);
            Assert.Equal("second", events[1].RenderedMessage);
            Assert.Same(exception, events[1].ExceptionObject);
        }
    }
}
