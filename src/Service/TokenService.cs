/*
 * Signs the given claims into a JWT with HMAC-SHA256, using the UTF-8 bytes of JwtKey, the same
 * key Program uses to validate bearer tokens.
 */
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Service.Contract;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using WebMonitoringAPI.Model;

namespace Service
{
    public class TokenService : ITokenService
    {
        private readonly AppSettings _appSettings;

        public TokenService(IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
        }

        public string GenerateAccessToken(IEnumerable<Claim> claims)
        {
            var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_appSettings.JwtKey));
            // No issuer or audience is set; the token expires one hour after it is made, measured
            // in UTC.
            var token = new JwtSecurityToken(claims: claims, expires: DateTime.UtcNow.AddHours(1), signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }
    }
}
