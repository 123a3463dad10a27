/*
 * Exception for failed SMS sends, with the same code, details and log level properties as
 * SmsProviderMissingException; every constructor argument is optional.
 */
using System;
using Microsoft.Extensions.Logging;

using Volo.Abp;
using Volo.Abp.ExceptionHandling;
using Volo.Abp.Logging;

namespace EvreVex.Vcp.Sms
{
    [Serializable]
    public class SmsSendException : AbpException, IHasErrorCode, IHasErrorDetails, IHasLogLevel
    {
        public string Code { get; set; }
        public string Details { get; set; }
        /// <summary>
        /// Warning unless another level is passed.
        /// </summary>
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Creates a new <see cref="SmsSendException"/> object.
        /// </summary>
        public SmsSendException(
            string code = null,
            string message = null,
            string details = null,
            Exception innerException = null,
            LogLevel logLevel = LogLevel.Warning)
            : base(message, innerException)
        {
            Code = code;
            Details = details;
            LogLevel = logLevel;
        }

        /// <summary>
        /// Set arbitrary data property to the <see cref="AbpException.Data"/>.
        /// </summary>
        public SmsSendException WithData(string name, object value)
        {
            // Overwrites any entry with the same name and returns this for chaining, as in new
            // SmsSendException(message: "x").WithData("Provider", name).
            Data[name] = value;
            return this;
        }
    }
}
