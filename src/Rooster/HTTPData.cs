/*
 * Builds request data for HTTPClientMain: a dictionary from parallel key and value arrays, and a
 * query string from a dictionary.
 */
using System.Collections.Generic;

using System.Linq;

namespace Rooster
{
    public class HTTPData
    {
        public static Dictionary<string,string> CreateData(string[] keys, string[] values)
        {
            // Arrays of different lengths give an empty dictionary rather than an error; null
            // arrays throw here, and duplicate keys make Add throw below.
            if (keys.Length != values.Length)
                return new Dictionary<string, string>();

            Dictionary<string,string> dict = new Dictionary<string, string>();
            for (int i = 0; i < keys.Length; i++)
            {
                dict.Add(keys[i], values[i]);                
            }
            return dict;
        }

        /// <summary>
        /// Keys and values are URL-escaped and joined, for example {a:1,b:"x&amp;y"} gives
        /// "?a=1&amp;b=x%26y". An empty dictionary gives "?".
        /// </summary>
        public static string GenerateURL(Dictionary<string,string> data)
        {
            return "?" + string.Join("&", data.Select(x=> System.Uri.EscapeDataString(x.Key) + "=" + System.Uri.EscapeDataString(x.Value)).ToArray());
        }
    }
}
