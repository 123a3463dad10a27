/*
 * Contract for an SMS sender that is configured, checks whether it handles a message, then sends
 * it.
 */
using System.Threading.Tasks;

namespace EvreVex.Vcp.Sms
{
    public interface ISmsProvider
    {
        string Name { get; }

        Task Initial(VcpSmsProviderConfiguration configuration);

        Task<bool> CanSendAsync(SmsMessage message);
        Task SendAsync(SmsMessage smsMessage);
    }
}
