/*
 * Contract for turning claims into a signed access token string.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace Service.Contract
{
    public interface ITokenService
    {
        string GenerateAccessToken(IEnumerable<Claim> claims);
    }
}
