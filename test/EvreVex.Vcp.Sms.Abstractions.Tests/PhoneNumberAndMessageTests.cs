/*
 * Checks phone-number normalizing, SmsMessage argument checks and the contents of
 * SmsProviderMissingException directly, with no container.
 */
using System;
using System.Threading.Tasks;

using Xunit;

namespace EvreVex.Vcp.Sms
{
    public class PhoneNumberAndMessageTests
    {
        [Fact]
        public void FixedYemeniPhoneNumberCleansAndAddsPrefixOnce()
        {
            // Expected results: symbols and spaces are dropped, a leading 0 becomes 967, and a
            // leading 00967 loses its 00 without a second 967.
            Assert.Equal("967771234567", "+967 (77) 123-4567".FixedYemeniPhoneNumber());
            Assert.Equal("967771234567", "0771234567".FixedYemeniPhoneNumber());
            Assert.Equal("967771234567", "00967771234567".FixedYemeniPhoneNumber());
            // An email-like value comes back unchanged, and a +44 number loses + and spaces but
            // gets no 967 prefix.
            Assert.Equal("sms-user.name@example.com", "sms-user.name@example.com".FixedYemeniPhoneNumber());
            Assert.Equal("442079460000", "+44 20 7946 0000".FixedYemeniPhoneNumber());
        }

        [Fact]
        public async Task MessageRejectsBlankValuesAndNullProvider()
        {
            // ThrowsAny lets a null number surface as ArgumentNullException, which derives from
            // ArgumentException; the blank cases expect the exact type.
            Assert.ThrowsAny<ArgumentException>(() => new SmsMessage(null, "Hi"));
            Assert.Throws<ArgumentException>(() => new SmsMessage(" ", "Hi"));
            Assert.Throws<ArgumentException>(() => new SmsMessage("967771234567", ""));
            // A call on a null receiver that yields ArgumentNullException instead of
            // NullReferenceException means this two-argument SendAsync is an extension method that
            // checks its receiver.
            await Assert.ThrowsAsync<ArgumentNullException>(() => ((ISmsProvider)null).SendAsync("967771234567", "Hi"));
        }

        [Fact]
        public void MissingProviderExceptionNamesNumberAsWarning()
        {
            var exception = new SmsProviderMissingException("967771234567");

            Assert.Contains("967771234567", exception.Message);
            Assert.Equal(Microsoft.Extensions.Logging.LogLevel.Warning, exception.LogLevel);
            // WithData overwrites an existing key and returns the exception, so it can be chained.
            Assert.Equal("967771234567", exception.Data["PhoneNumber"]);
            Assert.Equal("other", exception.WithData("PhoneNumber", "other").Data["PhoneNumber"]);
        }
    }
}
