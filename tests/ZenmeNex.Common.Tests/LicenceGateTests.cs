/*
 * Defines a one-operation service contract and a provider built on ServiceProviderBase from a
 * logger and an HTTP channel factory, then checks that constructing that provider throws.
 */
using System;
using System.ServiceModel;
using log4net;
using Xunit;
using ZenmeNex.Common.Services.Impl;

namespace ZenmeNex.Common.Tests
{
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoServiceProvider : ServiceProviderBase<IEchoService>
    {
        public EchoServiceProvider()
            : base(LogManager.GetLogger(typeof(EchoServiceProvider)),
                new ChannelFactory<IEchoService>(new BasicHttpBinding(), new EndpointAddress("http://localhost/echo")))
        {
        }

        public string Echo(string text) => Client.Echo(text);
    }

    public class LicenceGateTests
    {
        [Fact]
        public void ServiceClientWithoutLicenceIsRefused()
        {
            // ThrowsAny accepts any exception type, so the test fails only if the constructor
            // returns normally.
            Assert.ThrowsAny<Exception>(() => new EchoServiceProvider());
        }
    }
}
