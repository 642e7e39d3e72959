/*
 * Requests a bearer token from a WS-Trust 1.3 security token service, authenticating with a client
 * certificate from the local machine's personal store. Both methods build the same binding,
 * factory and request. If a SAML token is supplied, it becomes the request's OnBehalfOf element
 * and the channel is created on behalf of it. GetStsToken returns the issued token itself.
 * GetStsTokenString turns it, together with the response's proof key, lifetime and references,
 * into XML through SecurityTokenExtension.Serialize. The factory is closed after a successful
 * issue and aborted on any exception.
 */
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Security.Cryptography.X509Certificates;
using ZenmeNex.Common.Services.Inf;
using ZenmeNex.Common.Tools;

namespace ZenmeNex.Common.Services.Impl
{
    public class StsProvider: IStsProvider
    {
        /// <summary>
        /// metoda zo zadaneho CEP zadosti o STS token
        /// </summary>
        /// <param name="stsUrl">STS URL</param>
        /// <param name="upvsSamlToken">If OBO token should be requested the SAML token is to be passed here.
        /// Passing null will request a token without OnBehalfOf</param>
        /// <param name="appliesTo">address of the service the token is issued for</param>
        /// <param name="x509Thumbprint">thumbprint of the client certificate in the local machine store</param>
        /// <returns>GenericXmlSecurityToken</returns>
        public GenericXmlSecurityToken GetStsToken(string stsUrl, SecurityToken upvsSamlToken, string appliesTo, string x509Thumbprint)
        {
            // TransportWithMessageCredential requires an https stsUrl, with the certificate sent
            // in the message. With no security context and no service credential negotiation, each
            // call is a single request/response exchange.
            var factoryBinding = new WS2007HttpBinding
            {
                Security =
                {
                    Mode = SecurityMode.TransportWithMessageCredential,
                    Message =
                    {
                        EstablishSecurityContext = false,
                        NegotiateServiceCredential = false,
                        ClientCredentialType = MessageCredentialType.Certificate
                    }
                }
            };
            // CustomRequestSerializer writes the request elements in the fixed order RequestType,
            // AppliesTo, OnBehalfOf, SecondaryParameters.
            var factory = new WSTrustChannelFactory(factoryBinding, new EndpointAddress(stsUrl))
            {
                TrustVersion = TrustVersion.WSTrust13,
                WSTrustRequestSerializer = new CustomRequestSerializer()
            };

            factory.Credentials?.ClientCertificate.SetCertificate(
                    StoreLocation.LocalMachine,
                    StoreName.My,
                    X509FindType.FindByThumbprint,
                    x509Thumbprint);

            // KeyType Bearer is carried inside a nested SecondaryParameters request rather than on
            // the main request.
            var token = new RequestSecurityToken
            {
                RequestType = RequestTypes.Issue,
                AppliesTo = new EndpointReference(appliesTo),
                SecondaryParameters = new RequestSecurityToken { KeyType = KeyTypes.Bearer }
            };

            if (upvsSamlToken != null)
            {
                token.OnBehalfOf = new SecurityTokenElement(upvsSamlToken);
            }
            try
            {
                var channel = upvsSamlToken == null ?
                    factory.CreateChannel() :
                    factory.CreateChannelWithOnBehalfOfToken(upvsSamlToken);
                // The `as` cast yields null when the service issues some other token type, and in
                // that case this method returns null.
                var issuedToken = 
                    channel.Issue(token, out var issuerTokenResponse) as GenericXmlSecurityToken;
                // The factory is closed only after Issue has returned. Closing the factory also
                // closes the channel it created.
                factory.Close();
                return issuedToken;
            }
            catch
            {
                // Any failure, including one in Close, aborts the factory before the exception is
                // rethrown.
                factory.Abort();
                throw;
            }
        }


        /// <summary>
        /// Identical to GetStsToken up to Issue, but returns XML text.
        /// SecurityTokenHelper.GetGenericXmlSecurityToken reads this format back, but only after it
        /// has been Base64-encoded as UTF-8.
        /// </summary>
        public string GetStsTokenString(string stsUrl, SecurityToken upvsSamlToken, string appliesTo, string x509Thumbprint)
        {
            var factoryBinding = new WS2007HttpBinding
            {
                Security =
                {
                    Mode = SecurityMode.TransportWithMessageCredential,
                    Message =
                    {
                        EstablishSecurityContext = false,
                        NegotiateServiceCredential = false,
                        ClientCredentialType = MessageCredentialType.Certificate
                    }
                }
            };
            var factory = new WSTrustChannelFactory(factoryBinding, new EndpointAddress(stsUrl))
            {
                TrustVersion = TrustVersion.WSTrust13,
                WSTrustRequestSerializer = new CustomRequestSerializer()
            };

            factory.Credentials?.ClientCertificate.SetCertificate(
                    StoreLocation.LocalMachine,
                    StoreName.My,
                    X509FindType.FindByThumbprint,
                    x509Thumbprint);

            var token = new RequestSecurityToken
            {
                RequestType = RequestTypes.Issue,
                AppliesTo = new EndpointReference(appliesTo),
                SecondaryParameters = new RequestSecurityToken { KeyType = KeyTypes.Bearer }
            };

            if (upvsSamlToken != null)
            {
                token.OnBehalfOf = new SecurityTokenElement(upvsSamlToken);
            }
            try
            {
                var channel = upvsSamlToken == null ?
                    factory.CreateChannel() :
                    factory.CreateChannelWithOnBehalfOfToken(upvsSamlToken);
                var issuedToken =
                    channel.Issue(token, out var issuerTokenResponse) as GenericXmlSecurityToken;
                factory.Close();
                // The response supplies the proof key, lifetime and SAML reference ids that
                // Serialize writes next to the token XML.
                return issuedToken.Serialize(issuerTokenResponse);
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
    }
}
