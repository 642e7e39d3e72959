/*
 * Writes an issued GenericXmlSecurityToken and parts of its WS-Trust response into one XML string
 * under a custom namespace. The output holds the token XML, an optional base64 proof key, an
 * optional lifetime, and the assertion ids of the attached and unattached references.
 * SecurityTokenHelper.GetGenericXmlSecurityToken reads the same element names back, so a rename
 * here must be matched there.
 */
using System.Diagnostics.Contracts;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.Text;
using System.Xml;

namespace ZenmeNex.Common.Tools
{
    public static class SecurityTokenExtension
    {
        private const string Prefix = "ser";
        private const string Commonnamespace = "http://www.zenmenex.example/Common/v_1";
        
        [Pure]
        public static string Serialize(this GenericXmlSecurityToken token, RequestSecurityTokenResponse rstr)
        {
            var sb = new StringBuilder();
            var writer = XmlWriter.Create(sb);

            writer.WriteStartDocument();

            writer.WriteStartElement(Prefix, "serializedToken", Commonnamespace);
            
            writer.WriteStartElement(Prefix, "token", Commonnamespace);
            token.TokenXml.WriteTo(writer);
            writer.WriteEndElement();

            // The proofKey element is written only when a protected key exists. Without it, the
            // reader rebuilds the token with a null proof token.
            if (rstr.RequestedProofToken != null 
                && rstr.RequestedProofToken.ProtectedKey != null)
            {
                writer.WriteStartElement(Prefix, "proofKey", Commonnamespace);
                var keyBytes = rstr.RequestedProofToken.ProtectedKey.GetKeyBytes();
                writer.WriteBase64(keyBytes, 0, keyBytes.Length);
                writer.WriteEndElement();
            }

            // created and expires are each optional. WriteValue emits DateTime values in XML
            // Schema dateTime form, which the reader later parses with DateTime.Parse.
            if (rstr.Lifetime != null)
            {
                writer.WriteStartElement(Prefix, "lifeTime", Commonnamespace);

                if (rstr.Lifetime.Created.HasValue)
                {
                    writer.WriteStartElement(Prefix, "created", Commonnamespace);
                    writer.WriteValue(rstr.Lifetime.Created.Value);
                    writer.WriteEndElement();
                }
                if (rstr.Lifetime.Expires.HasValue)
                {
                    writer.WriteStartElement(Prefix, "expires", Commonnamespace);
                    writer.WriteValue(rstr.Lifetime.Expires.Value);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteStartElement(Prefix, "requestedAttachedReference", Commonnamespace);
            // Both references must be SAML assertion key identifier clauses, otherwise the cast
            // throws. These two elements are always written, and the reader requires them.
            writer.WriteString(((SamlAssertionKeyIdentifierClause)rstr.RequestedAttachedReference).AssertionId);
            writer.WriteEndElement();

            writer.WriteStartElement(Prefix, "requestedUnattachedReference", Commonnamespace);
            writer.WriteString(((SamlAssertionKeyIdentifierClause)rstr.RequestedUnattachedReference).AssertionId);
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndDocument();
            // Close flushes the writer into sb. Reading sb before this point could return
            // incomplete XML.
            writer.Close();

            return sb.ToString();                               
        }
    }
}
