/*
 * Builds WCF client channels of type TChannel from either a named endpoint configuration or an
 * explicit binding and address, with no token, an on-behalf-of token or an issued token attached.
 * Every public overload forwards to the private static CreateChannel and tags the call with a
 * token kind. A new ChannelFactory is created on every call, so no state is shared between calls.
 */
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ZenmeNex.Common.Services.Inf;

namespace ZenmeNex.Common.Services.Impl
{
    public sealed class ServiceFactory<TChannel> : IServiceFactory<TChannel> where TChannel : class
    {
        /// <summary>
        /// Tells the private CreateChannel which ChannelFactory call to use.
        /// </summary>
        private enum ETokenType
        {
            WithoutToken,
            OboToken,
            IssuedToken
        }

        public TChannel CreateChannel(string endpointConfigurationName)
        {
            return CreateChannel(endpointConfigurationName, null, null, ETokenType.WithoutToken);
        }

        public TChannel CreateChannel(Binding binding, EndpointAddress endpoint)
        {
            return CreateChannel(null, binding, endpoint, ETokenType.WithoutToken);
        }

        public TChannel CreateChannelWithOnBehalfOfToken(SecurityToken actAsToken, string endpointConfigurationName)
        {
            return CreateChannel(endpointConfigurationName, null, null, ETokenType.OboToken, actAsToken);
        }

        public TChannel CreateChannelWithOnBehalfOfToken(SecurityToken actAsToken, Binding binding, EndpointAddress endpoint)
        {
            return CreateChannel(null, binding, endpoint, ETokenType.OboToken, actAsToken);
        }

        public TChannel CreateChannelWithIssuedToken(SecurityToken actAsToken, string endpointConfigurationName)
        {
            return CreateChannel(endpointConfigurationName, null, null, ETokenType.IssuedToken, actAsToken);
        }

        public TChannel CreateChannelWithIssuedToken(SecurityToken actAsToken, Binding binding, EndpointAddress endpoint)
        {
            return CreateChannel(null, binding, endpoint, ETokenType.IssuedToken, actAsToken);
        }

        /// <summary>
        /// A null binding selects the configuration-name constructor and ignores endPoint. A
        /// non-null binding uses binding plus endPoint and ignores endpointConfigurationName.
        /// actAsToken is only read for the OboToken and IssuedToken kinds.
        /// </summary>
        private static TChannel CreateChannel(string endpointConfigurationName,
            Binding binding, EndpointAddress endPoint, ETokenType tokenType, SecurityToken actAsToken = null)
        {
            var factory = binding == null
                ? new ChannelFactory<TChannel>(endpointConfigurationName)
                : new ChannelFactory<TChannel>(binding, endPoint);

            switch (tokenType)
            { 
                case ETokenType.WithoutToken:
                return factory.CreateChannel();

                // Any value other than the three listed falls back to a plain channel with no
                // token.
                default:
                    return factory.CreateChannel();

                case ETokenType.OboToken:
                    return factory.CreateChannelWithOnBehalfOfToken(actAsToken);

                case ETokenType.IssuedToken:
                    return factory.CreateChannelWithIssuedToken(actAsToken);
            }
        }
    }
}
