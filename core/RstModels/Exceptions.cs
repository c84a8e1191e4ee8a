/*
 * Defines the app's exception type, which carries an ErrorCode and a critical flag, and the
 * handler that turns any exception into a message for the user. The handler logs first, then takes
 * its header from resources and builds the message from the code's localized text plus any detail.
 * Critical exceptions go to DisplayMessage subscribers, and all others go to a toast.
 */
using System;
using System.Threading.Tasks;
using NLog;
using RST.Types;
using RstInterfaces.Exceptions;
using RstInterfaces.Infrastructure;
using RstInterfaces.Utils;

namespace RstModels.Exceptions
{
    public abstract class HsaExceptionBase : Exception
    {
        protected HsaExceptionBase(ErrorCode errorCode, string message, Exception inner, bool isCritical)
            : base(message, inner)
        {
            ErrorCode = errorCode;
            IsCritical = isCritical;
        }

        public ErrorCode ErrorCode { get; }

        /// <summary>
        /// Unlike ErrorCode, this is settable, so the severity can change after the exception is
        /// built.
        /// </summary>
        public bool IsCritical { get; set; }
    }

    public class HsaException : HsaExceptionBase
    {
        public HsaException(ErrorCode errorCode, string message, Exception inner, bool isCritical)
            : base(errorCode, message, inner, isCritical)
        {
        }

        /// <summary>
        /// The message is empty, so ExceptionHandler shows only the error code's text with no
        /// second line.
        /// </summary>
        public HsaException(ErrorCode errorCode, Exception inner)
            : base(errorCode, string.Empty, inner, false)
        {
        }
    }

    /// <summary>
    /// Logs every exception, then shows it: a critical one through DisplayMessage (the app shows
    /// it and shuts down), any other one as a toast.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        private readonly ILogger _logger;
        private readonly IToast _toast;
        private readonly IResourceFetcher _resourceFetcher;

        public ExceptionHandler(ILogger logger, IToast toast, IResourceFetcher resourceFetcher)
        {
            _logger = logger;
            _toast = toast;
            _resourceFetcher = resourceFetcher;
        }

        public event EventHandler<(string header, string message)> DisplayMessage;

        public Task Handle(Exception exception)
        {
            // Logging happens before anything is shown, so an error is recorded even if it is
            // never displayed.
            _logger.Error(exception, exception.Message);
            var header = _resourceFetcher.Fetch(ResourceKeys.ErrorHeader);
            var message = exception.Message;
            var isCritical = false;
            if (exception is HsaExceptionBase hsaException)
            {
                // For these exceptions the localized text for the code comes first. Example:
                // ActionFailed with the message "disk busy" shows the ActionFailed string, a
                // newline, then "disk busy".
                message = _resourceFetcher.TryGetEnumString(hsaException.ErrorCode).result;
                if (!string.IsNullOrEmpty(hsaException.Message))
                {
                    message += Environment.NewLine + hsaException.Message;
                }
                isCritical = hsaException.IsCritical;
            }

            if (isCritical)
            {
                // With no subscriber, a critical error is logged but not shown.
                DisplayMessage?.Invoke(this, (header, message));
            }
            else
            {
                _toast.Show(header, message);
            }
            // All the work is synchronous, so the returned task is already complete when awaited.
            return Task.CompletedTask;
        }
    }
}
