/*
 * Provider configurations keyed by name. Configure fetches or creates the entry, setting Name to
 * the key when it creates one, then runs the action on that entry, so repeated calls build on the
 * same object.
 */
using System;
using System.Collections.Generic;

namespace EvreVex.Vcp.Sms
{
    public class VcpSmsProviderConfigurationDictionary : Dictionary<string, VcpSmsProviderConfiguration>
    {
        public void Configure(string providerName, Action<VcpSmsProviderConfiguration> configAction)
        {
            var configuration = this.GetOrAdd(providerName, () => new VcpSmsProviderConfiguration { Name = providerName });
            configAction(configuration);
        }
    }
}
