/*
 * Checks that CreateWebService<T> sets up a SOAP proxy from settings whose keys are a prefix plus
 * the proxy class name, with _UserName, _Password and _NOSECURITY suffixes for the extra values.
 * The three empty proxy classes need only a WebServiceBinding to be built. An https URL yields the
 * URL, a 600000 ms timeout and credentials. A plain http URL throws unless the _NOSECURITY key is
 * set, and in that case no credentials are assigned.
 */
using System;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    [WebServiceBinding(Name = "Svc", Namespace = "http://tempuri.org/")]
    public class SecureService : SoapHttpClientProtocol { }
    [WebServiceBinding(Name = "Svc", Namespace = "http://tempuri.org/")]
    public class PlainService : SoapHttpClientProtocol { }
    [WebServiceBinding(Name = "Svc", Namespace = "http://tempuri.org/")]
    public class UncheckedService : SoapHttpClientProtocol { }

    public class WebServiceHelperTests
    {
        /// <summary>
        /// Equals the test namespace with its dots turned into underscores, plus a trailing
        /// underscore.
        /// </summary>
        const string Prefix = "CYBEREL_Common_Lib_Helpers_Tests_";

        [Fact]
        public void CreateWebService_TakesUrlAndCredentialsFromSettings()
        {
            TestFiles.WriteOwnConfig(
                Prefix + "SecureService", "https://localhost/svc.asmx",
                Prefix + "SecureService_UserName", @"novak\firma",
                Prefix + "SecureService_Password", "tajne",
                Prefix + "PlainService", "http://localhost/svc.asmx",
                Prefix + "UncheckedService", "http://localhost/open.asmx",
                Prefix + "UncheckedService_NOSECURITY", "1");

            SecureService secure = WebServiceHelper.CreateWebService<SecureService>();
            Assert.Equal("https://localhost/svc.asmx", secure.Url);
            Assert.Equal(600000, secure.Timeout);
            NetworkCredential credential = (NetworkCredential)secure.Credentials;
            // The user name setting holds one backslash; the part before it is expected as
            // UserName and the part after it as Domain.
            Assert.Equal("novak", credential.UserName);
            Assert.Equal("firma", credential.Domain);
            Assert.Equal("tajne", credential.Password);

            Exception ex = Assert.Throws<Exception>(() => WebServiceHelper.CreateWebService<PlainService>());
            Assert.StartsWith("Connection is NOT secure", ex.Message);

            UncheckedService open = WebServiceHelper.CreateWebService<UncheckedService>();
            Assert.Equal("http://localhost/open.asmx", open.Url);
            Assert.Null(open.Credentials);
        }
    }
}
