/*
 * Contract for creating client channels from a configuration name or a binding plus address, with
 * no token, an on-behalf-of token or an issued token. TChannel is covariant, so a factory of a
 * derived channel type can serve where one of its base is expected.
 */
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ZenmeNex.Common.Services.Inf
{
    public interface IServiceFactory<out TChannel> where TChannel : class 
    {
        TChannel CreateChannel(string endpointConfigurationName);
        TChannel CreateChannel(Binding binding, EndpointAddress endpoint);

        TChannel CreateChannelWithOnBehalfOfToken(SecurityToken actAsToken, string endpointConfigurationName);
        TChannel CreateChannelWithOnBehalfOfToken(SecurityToken actAsToken, Binding binding, EndpointAddress endpoint);

        TChannel CreateChannelWithIssuedToken(SecurityToken actAsToken, string endpointConfigurationName);
        TChannel CreateChannelWithIssuedToken(SecurityToken actAsToken, Binding binding, EndpointAddress endpoint);
    }
}
