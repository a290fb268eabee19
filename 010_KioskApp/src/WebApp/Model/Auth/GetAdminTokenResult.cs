/*
 * Holds a single token string, serialized under the lowercase property name token.
 */
namespace WebApp.Model.Auth
{
    public class GetAdminTokenResult
    {
        public string token { get; set; }
    }
}
