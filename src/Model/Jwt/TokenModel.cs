/*
 * Login result: the signed JWT and the name shown for the user.
 */
namespace Model.Jwt
{
    public class TokenModel
    {
        public string Token { get; set; }

        public string UserName { get; set; }
    }
}
