/*
 * Checks that the content keeps the dictionary's order, encodes spaces as plus and &, = and @ as
 * percent escapes, sends a null value as an empty one, and sets the urlencoded media type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PhishNotify.Core;
using Xunit;

namespace PhishNotify.Tests
{
    public class MyFormUrlEncodedContentTests
    {
        [Fact]
        public async Task BodyJoinsEncodedPairsWithAmpersands()
        {
            var content = new MyFormUrlEncodedContent(new Dictionary<string, string>
            {
                { "subject", "Win a prize & more=now" },
                { "key", null },
                { "from_email", "a@b.example" },
            });
            Assert.Equal("subject=Win+a+prize+%26+more%3Dnow&key=&from_email=a%40b.example",
                await content.ReadAsStringAsync());
            Assert.Equal("application/x-www-form-urlencoded", content.Headers.ContentType.MediaType);
        }
    }
}
