/*
 * Declares the POST request DTOs for LDAP setup: a full parameter set, a credential test with the
 * same fields, and a bind-only update, each returning a Result.
 */
using ServiceStack;
using Zenrera.Types;

namespace Zenrera.WebServiceModel.Shared
{
    // POST requests
    [Tag("LDAP params")]
    [Route("/api/v1/system/ldap", "POST", Summary = "Set LDAP params")]
    public class SetLdapRequest : IReturn<Result>
    {
        public string host { get; set; }
        /// <summary>
        /// If the caller leaves them unset, port is sent as 0 and secure as false.
        /// </summary>
        public int port { get; set; }
        public string base_dn { get; set; }
        public string user_filter { get; set; }
        public string bind_user { get; set; }
        public string bind_password { get; set; }
        public bool secure { get; set; }
    }

    /// <summary>
    /// Despite its Get prefix, this is a POST to test_credentials carrying the same seven fields as
    /// SetLdapRequest.
    /// </summary>
    [Tag("LDAP test credentials ")]
    [Route("/api/v1/system/ldap/test_credentials", "POST", Summary = "Test ldap credentials ")]
    public class GetLdapTestCredentialsRequest : IReturn<Result>
    {
        public string host { get; set; }
        public int port { get; set; }
        public string base_dn { get; set; }
        public string user_filter { get; set; }
        public string bind_user { get; set; }
        public string bind_password { get; set; }
        public bool secure { get; set; }
    }


    /// <summary>
    /// Sends only the bind user and password to ldap_simple and leaves the other LDAP parameters
    /// out of the request.
    /// </summary>
    [Tag("LDAP params")]
    [Route("/api/v1/system/ldap_simple", "POST", Summary = "Set LDAP simple")]
    public class SetLdapSimpleRequest : IReturn<Result>
    {
        public string bind_password { get; set; }
        public string bind_user { get; set; }
    }

}
