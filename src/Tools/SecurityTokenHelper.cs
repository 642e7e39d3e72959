/*
 * Rebuilds security tokens from strings. GetGenericXmlSecurityToken reverses
 * SecurityTokenExtension.Serialize from its Base64 UTF-8 form. GetWebSsoSecurityToken decodes a
 * Base64 SAML assertion, takes the certificate from its XML signature, and passes both to
 * DeserializeToken. DeserializeToken reads the assertion as a SAML 2.0 token, with that
 * certificate as the only token the issuer resolver knows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IdentityModel.Policy;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security.Tokens;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ZenmeNex.Common.Tools
{
    public static class SecurityTokenHelper
    {
        private static readonly XNamespace Nmx = "http://www.zenmenex.example/Common/v_1";
        private const string XmlDsigNamespace = "http://www.w3.org/2000/09/xmldsig#";

        public static GenericXmlSecurityToken GetGenericXmlSecurityToken(string buffer)
        {
            var decoded = Convert.FromBase64String(buffer);
            var document = XDocument.Parse(Encoding.UTF8.GetString(decoded));
            // A root with another name or namespace returns null. Invalid Base64 or invalid XML
            // throws before this check.
            var root = document.Element(Nmx + "serializedToken");
            if (root == null)
            {
                return null;
            }

            // The token element must exist, and its first child node is taken as the token XML.
            var tokenNode = root
                .Element(Nmx + "token").FirstNode;
            var tokenDocument = new XmlDocument();
            var tokenXml =
                (XmlElement)tokenDocument.ReadNode(tokenNode.CreateReader());

            var lifetime = root.Element(Nmx + "lifeTime");

            DateTime created;
            DateTime expires;
            // Without a lifeTime element, or without one of its children, the missing value
            // defaults to the current local time. For example, if neither child is present,
            // created equals expires.
            created = expires = DateTime.Now;
            if (lifetime != null)
            {
                if (lifetime.Element(Nmx + "created") != null)
                {
                    created = DateTime.Parse(lifetime.Element(Nmx + "created").Value);
                }

                if (lifetime.Element(Nmx + "expires") != null)
                {
                    expires = DateTime.Parse(lifetime.Element(Nmx + "expires").Value);
                }
            }

            var proofKey = root.Element(Nmx + "proofKey");
            BinarySecretSecurityToken token = null;
            // An absent proofKey leaves the proof token null.
            if (proofKey != null)
            {
                token = new BinarySecretSecurityToken(Convert.FromBase64String(proofKey.Value));
            }

            // Both reference elements are required. If either is missing, .Value is read on null
            // and throws.
            var attachedReference =
                new SamlAssertionKeyIdentifierClause(root
                .Element(Nmx + "requestedAttachedReference").Value);

            var unattachedReference =
                new SamlAssertionKeyIdentifierClause(root
                    .Element(Nmx + "requestedUnattachedReference").Value);

            // The rebuilt token carries no authorization policies.
            var emptyPolicy = new ReadOnlyCollection<IAuthorizationPolicy>(
                new List<IAuthorizationPolicy>());

            return new GenericXmlSecurityToken(tokenXml, token, created, expires,
                attachedReference, unattachedReference, emptyPolicy);           
        }

        /// <summary>
        /// The handler resolves the issuer through a resolver that holds only x509Token, so reading
        /// the token checks it against that one certificate.
        /// </summary>
        public static SecurityToken DeserializeToken(string serializedToken, X509SecurityToken x509Token)
        {
            var securityTokenHandler = new Saml2SecurityTokenHandler(new SamlSecurityTokenRequirement());

            var securityTokenResolver = SecurityTokenResolver.CreateDefaultSecurityTokenResolver(
                new List<SecurityToken>() { x509Token }.AsReadOnly(), false);

            var securityTokenHandlerConfiguration = new SecurityTokenHandlerConfiguration
                {IssuerTokenResolver = securityTokenResolver};

            securityTokenHandler.Configuration = securityTokenHandlerConfiguration;

            SecurityToken samlToken;
            using (XmlReader reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                samlToken = securityTokenHandler.ReadToken(reader);
            }

            return samlToken;
        }

        public static SecurityToken GetWebSsoSecurityToken(string upvsSamlToken)
        {
            var webSsoToken = Convert.FromBase64String(upvsSamlToken);
            var tokenString = Encoding.UTF8.GetString(webSsoToken);
            var doc = XDocument.Parse(tokenString);
            XNamespace ns = XmlDsigNamespace;

            // Only a document with no root returns null. Every element along the
            // Signature/KeyInfo/X509Data/X509Certificate path must exist directly under the root,
            // or this line throws.
            if (doc.Root == null)
            {
                return null;
            }

            var certString = doc.Root.Element(ns + "Signature")
               .Element(ns + "KeyInfo")
               .Element(ns + "X509Data")
               .Element(ns + "X509Certificate")
               .Value;

            // The certificate element holds Base64 text. Its UTF-8 bytes are passed to the
            // X509Certificate2 constructor, which accepts Base64-encoded certificate data.
            var x509Token = new X509SecurityToken(new X509Certificate2(Encoding.UTF8.GetBytes(certString)));

            return DeserializeToken(tokenString, x509Token);
        }
    }
}
