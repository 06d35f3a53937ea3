using ZENLELIX.Core.Tokens;

namespace ZENLELIX.Core.Login
{
    public static class LoginService
    {
        /// <summary>
        /// The token of the last successful sign-in.
        /// </summary>
        public static Token CurrentToken { get; set; }
    }
}
