/*
 * Holds the named provider configurations for the default store; Validate copies each dictionary
 * key into any entry whose Name is blank, so key "Logger" with a null Name becomes Name "Logger".
 */
using System;
using System.Linq;

namespace EvreVex.Vcp.Sms.ConfigurationStore
{
    public class VcpDefaultSmsProviderStoreOptions
    {
        public VcpDefaultSmsProviderStoreOptions()
        {
            Providers = new VcpSmsProviderConfigurationDictionary();
        }
        public VcpSmsProviderConfigurationDictionary Providers { get; }
        public void Validate()
        {
            foreach (var provider in Providers.Where(p => p.Value.Name.IsNullOrWhiteSpace()))
            {
                provider.Value.Name = provider.Key;
            }
        }
    }
}
