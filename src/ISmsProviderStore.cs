/*
 * Contract for finding a provider configuration by name and listing the provider names suited to a
 * message.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvreVex.Vcp.Sms
{
    public interface ISmsProviderStore
    {
        Task<VcpSmsProviderConfiguration> FindAsync(string providerName);

        Task<IList<string>> ResolveAsync(SmsMessage message);
    }
}
