// Stand-in for the Vcp application framework: the core types, checks and extensions that
// EvreVex.Vcp.Sms calls, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;

using Ixtetor.Vcp.Logging;

namespace Ixtetor.Vcp
{
    public class VcpException : Exception
    {
        public VcpException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }
            return value;
        }

        public static string NotNullOrWhiteSpace(string value, string parameterName)
        {
            if (value.IsNullOrWhiteSpace())
            {
                throw new ArgumentException($"{parameterName} can not be null, empty or white space!", parameterName);
            }
            return value;
        }
    }

    public static class VcpExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Adds the factory's value only where the key is missing, and returns the stored value.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> factory)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = factory();
                dictionary[key] = value;
            }
            return value;
        }
    }
}

namespace Ixtetor.Vcp.Collections
{
    public interface ITypeList<TBase> : IEnumerable<Type>
    {
        void Add<T>() where T : TBase;
    }

    public class TypeList<TBase> : List<Type>, ITypeList<TBase>
    {
        public void Add<T>() where T : TBase
        {
            Add(typeof(T));
        }
    }

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> WhereIf<T>(this IEnumerable<T> source, bool condition, Func<T, bool> predicate)
        {
            return condition ? source.Where(predicate) : source;
        }
    }
}

namespace Ixtetor.Vcp.ExceptionHandling
{
    public interface IHasErrorCode
    {
        string Code { get; }
    }

    public interface IHasErrorDetails
    {
        string Details { get; }
    }
}

namespace Ixtetor.Vcp.Logging
{
    public interface IHasLogLevel
    {
        Microsoft.Extensions.Logging.LogLevel LogLevel { get; set; }
    }
}

namespace Ixtetor.Vcp.ObjectExtending
{
    [Serializable]
    public class ExtensibleObject
    {
    }
}

namespace Microsoft.Extensions.Logging
{
    public static class VcpLoggerExtensions
    {
        /// <summary>
        /// Logs the exception at its own level where it has one, else at Error.
        /// </summary>
        public static void LogException(this ILogger logger, Exception exception)
        {
            var logLevel = (exception as IHasLogLevel)?.LogLevel ?? LogLevel.Error;
            logger.Log(logLevel, exception, "{Message}", exception.Message);
        }
    }
}
