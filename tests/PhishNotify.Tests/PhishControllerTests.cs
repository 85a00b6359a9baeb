/*
 * Checks that _phishTestId reads data-id only from the img whose id is siq-image; a data-id on
 * another image, or that image without one, gives null.
 */
using PhishNotify.Core;
using Xunit;

namespace PhishNotify.Tests
{
    public class PhishControllerTests : ServiceTests
    {
        [Theory]
        [InlineData("<p>Hi</p><img id=\"siq-image\" data-id=\"sim-42\" src=\"x.png\">", "sim-42")]
        [InlineData("<p>Hi</p><img src=\"x.png\" data-id=\"sim-42\">", null)]
        [InlineData("<img id=\"siq-image\" src=\"x.png\">", null)]
        public void PhishTestIdIsTheDataIdOfTheSimulationImage(string html, string expected)
        {
            var controller = new PhishController("16.0", "me@corp.example");
            Assert.Equal(expected, controller._phishTestId(new EmailMessage { HtmlContent = html }));
        }
    }
}
