using System;
using System.IdentityModel.Tokens.Jwt;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    // FeatureAvailabilityManager is not tested here: its type initializer reads PlatformApplication.Current, which
    // loads WPF's PresentationFramework, and Mono has none (TypeInitializationException). The SaaS token check of
    // the same part runs.
    public class FeatureAvailabilityTests
    {
        [Fact]
        public void SaasTokenIsExpiredOnlyOutsideItsLifetime()
        {
            var handler = new JwtSecurityTokenHandler();
            string Token(int fromHours, int toHours) => handler.WriteToken(new JwtSecurityToken(
                notBefore: DateTime.UtcNow.AddHours(fromHours), expires: DateTime.UtcNow.AddHours(toHours)));

            Assert.False(SaasUtils.IsTokenExpired(Token(-1, 1)));
            Assert.True(SaasUtils.IsTokenExpired(Token(-2, -1)));
            Assert.True(SaasUtils.IsTokenExpired("not a token"));
        }
    }
}
