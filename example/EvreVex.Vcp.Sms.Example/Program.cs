/*
 * Sends args[1] as a text to the number in args[0] through a container built with console logging
 * and the SMS module, with the "Logger" provider limited to the Yemeni full-number pattern. It
 * asks the store for provider names, matches each name against the providers that the module
 * options list, and sends through the first provider that accepts the message, set up with the
 * store's entry for that name. If no provider sends, it throws SmsProviderMissingException with
 * the number.
 */
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Volo.Abp;

using EvreVex.Vcp.Sms.ConfigurationStore;

namespace EvreVex.Vcp.Sms.Example
{
    /// <summary>
    /// Sends the text in the second argument to the phone number in the first, through the module.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var services = new ServiceCollection();
            services.AddLogging(builder => builder.AddConsole());
            var application = services.AddApplication<VcpSmsAbstractionsModule>(options => options.UsePropertyInjection());
            services.Configure<VcpDefaultSmsProviderStoreOptions>(options =>
            {
                options.Providers.Configure("Logger", provider => provider.PhoneNumberPattern = PhoneNumberHelper.YemeniPhoneNumberFullPattern);
            });
            using var serviceProvider = services.BuildServiceProvider();
            // Initialize must run after BuildServiceProvider and before any service is resolved
            // from it.
            application.Initialize(serviceProvider);

            // Both arguments must be given, or the array index throws.
            var message = new SmsMessage(args[0].FixedYemeniPhoneNumber(), args[1]);
            var store = serviceProvider.GetRequiredService<ISmsProviderStore>();
            var smsProviders = serviceProvider.GetRequiredService<IOptions<VcpSmsOptions>>().Value.GetProviders()
                .Select(providerType => (ISmsProvider)serviceProvider.GetRequiredService(providerType))
                .ToList();
            // The store's order decides which provider is tried first, and return stops at the
            // first send.
            foreach (var providerName in await store.ResolveAsync(message))
            {
                foreach (var smsProvider in smsProviders.Where(p => p.Name == providerName))
                {
                    if (await smsProvider.CanSendAsync(message))
                    {
                        await smsProvider.Initial(await store.FindAsync(providerName));
                        await smsProvider.SendAsync(message);
                        return;
                    }
                }
            }
            // Reached when the store gives no names, no provider Name matches, or every match
            // refuses the message.
            throw new SmsProviderMissingException(message.PhoneNumber);
        }
    }
}
