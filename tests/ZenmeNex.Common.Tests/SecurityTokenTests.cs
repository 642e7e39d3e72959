/*
 * Round-trips an issued token through serialization and SecurityTokenHelper. A token holding a
 * SAML assertion, a symmetric proof key and a one-hour lifetime is serialized together with a
 * token response, base64-encoded and read back, and each part is compared with the original. A
 * second test checks that a buffer holding some other XML gives null.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Policy;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security.Tokens;
using System.Text;
using System.Xml;
using Xunit;
using ZenmeNex.Common.Tools;

namespace ZenmeNex.Common.Tests
{
    public class SecurityTokenTests
    {
        /// <summary>
        /// UTF-8 bytes encoded as base64, which is the form the helper reads in both tests.
        /// </summary>
        private static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void IssuedTokenSurvivesSerializeAndRead()
        {
            var document = new XmlDocument();
            document.LoadXml("<saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:1.0:assertion\" AssertionID=\"_a1\" Issuer=\"sts\"><saml:Conditions NotBefore=\"2026-12-01T08:00:00Z\" /></saml:Assertion>");
            var key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            var created = new DateTime(2026, 12, 1, 8, 0, 0, DateTimeKind.Utc);
            var expires = created.AddHours(1);
            var token = new GenericXmlSecurityToken(document.DocumentElement, new BinarySecretSecurityToken(key),
                created, expires, new SamlAssertionKeyIdentifierClause("_a1"), new SamlAssertionKeyIdentifierClause("_a1"),
                new List<IAuthorizationPolicy>().AsReadOnly());
            // The response repeats the key and lifetime, but its attached and unattached
            // references differ from the token's own _a1 clauses, so the asserts show which source
            // the reader uses.
            var rstr = new RequestSecurityTokenResponse
            {
                RequestedProofToken = new RequestedProofToken(key),
                Lifetime = new Lifetime(created, expires),
                RequestedAttachedReference = new SamlAssertionKeyIdentifierClause("_attached"),
                RequestedUnattachedReference = new SamlAssertionKeyIdentifierClause("_unattached")
            };

            var read = SecurityTokenHelper.GetGenericXmlSecurityToken(Base64(token.Serialize(rstr)));

            Assert.Equal(document.DocumentElement.OuterXml, read.TokenXml.OuterXml);
            Assert.Equal(key, ((BinarySecretSecurityToken)read.ProofToken).GetKeyBytes());
            Assert.Equal(created, read.ValidFrom);
            Assert.Equal(expires, read.ValidTo);
            // The internal reference comes back as _attached and the external one as _unattached,
            // both taken from the response rather than from the token.
            Assert.Equal("_attached", ((SamlAssertionKeyIdentifierClause)read.InternalTokenReference).AssertionId);
            Assert.Equal("_unattached", ((SamlAssertionKeyIdentifierClause)read.ExternalTokenReference).AssertionId);
        }

        [Fact]
        public void BufferOfAnotherDocumentGivesNull()
        {
            // A well-formed document that is not a token response is expected to yield null rather
            // than throw.
            Assert.Null(SecurityTokenHelper.GetGenericXmlSecurityToken(Base64("<token />")));
        }
    }
}
