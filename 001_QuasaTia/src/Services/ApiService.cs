/*
 * Sends HTTP requests to the web API through one shared HttpClient and wraps each outcome in a
 * Response. GetToken posts form-encoded password-grant credentials and returns the parsed token,
 * or null on any exception. Every other public method hands off to Send and differs only in
 * whether a model is posted, whether a token is attached and how the body becomes Response.Result.
 * Send turns non-success status codes and exceptions into failed Responses instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuasaTia.Classes;
using QuasaTia.Models;

namespace QuasaTia.Services
{
    public class ApiService
    {
        /// <summary>
        /// Static, so every ApiService instance reuses one client and its connection pool instead
        /// of creating a new one per request.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public async Task<TokenResponse> GetToken(string urlBase, string username, string password)
        {
            try
            {
                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "grant_type", "password" },
                    { "username", username },
                    { "password", password },
                });
                // Resolving "Token" against the base replaces the base's last path segment unless
                // the base ends in a slash: a base path of /app resolves to /Token, while /app/
                // resolves to /app/Token.
                var response = await client.PostAsync(new Uri(new Uri(urlBase), "Token"), content);
                var result = await response.Content.ReadAsStringAsync();
                // The body is parsed even on an error status, so callers can get a TokenResponse
                // whose token fields are null.
                return JsonConvert.DeserializeObject<TokenResponse>(result);
            }
            catch (Exception)
            {
                // Any network or parsing failure becomes null, so callers must check for it.
                return null;
            }
        }

        /// <summary>
        /// A null tokenType means no Authorization header is sent; the body is read as a single
        /// User, and a non-null request is posted as JSON.
        /// </summary>
        public Task<Response> GetUserByEmail2<T>(string urlBase, string servicePrefix, string controller, T request)
        {
            return Send(urlBase, servicePrefix, controller, null, null, request, r => JsonConvert.DeserializeObject<User>(r));
        }

        public Task<Response> GetUserByEmail<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken, T request)
        {
            return Send(urlBase, servicePrefix, controller, tokenType, accessToken, request, r => JsonConvert.DeserializeObject<User>(r));
        }

        public Task<Response> Get<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken)
        {
            // Always parses a JSON array, so Result is a List<T> that callers cast; with no model
            // this is a GET.
            return Send(urlBase, servicePrefix, controller, tokenType, accessToken, null, r => JsonConvert.DeserializeObject<List<T>>(r));
        }

        public Task<Response> GetSinList<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken)
        {
            return Send(urlBase, servicePrefix, controller, tokenType, accessToken, null, r => JsonConvert.DeserializeObject<T>(r));
        }

        public Task<Response> GetFirs(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken)
        {
            // Untyped parse; when parsing yields null, as with an empty body, the raw string is
            // kept as Result.
            return Send(urlBase, servicePrefix, controller, tokenType, accessToken, null, r => JsonConvert.DeserializeObject(r) ?? r);
        }

        public Task<Response> Post<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken, T model)
        {
            // Posts model as JSON and reads the reply back as the same type T; a null model makes
            // Send issue a GET instead.
            return Send(urlBase, servicePrefix, controller, tokenType, accessToken, model, r => JsonConvert.DeserializeObject<T>(r));
        }

        public Task<Response> PostSinList<T>(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken, T model)
        {
            // Returns the raw reply string as Result without parsing it.
            return Send(urlBase, servicePrefix, controller, tokenType, accessToken, model, r => r);
        }

        private async Task<Response> Send(string urlBase, string servicePrefix, string controller, string tokenType, string accessToken, object model, Func<string, object> read)
        {
            // Yielding first makes the method return its Task to the caller before any request
            // building starts.
            await Task.Yield();
            try
            {
                // The method is GET or POST depending only on whether model is null; servicePrefix
                // and controller are joined and then resolved, so a prefix starting with "/" such
                // as "/api" replaces any path already in urlBase.
                var request = new HttpRequestMessage(model == null ? HttpMethod.Get : HttpMethod.Post, new Uri(new Uri(urlBase), servicePrefix + controller));
                // The header is attached only when tokenType is given, with the access token as
                // the scheme's parameter.
                if (tokenType != null)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue(tokenType, accessToken);
                }
                if (model != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
                }
                var response = await client.SendAsync(request);
                var result = await response.Content.ReadAsStringAsync();
                // For an error status the body text becomes the message, falling back to the
                // reason phrase when the body is empty.
                if (!response.IsSuccessStatusCode)
                {
                    return new Response
                    {
                        IsSuccess = false,
                        Message = string.IsNullOrEmpty(result) ? response.ReasonPhrase : result,
                    };
                }
                // The read delegate runs inside the try, so malformed JSON comes back as a failed
                // Response that carries the parser's message.
                return new Response
                {
                    IsSuccess = true,
                    Message = "Ok",
                    Result = read(result),
                };
            }
            catch (Exception ex)
            {
                // Network, URI and deserialization exceptions all become a failed Response with
                // the exception message and no Result.
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message,
                };
            }
        }
    }
}
