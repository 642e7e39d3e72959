/*
 * Reorders the child elements of a WS-Trust 1.3 request. Each element the base serializer passes
 * in is buffered, and nothing is written until SecondaryParameters arrives. At that point,
 * RequestType, AppliesTo, OnBehalfOf and SecondaryParameters are written in that order, skipping
 * any that were not seen.
 */
using System.Collections.Generic;
using System.IdentityModel.Protocols.WSTrust;
using System.Xml;

namespace ZenmeNex.Common.Tools
{
    public class CustomRequestSerializer: WSTrust13RequestSerializer
    {
        /// <summary>
        /// The buffer belongs to the instance and is never cleared, and Add throws on a repeated
        /// element name.
        /// </summary>
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public override void WriteXmlElement(XmlWriter writer, string elementName, object elementValue, RequestSecurityToken rst, WSTrustSerializationContext context)
        {
            elements.Add(elementName, elementValue);

            // Elements other than these four are buffered but never written.
            if (elementName != "SecondaryParameters")
            {
                return;
            }

            foreach (var element in new[] { "RequestType", "AppliesTo", "OnBehalfOf", "SecondaryParameters" })
            {
                if (!elements.TryGetValue(element, out var value))
                {
                    continue;
                }
                base.WriteXmlElement(writer, element, value, rst, context);
            }
        }
    }
}
