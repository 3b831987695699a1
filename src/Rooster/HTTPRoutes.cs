/*
 * Holds a request path, decoded from an encoded string when the type is first used.
 */
namespace Rooster
{
    public class HTTPRoutes
    {
        public static string GET_FRIEND_LIST = EncryptManager.decode("AQEEHF1CBwwEQQ8cAA==");
    }
}
