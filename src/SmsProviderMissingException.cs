/*
 * Exception raised when no SMS provider serves a phone number. It carries an error code, details
 * and a log level, which ABP exception handling reads through the interfaces it implements.
 */
using System;

using Volo.Abp;
using Volo.Abp.ExceptionHandling;
using Volo.Abp.Logging;

using Microsoft.Extensions.Logging;

namespace EvreVex.Vcp.Sms
{
    [Serializable]
    public class SmsProviderMissingException : AbpException, IHasErrorCode, IHasErrorDetails, IHasLogLevel
    {
        public string Code { get; set; }
        public string Details { get; set; }
        /// <summary>
        /// Defaults to Warning in both constructors.
        /// </summary>
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Creates a new <see cref="SmsProviderMissingException"/> object.
        /// </summary>
        public SmsProviderMissingException(string phoneNumber)
            : this(code: null,
                  message: $"Sms provider for phoneNumber '{phoneNumber}' is missing.",
                  details: null,
                  innerException: null,
                  logLevel: LogLevel.Warning)
        {
            // Stores the number in Exception.Data under "PhoneNumber"; for example, "0771" gives
            // the message "Sms provider for phoneNumber '0771' is missing."
            WithData("PhoneNumber", phoneNumber);
        }

        /// <summary>
        /// Creates a new <see cref="SmsProviderMissingException"/> object.
        /// </summary>
        public SmsProviderMissingException(
            string code = null,
            string message = null,
            string details = null,
            Exception innerException = null,
            LogLevel logLevel = LogLevel.Warning)
            : base(message, innerException)
        {
            // A lone positional string binds to the phone-number constructor, which needs no
            // defaulted parameters, so a custom message must be passed by name as message:.
            Code = code;
            Details = details;
            LogLevel = logLevel;
        }

        /// <summary>
        /// Set arbitrary data property to the <see cref="AbpException.Data"/>.
        /// </summary>
        public SmsProviderMissingException WithData(string name, object value)
        {
            // Returns this so calls can be chained after construction.
            Data[name] = value;
            return this;
        }
    }
}
