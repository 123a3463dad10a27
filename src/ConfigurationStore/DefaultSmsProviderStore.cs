/*
 * Serves SMS provider configurations from options: FindAsync looks one up by name, and
 * ResolveAsync returns the names of active providers whose configured phone pattern matches a
 * message, lowest Order first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Microsoft.Extensions.Options;

using Volo.Abp.DependencyInjection;

namespace EvreVex.Vcp.Sms.ConfigurationStore
{
    [Dependency(TryRegister = true)]
    public class DefaultSmsProviderStore : ISmsProviderStore, ITransientDependency
    {
        private readonly VcpDefaultSmsProviderStoreOptions options;

        public DefaultSmsProviderStore(IOptionsMonitor<VcpDefaultSmsProviderStoreOptions> options)
        {
            // Reads the options once per instance and fills blank names from their keys.
            this.options = options.CurrentValue;
            this.options.Validate();
        }

        public Task<VcpSmsProviderConfiguration> FindAsync(string providerName)
        {
            VcpSmsProviderConfiguration providerConfiguration = null;
            // A missing name, or null Providers, leaves the comparison false and yields a null
            // result.
            if (options.Providers?.TryGetValue(providerName, out providerConfiguration) != true)
            {
                providerConfiguration = null;
            }
            return Task.FromResult(providerConfiguration);
         }
        public Task<IList<string>> ResolveAsync(SmsMessage message)
        {
            // A null Providers yields a null list, and providers with blank patterns are skipped
            // rather than matched.
            return Task.FromResult<IList<string>>(options.Providers?.Values
                .Where(t => t.IsActive && !string.IsNullOrWhiteSpace(t.PhoneNumberPattern) && Regex.IsMatch(message.PhoneNumber, t.PhoneNumberPattern))
                .OrderBy(t => t.Order)
                .Select(t => t.Name)
                .ToList());
        }
    }
}
