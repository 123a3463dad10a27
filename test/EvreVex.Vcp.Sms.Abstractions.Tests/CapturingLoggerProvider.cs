/*
 * Hands itself out as the logger for every category, so all log calls land in one Entries list,
 * with every level enabled and scopes ignored; tests add it with AddProvider and look for exact
 * (level, text) pairs.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

namespace EvreVex.Vcp.Sms
{
    /// <summary>
    /// Keeps every log entry with its level and formatted message.
    /// </summary>
    public class CapturingLoggerProvider : ILoggerProvider, ILogger
    {
        public List<(LogLevel Level, string Message)> Entries { get; } = new List<(LogLevel Level, string Message)>();

        public ILogger CreateLogger(string categoryName) => this;

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // The formatter fills the message template with its arguments, so Entries holds the
            // final text.
            Entries.Add((logLevel, formatter(state, exception)));
        }

        public void Dispose()
        {
        }
    }
}
