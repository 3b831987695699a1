/*
 * Builds request parameters: pairs keys with values into a dictionary and turns a dictionary into
 * a query string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Rooster
{
    public class HTTPData
    {
        public static Dictionary<string, string> CreateData(string[] keys, string[] values)
        {
            // Arrays of unequal length give an empty dictionary rather than an error, while a
            // repeated key makes Add throw.
            if (keys.Length < values.Length || keys.Length > values.Length)
                return new Dictionary<string, string>();
            var data = new Dictionary<string, string>();
            for (int i = 0; i < keys.Length; i++)
            {
                data.Add(keys[i], values[i]);
            }

            return data;
        }

        public static string GenerateURL(Dictionary<string, string> data)
        {
            // For example, keys a and b with values 1 and 2 give "?a=1&b=2"; nothing is
            // URL-escaped.
            return "?" + string.Join("&", data.Select(x => x.Key + "=" + x.Value).ToArray());
        }
    }
}
