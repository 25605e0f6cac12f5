/*
 * Builds a SOAP client proxy of type WSType and configures it from settings whose keys are the
 * type's full name with dots turned into underscores. Each lookup is given the proxy assembly's
 * file name. The URL falls back to the proxy's own URL, and the timeout is fixed at 600000 ms.
 * Unless the _NOSECURITY setting differs from "0", the URL must start with https and credentials
 * are attached.
 */
using System;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Reflection;
using System.Net;

namespace CYBEREL.Common.Lib.Helpers
{
    public static class WebServiceHelper
    {
        /// <summary>
        /// Vytvori webovou sluzbu a nastavi ji url, port, http a ulozeny username a password
        /// </summary>
        public static WSType CreateWebService<WSType>()
        {
            // WSType needs a public parameterless constructor and must derive from
            // SoapHttpClientProtocol; otherwise a null reference follows.
            WSType service = (WSType)typeof(WSType).GetConstructor(new Type[0]).Invoke(new object[0]);
            (service as SoapHttpClientProtocol).Url = AppConfigHelper.getSetting(typeof(WSType).FullName.Replace('.', '_'),
                (service as SoapHttpClientProtocol).Url, AssemblyHelper.GetFileName(typeof(WSType).Assembly));
            (service as SoapHttpClientProtocol).Timeout = 600000; // 10 minut
            // For a type named A.B.Svc, the key read here is "A_B_Svc_NOSECURITY".
            if (AppConfigHelper.getSetting(typeof(WSType).FullName.Replace('.', '_') + "_NOSECURITY",
                "0", AssemblyHelper.GetFileName(typeof(WSType).Assembly)) == "0")
            {
                if (!(service as SoapHttpClientProtocol).Url.StartsWith("https", StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new Exception("Connection is NOT secure, use https protocol and authentification!");
                }
                string username = AppConfigHelper.getSetting(typeof(WSType).FullName.Replace('.', '_') + "_UserName",
                "wsServiceUser", AssemblyHelper.GetFileName(typeof(WSType).Assembly));
                string password = AppConfigHelper.getSetting(typeof(WSType).FullName.Replace('.', '_') + "_Password",
                    "PASSWORD_PLACEHOLDER", AssemblyHelper.GetFileName(typeof(WSType).Assembly));
                string[] userNameParts = StringHelper.SplitString(username, new string[] { @"\" });
                // If the split gives a single part, an empty string is added as the second part,
                // which becomes NetworkCredential's domain.
                if (userNameParts.Length == 1)
                {
                    userNameParts = new string[] { userNameParts[0], "" };
                }
                (service as SoapHttpClientProtocol).Credentials = new NetworkCredential(userNameParts[0], password, userNameParts[1]);
            }
            return service;
        }        
    }
}
