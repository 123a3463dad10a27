/*
 * Base class for SMS providers. Subclasses supply Name, a phone pattern and SendSmsAsync. The base
 * class stores the configuration passed to Initial, wraps each send with debug logs and exception
 * logging, and answers CanSendAsync by matching the number against PhoneNumberPattern.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using Volo.Abp.DependencyInjection;

namespace EvreVex.Vcp.Sms
{
    public abstract class SmsProviderBase : ISmsProvider, ITransientDependency
    {
        public const string AnyPhoneNumberPattern = ".*";
        public const string YemeniPhoneNumberPattern = @"^(967)?7(0|1|3|7|8)\d{7}$";

        public abstract string Name { get; }
        public abstract string PhoneNumberPattern { get; }
        /// <summary>
        /// Must be set before Logger or LoggerFactory is read, since both are resolved through it.
        /// </summary>
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        protected ILoggerFactory LoggerFactory => LazyServiceProvider.LazyGetRequiredService<ILoggerFactory>();

        /// <summary>
        /// The logger is named after the runtime subclass, such as the full name of
        /// LoggerSmsProvider, and falls back to NullLogger when the factory gives null.
        /// </summary>
        protected ILogger Logger => LazyServiceProvider.LazyGetService<ILogger>(
            provider => LoggerFactory?.CreateLogger(GetType().FullName) ?? NullLogger.Instance);

        /// <summary>
        /// Null until Initial runs.
        /// </summary>
        protected VcpSmsProviderConfiguration Configuration { get; set; }

        public virtual Task Initial(VcpSmsProviderConfiguration configuration)
        {
            Configuration = configuration;
            return Task.CompletedTask;
        }

        public async Task SendAsync(SmsMessage smsMessage)
        {
            try
            {
                Logger.LogDebug("Start send");
                await SendSmsAsync(smsMessage);
                Logger.LogDebug("End send");
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // Rethrows the original exception after it has been logged.
                throw;
            }
        }
        public Task<bool> CanSendAsync(SmsMessage message)
        {
            // Matches the provider's own PhoneNumberPattern, not the pattern in Configuration that
            // the store uses.
            return Task.FromResult(Regex.IsMatch(message.PhoneNumber, PhoneNumberPattern));
        }
        protected abstract Task SendSmsAsync(SmsMessage sms);
    }
}
