/*
 * Holds relative API paths for HTTPClientMain's base-url methods.
 */
namespace Rooster
{
    public class HTTPRoutes
    {
        #region all API Routers
        public const string GET_FRIEND_LIST = "users/fblogin";

        #endregion
    }
}
