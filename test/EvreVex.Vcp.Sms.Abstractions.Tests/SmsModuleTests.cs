/*
 * Builds a real container per test with the module, a shared log capture and optional store
 * settings, then checks provider registration, the default store's lookup and ordering, the Logger
 * provider's output, and how SmsProviderBase logs and rethrows a send failure. Two nested classes
 * stand in as a host's own store and as a provider whose send always fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Volo.Abp;
using Volo.Abp.DependencyInjection;

using EvreVex.Vcp.Sms.ConfigurationStore;
using Xunit;

namespace EvreVex.Vcp.Sms
{
    /// <summary>
    /// Runs each job through the module as a host loads it.
    /// </summary>
    public class SmsModuleTests
    {
        private const string PhoneNumber = "967771234567";

        /// <summary>
        /// xUnit makes a new class instance for each test, so captured entries never carry over
        /// between tests.
        /// </summary>
        private readonly CapturingLoggerProvider logs = new CapturingLoggerProvider();

        private ServiceProvider BuildServiceProvider(Action<VcpDefaultSmsProviderStoreOptions> configureStore = null, Action<IServiceCollection> beforeModule = null)
        {
            var services = new ServiceCollection();
            // Host registrations go in before the module; the registration test shows that a
            // host's ISmsProviderStore added here is kept.
            beforeModule?.Invoke(services);
            var application = services.AddApplication<VcpSmsAbstractionsModule>(options => options.UsePropertyInjection());
            services.AddLogging(builder => builder.AddProvider(logs));
            services.Configure(configureStore ?? (options => { }));
            var provider = services.BuildServiceProvider();
            // The caller owns and disposes the returned provider.
            application.Initialize(provider);
            return provider;
        }

        [Fact]
        public void ModuleRegistersLoggerProviderAndDefaultStore()
        {
            using var provider = BuildServiceProvider();
            var smsOptions = provider.GetRequiredService<IOptions<VcpSmsOptions>>().Value;

            // GetProviders yields types, so each type is resolved and cast to read its Name.
            Assert.Contains(smsOptions.GetProviders(), t => ((ISmsProvider)provider.GetRequiredService(t)).Name == "Logger");
            Assert.IsType<DefaultSmsProviderStore>(provider.GetRequiredService<ISmsProviderStore>());
            // Turning the flag off on the already resolved options empties GetProviders, so the
            // list follows the flag at each call and Logger is the only default provider.
            smsOptions.LoggerProviderEnabled = false;
            Assert.Empty(smsOptions.GetProviders());

            using var hostProvider = BuildServiceProvider(beforeModule: services => services.AddTransient<ISmsProviderStore, HostSmsProviderStore>());
            Assert.IsType<HostSmsProviderStore>(hostProvider.GetRequiredService<ISmsProviderStore>());
        }

        [Fact]
        public async Task FindAsyncGivesOneEntryPerNameWithNameFromKey()
        {
            using var provider = BuildServiceProvider(options =>
            {
                // Two Configure calls on "Main" both reach one entry, so Order 5 and AppKey "key"
                // survive together.
                options.Providers.Configure("Main", c => c.Order = 5);
                options.Providers.Configure("Main", c => c.AppKey = "key");
                // The entry's blank Name comes back as its key, "Unnamed", and an unknown key
                // gives null.
                options.Providers.Add("Unnamed", new VcpSmsProviderConfiguration { Name = " " });
            });
            var store = provider.GetRequiredService<ISmsProviderStore>();

            var main = await store.FindAsync("Main");
            Assert.Equal(("Main", 5, "key"), (main.Name, main.Order, main.AppKey));
            Assert.Equal("Unnamed", (await store.FindAsync("Unnamed")).Name);
            Assert.Null(await store.FindAsync("Unknown"));
        }

        [Fact]
        public async Task ResolveAsyncGivesActiveMatchingProvidersByOrder()
        {
            using var provider = BuildServiceProvider(options =>
            {
                // For 967771234567, Inactive is dropped for IsActive false, Other because ^44 does
                // not match, and Blank for its whitespace pattern; Early (Order 1, matching
                // pattern) comes before Late (Order 2, no pattern set).
                options.Providers.Configure("Late", c => c.Order = 2);
                options.Providers.Configure("Early", c => { c.Order = 1; c.PhoneNumberPattern = PhoneNumberHelper.YemeniPhoneNumberFullPattern; });
                options.Providers.Configure("Inactive", c => c.IsActive = false);
                options.Providers.Configure("Blank", c => c.PhoneNumberPattern = " ");
                options.Providers.Configure("Other", c => c.PhoneNumberPattern = "^44");
            });

            var names = await provider.GetRequiredService<ISmsProviderStore>().ResolveAsync(new SmsMessage(PhoneNumber, "Hi"));

            Assert.Equal(new[] { "Early", "Late" }, names);
        }

        [Fact]
        public async Task LoggerProviderLogsMessageWithProperties()
        {
            using var provider = BuildServiceProvider();
            var smsProvider = provider.GetServices<ISmsProvider>().Single(p => p.Name == "Logger");

            Assert.True(await smsProvider.CanSendAsync(new SmsMessage(PhoneNumber, "Hi")));
            // The callback adds a property to the built message, and the expected line ends with
            // each property as "key: value, ".
            await smsProvider.SendAsync(PhoneNumber, "Hello", message => message.Properties["key"] = "value");

            Assert.Contains((LogLevel.Information, $"LogSms: PhoneNumber: {PhoneNumber}, Text: Hello, key: value, "), logs.Entries);
        }

        [Fact]
        public async Task SendAsyncLogsAndRethrowsFailure()
        {
            using var provider = BuildServiceProvider();
            // Built without the container, so the lazy provider is set by hand to tie its logging
            // to this container's capture.
            var smsProvider = new FailingSmsProvider { LazyServiceProvider = provider.GetRequiredService<IAbpLazyServiceProvider>() };

            var thrown = await Assert.ThrowsAsync<SmsSendException>(() => smsProvider.SendAsync(new SmsMessage(PhoneNumber, "Hi")));

            // The same instance is rethrown unwrapped, and it is logged with its own Warning level
            // and message.
            Assert.Same(smsProvider.Failure, thrown);
            Assert.Contains((LogLevel.Warning, thrown.Message), logs.Entries);
        }

        private class HostSmsProviderStore : ISmsProviderStore
        {
            /// <summary>
            /// Returns nothing; only its type is checked.
            /// </summary>
            public Task<VcpSmsProviderConfiguration> FindAsync(string providerName) => Task.FromResult<VcpSmsProviderConfiguration>(null);

            public Task<IList<string>> ResolveAsync(SmsMessage message) => Task.FromResult<IList<string>>(new List<string>());
        }

        private class FailingSmsProvider : SmsProviderBase
        {
            public SmsSendException Failure { get; } = new SmsSendException(message: "Gateway refused", logLevel: LogLevel.Warning);

            public override string Name => "Failing";

            public override string PhoneNumberPattern => AnyPhoneNumberPattern;

            /// <summary>
            /// The throw happens synchronously, not as a faulted task, and the base still logs and
            /// rethrows it.
            /// </summary>
            protected override Task SendSmsAsync(SmsMessage sms) => throw Failure;
        }
    }
}
