using System;

namespace TelroTo.Modules.Core.Caching
{
    /// <summary>
    /// The token this update service holds for the online services; fetched on first use and kept until
    /// it expires or is reset.
    /// </summary>
    public class OnlineTokenCache
    {
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

        private readonly ExpiringCache<string> _token;

        public OnlineTokenCache(Func<string> requestToken)
        {
            _token = new ExpiringCache<string>(requestToken, TokenLifetime);
        }

        public string GetToken() => _token.Get();

        public void Reset() => _token.Invalidate();
    }
}
