/*
 * xUnit tests check that Modem builds a set-channel request ending in a four-digit lowercase hex
 * checksum, and that ResponseIsOk accepts only the exact bracketed answer for its channel,
 * rejecting other result codes, channels, address case, missing fields or reversed brackets.
 */
using Xunit;

namespace F1F2DirectConnection.Tests
{
    public class ModemTests
    {
        [Fact]
        public void SetChannelRequestEndsWithModbusCrc()
        {
            var modem = new Modem();
            // Here the channel is set after construction, while the other tests pass it to the
            // constructor.
            modem.SetChannel(5);
            Assert.Equal("<pswd=MODEM_PASSWORD addr=local cmd=set ch=5 crc=dd5f>", modem.SetChannelRequest());
        }

        [Fact]
        public void ResponseIsOkAcceptsMatchingAnswer()
        {
            Assert.True(new Modem(5).ResponseIsOk("<r=0 ch=5 addr=local>"));
        }

        [Theory]
        [InlineData("<r=1 ch=5 addr=local>")]
        [InlineData("<r=x ch=5 addr=local>")]
        [InlineData("<r=0 ch=6 addr=local>")]
        [InlineData("<r=0 ch=5 addr=Local>")]
        [InlineData("<r=0 ch=5>")]
        [InlineData("r=0 ch=5 addr=local")]
        [InlineData(">r=0 ch=5 addr=local<")]
        public void ResponseIsOkRejects(string response)
        {
            Assert.False(new Modem(5).ResponseIsOk(response));
        }
    }
}
