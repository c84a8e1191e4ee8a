/*
 * Windows toast notifications for messages that do not stop the app.
 */
namespace RstInfrastructure.Toast
{
    using System;

    using Microsoft.Toolkit.Uwp.Notifications;

    using NLog;

    using RST.Types;

    using RstInterfaces.Infrastructure;
    using RstInterfaces.Utils;

    using Windows.UI.Notifications;

    /// <summary>
    /// Shows Windows toasts through the community toolkit and reads whether the user allows them.
    /// Failures in either are logged as warnings and not passed on, so callers such as
    /// ExceptionHandler never get an exception from here.
    /// </summary>
    public class Toast : IToast
    {
        private readonly ILogger _logger;
        private readonly IResourceFetcher _resourceFetcher;

        public Toast(ILogger logger, IResourceFetcher resourceFetcher)
        {
            _logger = logger;
            _resourceFetcher = resourceFetcher;
        }

        public bool IsEnabled()
        {
            try
            {
                // Any setting other than Enabled counts as off, such as disabled by the user or by
                // group policy. A failure to read the setting also counts as off.
                return ToastNotificationManagerCompat.CreateToastNotifier().Setting == NotificationSetting.Enabled;
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Toast notification setting could not be read");
                return false;
            }
        }

        public void Show(string header, string message)
        {
            try
            {
                // The header and message are added as the first and second texts, with the
                // localized AppNotifications string as attribution.
                new ToastContentBuilder()
                    .AddText(header)
                    .AddText(message)
                    .AddAttributionText(_resourceFetcher.Fetch(ResourceKeys.AppNotifications))
                    .Show();
            }
            catch (Exception ex)
            {
                // Both texts go into the log, so a message that could not be shown is still
                // recorded.
                _logger.Warn(ex, $"Toast not shown: {header}: {message}");
            }
        }
    }
}
