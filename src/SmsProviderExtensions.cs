/*
 * Convenience overload that builds an SmsMessage, lets configure fill in its Properties, and sends
 * it through the provider.
 */
using System.Threading.Tasks;

using Volo.Abp;

namespace EvreVex.Vcp.Sms
{
    public static class SmsProviderExtensions
    {
        public static Task SendAsync(this ISmsProvider smsProvider, string phoneNumber, string text, System.Action<SmsMessage> configure = null)
        {
            Check.NotNull(smsProvider, nameof(smsProvider));

            // A blank phone number or text throws here, before configure runs.
            var message = new SmsMessage(phoneNumber, text);

            configure?.Invoke(message);

            return smsProvider.SendAsync(message);
        }
    }
}
