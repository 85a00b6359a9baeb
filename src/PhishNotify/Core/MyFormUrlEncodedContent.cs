/*
 * Builds an application/x-www-form-urlencoded request body from name-value pairs, joining
 * URL-encoded pairs with '&' and '=' and storing the bytes in a ByteArrayContent.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace PhishNotify.Core
{
    public class MyFormUrlEncodedContent : ByteArrayContent
    {
        public MyFormUrlEncodedContent(IEnumerable<KeyValuePair<String, String>> nameValueCollection)
            : base(GetContentByteArray(nameValueCollection))
        {
            Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        /// <summary>
        /// The null check runs while the base constructor's argument is computed, so a null
        /// collection throws ArgumentNullException before any content exists.
        /// </summary>
        private static Byte[] GetContentByteArray(IEnumerable<KeyValuePair<String, String>> nameValueCollection)
        {
            if (nameValueCollection == null)
            {
                throw new ArgumentNullException("nameValueCollection");
            }

            // Build up combined string and then encode it.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<String, String> nameValuePair in nameValueCollection)
            {
                // The separator goes before every pair but the first, and an empty collection
                // yields zero bytes.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append('&');
                }

                stringBuilder.Append(Encode(nameValuePair.Key));
                stringBuilder.Append('=');
                stringBuilder.Append(Encode(nameValuePair.Value));
            }

            return Encoding.Default.GetBytes(stringBuilder.ToString());
        }

        private static String Encode(String data)
        {
            // Null and empty both encode as nothing, so a pair with a null value gives "key=".
            if (String.IsNullOrEmpty(data))
            {
                return String.Empty;
            }

            return WebUtility.UrlEncode(data).Replace("%20", "+");
        }
    }
}
