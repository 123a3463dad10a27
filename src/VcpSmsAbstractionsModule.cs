/*
 * ABP module that registers LoggerSmsProvider in VcpSmsOptions.Providers, which GetProviders drops
 * when LoggerProviderEnabled is false.
 */
using Volo.Abp.Modularity;

namespace EvreVex.Vcp.Sms
{
    public class VcpSmsAbstractionsModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<VcpSmsOptions>(options =>
            {
                options.Providers.Add<LoggerSmsProvider>();
            });
        }
    }
}
