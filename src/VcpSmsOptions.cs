/*
 * Lists the registered SMS provider types and lets the logger provider be switched off.
 */
using System;
using System.Collections.Generic;

using Volo.Abp.Collections;

namespace EvreVex.Vcp.Sms
{
    public class VcpSmsOptions
    {
        public bool LoggerProviderEnabled { get; set; }

        public VcpSmsOptions()
        {
            Providers = new TypeList<ISmsProvider>();
            LoggerProviderEnabled = true;
        }
        public ITypeList<ISmsProvider> Providers { get; }
        public IEnumerable<Type> GetProviders()
        {
            // WhereIf filters only when the logger is disabled, and then removes LoggerSmsProvider
            // and any subclass of it.
            return Providers.WhereIf(!LoggerProviderEnabled, p => !typeof(LoggerSmsProvider).IsAssignableFrom(p));
        }
    }
}
