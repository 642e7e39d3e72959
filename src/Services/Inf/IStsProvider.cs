using System.IdentityModel.Tokens;
using System.ServiceModel.Security;

namespace ZenmeNex.Common.Services.Inf
{
    /// <summary>
    /// Sluzba pre STS spustanie a komunikaciu
    /// </summary>
    public interface IStsProvider
    {
        /// <summary>
        /// metoda zo zadaneho CEP zadosti o STS token
        /// </summary>
        /// <param name="stsUrl">STS URL</param>
        ///<param name="upvsSamlToken">If OBO token should be requested the SAML token is to be passed here.
        /// Passing null will request a token without OnBehalfOf</param>
        /// <param name="appliesTo">address of the service the token is issued for</param>
        /// <param name="x509Thumbprint">thumbprint of the client certificate in the local machine store</param>
        /// <returns>GenericXmlSecurityToken</returns>
        GenericXmlSecurityToken GetStsToken(string stsUrl, SecurityToken upvsSamlToken, string appliesTo, string x509Thumbprint);
        /// <summary>
        /// Returns the token, proof key, lifetime and references as XML.
        /// SecurityTokenHelper.GetGenericXmlSecurityToken reads it back once it is UTF-8 and
        /// base64-encoded.
        /// </summary>
        string GetStsTokenString(string stsUrl, SecurityToken upvsSamlToken, string appliesTo, string x509Thumbprint);
    }
}
