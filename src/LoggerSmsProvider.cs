/*
 * Internal provider that accepts any phone number and, instead of sending, writes the message to
 * the log at Information level.
 */
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
namespace EvreVex.Vcp.Sms
{
    class LoggerSmsProvider : SmsProviderBase
    {
        public const string ProviderName = "Logger";
        /// <summary>
        /// .* matches every number, so CanSendAsync returns true for any message sent to this
        /// provider.
        /// </summary>
        public const string ProviderPhoneNumberPattern = ".*";
        public override string Name => ProviderName;
        public override string PhoneNumberPattern => ProviderPhoneNumberPattern;
        protected override Task SendSmsAsync(SmsMessage sms)
        {
            Logger.LogInformation("LogSms: {0}", Serialize(sms));
            return Task.CompletedTask;
        }
        /// <summary>
        /// For phone 967771234567, text "Hi" and property Id=5 it yields "PhoneNumber:
        /// 967771234567, Text: Hi, Id: 5, ", keeping the trailing separator.
        /// </summary>
        private string Serialize(SmsMessage sms)
        {
            StringBuilder logBuilder = new StringBuilder();
            logBuilder.Append($"{nameof(sms.PhoneNumber)}: {sms.PhoneNumber}, ");
            logBuilder.Append($"{nameof(sms.Text)}: {sms.Text}, ");
            foreach (var prop in sms.Properties)
            {
                logBuilder.Append($"{prop.Key}: {prop.Value}, ");
            }
            return logBuilder.ToString();
        }
    }
}
