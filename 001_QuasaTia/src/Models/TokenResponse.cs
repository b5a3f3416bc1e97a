/*
 * Maps the token endpoint's JSON keys, including the dotted expiry key, onto properties; a body
 * that holds only an error description leaves AccessToken and TokenType null.
 */
using System;
using Newtonsoft.Json;

namespace QuasaTia.Models
{
    public class TokenResponse
    {
        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }

        [JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }

        [JsonProperty(PropertyName = ".expires")]
        public DateTime Expires { get; set; }

        [JsonProperty(PropertyName = "error_description")]
        public string ErrorDescription { get; set; }
    }
}
