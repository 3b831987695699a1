/*
 * Carries a response body as text to request callbacks.
 */
using UnityEngine;

namespace Rooster
{
    public class HTTPResponseCallback
    {
        public string json;
    }
}
