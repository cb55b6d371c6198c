using System;
using System.Globalization;
using Castle.Core.Logging;
using Serilog;
using ILogger = Castle.Core.Logging.ILogger;

namespace Galroto.Logging
{
    /// <summary>
    /// Implements <see cref="ILogger"/> using Serilog.
    /// </summary>
    public class SerilogImp : ILogger
    {
        #region ILogger Members

        /// <summary>
        /// Creates new child logger with current configuration
        /// </summary>
        /// <param name="loggerName">Context name</param>
        /// <returns></returns>
        public ILogger CreateChildLogger(string loggerName)
        {
            // The logger name is ignored, so a child logger writes exactly like its parent.
            return new SerilogImp();
        }

        #region Is...Enabled
        #region IsDebugEnabled

        /// <summary>
        /// Determines if logging is enabled at the 
        /// <see cref="Debug(string)">Debug</see> level.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// 	<see langword="true"/> if logging is enabled at the 
        /// <see cref="Debug(string)">Debug</see> level; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsDebugEnabled => Log.IsEnabled(Serilog.Events.LogEventLevel.Debug);

        #endregion

        #region IsErrorEnabled

        /// <summary>
        /// Determines if logging is enabled at the 
        /// <see cref="Debug(string)">Error</see> level.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// 	<see langword="true"/> if logging is enabled at the 
        /// <see cref="Debug(string)">Error</see> level; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsErrorEnabled => Log.IsEnabled(Serilog.Events.LogEventLevel.Error);

        #endregion

        #region IsFatalEnabled

        /// <summary>
        /// Determines if logging is enabled at the 
        /// <see cref="Debug(string)">Fatal</see> level.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// 	<see langword="true"/> if logging is enabled at the 
        /// <see cref="Debug(string)">Fatal</see> level; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsFatalEnabled => Log.IsEnabled(Serilog.Events.LogEventLevel.Fatal);

        #endregion

        #region IsInfoEnabled

        /// <summary>
        /// Determines if logging is enabled at the 
        /// <see cref="Debug(string)">Info</see> level.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// 	<see langword="true"/> if logging is enabled at the 
        /// <see cref="Debug(string)">Info</see> level; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsInfoEnabled => Log.IsEnabled(Serilog.Events.LogEventLevel.Information);

        #endregion

        #region IsWarnEnabled

        /// <summary>
        /// Determines if logging is enabled at the 
        /// <see cref="Debug(string)">Warn</see> level.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// 	<see langword="true"/> if logging is enabled at the 
        /// <see cref="Debug(string)">Warn</see> level; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsWarnEnabled => Log.IsEnabled(Serilog.Events.LogEventLevel.Warning);

        #endregion

        #endregion


        #region Debug

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Debug(string)">Debug</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Debug(string message)
        {
           // The message goes to Serilog as a message template, so braces in the text are read as
           // template holes rather than printed literally.
           Log.Debug(message);
        }

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Debug(string)">Debug</see> level.
        /// </summary>
        /// <param name="messageFactory">The message factory to log.</param>
        public void Debug(Func<string> messageFactory)
        {
            // A null factory logs nothing. The factory is called even when Debug is disabled.
            if (messageFactory == null) return;
            Log.Debug(messageFactory());
        }

        /// <summary>
        /// Logs the specified message and exception
        /// at the <see cref="Debug(string)">Debug</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void Debug(string message, Exception exception)
        {
            // Serilog takes the exception first, which is the reverse of this method's parameter
            // order.
            Log.Debug(exception, message);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Debug(string)">Debug</see> 
        /// level.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void DebugFormat(string format, params object[] args)
        {
            // This routes through the formatProvider overload, which passes a null exception.
            DebugFormat(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Debug(string)">Debug</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void DebugFormat(Exception exception, string format, params object[] args)
        {
            DebugFormat(exception, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Debug(string)">Debug</see> 
        /// level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            DebugFormat(null, formatProvider, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Debug(string)">Debug</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void DebugFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
        {
            // The text is formatted with string.Format before Serilog sees it, and the result is
            // then still read as a Serilog template. A format mismatch throws FormatException to
            // the caller.
            Log.Debug(exception, string.Format(formatProvider, format, args));
        }

        #endregion Debug

        #region Error

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Error(string)">Error</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Error(string message)
        {
            // The message is passed to Serilog as a message template, as in Debug.
            Log.Error(message);
        }

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Error(string)">Error</see> level.
        /// </summary>
        /// <param name="messageFactory">The message factory to log.</param>
        public void Error(Func<string> messageFactory)
        {
            // A null factory logs nothing.
            if (messageFactory == null) return;
            Log.Error(messageFactory());
        }

        /// <summary>
        /// Logs the specified message and exception
        /// at the <see cref="Error(string)">Error</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void Error(string message, Exception exception)
        {
            Log.Error(exception, message);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Error(string)">Error</see> 
        /// level.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void ErrorFormat(string format, params object[] args)
        {
            // The cast picks the overload with the exception parameter and avoids an ambiguous
            // call.
            ErrorFormat((Exception)null, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Error(string)">Error</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void ErrorFormat(Exception exception, string format, params object[] args)
        {
            ErrorFormat(exception, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Error(string)">Error</see> 
        /// level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            ErrorFormat(null, formatProvider, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Error(string)">Error</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void ErrorFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
        {
            // A format mismatch throws FormatException to the caller, and the formatted text is
            // still read as a Serilog template.
            Log.Error(exception, string.Format(formatProvider, format, args));
        }

        #endregion Error

        #region Fatal

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Fatal(string)">Fatal</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Fatal(string message)
        {
            Log.Fatal(message);
        }

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Fatal(string)">Fatal</see> level.
        /// </summary>
        /// <param name="messageFactory">The message factory to log.</param>
        public void Fatal(Func<string> messageFactory)
        {
            // A null factory logs nothing.
            if (messageFactory == null) return;
            Log.Fatal(messageFactory());
        }

        /// <summary>
        /// Logs the specified message and exception
        /// at the <see cref="Fatal(string)">Fatal</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void Fatal(string message, Exception exception)
        {
            Log.Fatal(exception, message);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Fatal(string)">Fatal</see> 
        /// level.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void FatalFormat(string format, params object[] args)
        {
            // The cast picks the overload with the exception parameter.
            FatalFormat((Exception)null, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Fatal(string)">Fatal</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void FatalFormat(Exception exception, string format, params object[] args)
        {
            FatalFormat(exception, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Fatal(string)">Fatal</see> 
        /// level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            FatalFormat(null, formatProvider, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Fatal(string)">Fatal</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void FatalFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
        {
            // The text is formatted first and then passed to Serilog as a template.
            Log.Fatal(exception, string.Format(formatProvider, format, args));
        }

        #endregion Fatal

        #region Info

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Info(string)">Info</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Info(string message)
        {
            // This maps to Serilog's Information level.
            Log.Information(message);
        }

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Info(string)">Info</see> level.
        /// </summary>
        /// <param name="messageFactory">The message factory to log.</param>
        public void Info(Func<string> messageFactory)
        {
            // A null factory logs nothing.
            if (messageFactory == null) return;
            Log.Information(messageFactory());
        }

        /// <summary>
        /// Logs the specified message and exception
        /// at the <see cref="Info(string)">Info</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void Info(string message, Exception exception)
        {
            Log.Information(exception, message);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Info(string)">Info</see> 
        /// level.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void InfoFormat(string format, params object[] args)
        {
            // The cast picks the overload with the exception parameter.
            InfoFormat((Exception)null, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Info(string)">Info</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void InfoFormat(Exception exception, string format, params object[] args)
        {
            InfoFormat(exception, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Info(string)">Info</see> 
        /// level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            InfoFormat(null, formatProvider, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Info(string)">Info</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void InfoFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
        {
            // The text is formatted first, then logged at Information level.
            Log.Information(exception, string.Format(formatProvider, format, args));
        }

        #endregion Info

        #region Warn

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Warn(string)">Warn</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Warn(string message)
        {
            // This maps to Serilog's Warning level.
            Log.Warning(message);
        }

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Warn(string)">Warn</see> level.
        /// </summary>
        /// <param name="messageFactory">The message factory to log.</param>
        public void Warn(Func<string> messageFactory)
        {
            // A null factory logs nothing.
            if (messageFactory == null) return;
            Log.Warning(messageFactory());
        }

        /// <summary>
        /// Logs the specified message and exception
        /// at the <see cref="Warn(string)">Warn</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void Warn(string message, Exception exception)
        {
            Log.Warning(exception, message);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Warn(string)">Warn</see> 
        /// level.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void WarnFormat(string format, params object[] args)
        {
            // This passes a null format provider rather than CurrentCulture, so string.Format
            // falls back to the current culture itself.
            WarnFormat(null, null, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Warn(string)">Warn</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method
        /// using the <see cref="CultureInfo.CurrentCulture">current culture</see>
        /// of the <c>Thread</c> as <c>IFormatProvider</c>.
        /// </remarks>
        public void WarnFormat(Exception exception, string format, params object[] args)
        {
            WarnFormat(exception, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Warn(string)">Warn</see> 
        /// level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            // The exception is passed as null.
            WarnFormat(null, formatProvider, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Warn(string)">Warn</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        /// <remarks>
        /// The message is formatted using the <c>String.Format(string, object[])</c> method.
        /// </remarks>
        public void WarnFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
        {
            // The text is formatted first, then logged at Warning level.
            Log.Warning(exception, string.Format(formatProvider, format, args));
        }

        #endregion Warn

        #region Trace

        /// <summary>
        /// Determines if logging is enabled at the 
        /// <see cref="Trace(string)">Trace</see> level, which is Serilog's Verbose level.
        /// </summary>
        public bool IsTraceEnabled => Log.IsEnabled(Serilog.Events.LogEventLevel.Verbose);

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Trace(string)">Trace</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Trace(string message)
        {
            Log.Verbose(message);
        }

        /// <summary>
        /// Logs the specified message at the 
        /// <see cref="Trace(string)">Trace</see> level.
        /// </summary>
        /// <param name="messageFactory">The message factory to log.</param>
        public void Trace(Func<string> messageFactory)
        {
            if (messageFactory == null) return;
            Log.Verbose(messageFactory());
        }

        /// <summary>
        /// Logs the specified message and exception
        /// at the <see cref="Trace(string)">Trace</see> level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void Trace(string message, Exception exception)
        {
            Log.Verbose(exception, message);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Trace(string)">Trace</see> 
        /// level, in the current culture.
        /// </summary>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        public void TraceFormat(string format, params object[] args)
        {
            TraceFormat(null, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Trace(string)">Trace</see> 
        /// level, in the current culture.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        public void TraceFormat(Exception exception, string format, params object[] args)
        {
            TraceFormat(exception, CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Trace(string)">Trace</see> 
        /// level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        public void TraceFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            TraceFormat(null, formatProvider, format, args);
        }

        /// <summary>
        /// Logs a formatted message string with the <see cref="Trace(string)">Trace</see> 
        /// level.
        /// </summary>
        /// <param name="exception">An exception to be logged</param>
        /// <param name="formatProvider">An <see cref="IFormatProvider" /> that supplies culture-specific formatting information.</param>
        /// <param name="format">A composite format string.</param>
        /// <param name="args">An array of objects to write using format.</param>
        public void TraceFormat(Exception exception, IFormatProvider formatProvider, string format, params object[] args)
        {
            Log.Verbose(exception, string.Format(formatProvider, format, args));
        }

        #endregion Trace

        #endregion ILogger Members
    }
}
