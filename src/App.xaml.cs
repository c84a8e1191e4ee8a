/*
 * Starts and runs the WPF application shell. The constructor creates the logger, toast, resource
 * fetcher and exception handler, then subscribes to unhandled dispatcher exceptions and to the
 * system display and preference events. OnStartup fills the static AutofacConfiguration.Container,
 * which later code here and in LicenseWindow reads. It then runs the startup checks, builds the
 * main view model with a flow direction taken from the UI culture, applies the contrast style and
 * shows the splash window modally. The main view appears only if the splash returns true;
 * otherwise the app shuts down. OnExit unsubscribes the static system events and disposes the
 * container.
 */
using Autofac;
using Newtonsoft.Json;
using NLog;
using RHMRC.NF;
using RST.Types;
using RstHSA.Wpf.Autofac;
using RstHSA.Wpf.Main;
using RstHSA.Wpf.Utils;
using RstHSA.Wpf.Utils.CustomControls;
using RstInfrastructure.AppModel;
using RstInfrastructure.Toast;
using RstInterfaces.ActivityManagement;
using RstInterfaces.Application;
using RstInterfaces.Base;
using RstInterfaces.Exceptions;
using RstInterfaces.Infrastructure;
using RstInterfaces.Main;
using RstInterfaces.Utils;
using RstModels.Exceptions;
using RstUtils;
using RstViews.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace RstHSA.Wpf
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Position in Current.Resources.MergedDictionaries that SetStyleDictionary overwrites, so
        /// the App resources must already declare at least two merged dictionaries or the indexer
        /// assignment throws.
        /// </summary>
        private const int BRUSH_DICTIONARY_INDEX = 1;
        /// <summary>
        /// Supplies the log storage path, the activation arguments and the style dictionary URIs
        /// used below.
        /// </summary>
        private readonly AppModel _appModel = new AppModel();

        private IExceptionHandler _exceptionHandler;
        private IToast _toast;
        private IResourceFetcher _resourceFetcher;
        private ILogger _logger;
        private IStartupCheckers _startupCheckers;
        private IRstAnyEventProvider _eventProvider;

        public App()
        {
            // Created first because the toast and exception handler are both built with this
            // logger.
            _logger = LogManager.GetCurrentClassLogger().ConfigPath(_appModel.StoragePath);
            _resourceFetcher = new ResourceFetcher();
            _toast = new Toast(_logger, _resourceFetcher);
            ResourceFetcherProvider.Initialize(new ResourceFetcher());
            _exceptionHandler = new ExceptionHandler(_logger, _toast, _resourceFetcher);
            // When the handler raises DisplayMessage, OnShowErrorMessage shows the text in a
            // message box and then shuts the app down.
            _exceptionHandler.DisplayMessage += OnShowErrorMessage;
            // Errors that escape a dispatcher callback are wrapped as critical HsaExceptions in
            // OnUnhandledException.
            Current.DispatcherUnhandledException += OnUnhandledException;

            // These are static events, so they stay subscribed beyond the window; OnExit removes
            // both handlers.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanging += OnScreenSizeChanging;
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += OnContrastModeChanged;
        }

        /// <summary>
        /// App startup event
        /// </summary>
        /// <param name="e">Startup event arguments</param>
        protected override async void OnStartup(StartupEventArgs e)
        {
            // Runs before the container is registered, so the activation reason is logged even if
            // startup later throws.
            LogActivationReason(e.Args);

            try
            {
                // Must run before any Container.Resolve call in this class.
                AutofacConfiguration.Register(_appModel);
                IMainViewModel mainViewModel = null;

                // The checks run in this order, and any of them may throw an HsaExceptionBase,
                // which the catch blocks below handle.
                _startupCheckers = AutofacConfiguration.Container.Resolve<IStartupCheckers>();
                _startupCheckers.ConnectionChecks();
                _startupCheckers.CheckVersionCompatibility();
                _startupCheckers.NotificationsSettingsChecks();

                _eventProvider = AutofacConfiguration.Container.Resolve<IRstAnyEventProvider>();
                _eventProvider.RstCustomEvent += OnCustomEvent;

                // A right-to-left UI culture such as Arabic or Hebrew gives RightToLeft; every
                // other culture gives LeftToRight.
                var flowDirection = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowUiDirection.RightToLeft : FlowUiDirection.LeftToRight;
                // The TypedParameter lets Autofac pass the chosen direction into the view model's
                // constructor.
                mainViewModel = AutofacConfiguration.Container.Resolve<IMainViewModel>(new TypedParameter(typeof(FlowUiDirection), flowDirection));

                _logger.DumpConfig(AutofacConfiguration.Container.Resolve<IModelsCache>());
                // Created now but shown only after the splash dialog succeeds.
                var mainView = new MainView
                {
                    DataContext = mainViewModel
                };
                var appSettings = AutofacConfiguration.Container.Resolve<IApplicationSettings>();
                // Applied before the splash opens, so the splash already uses the current normal
                // or high-contrast brushes.
                SetStyleDictionary(GetSystemStyle());
                var isLicENSEAccepted = appSettings.CheckIsLicenseAccepted();
                // The splash shows the license only when it has not been accepted. ShowDialog
                // blocks until the splash sets DialogResult.
                var showWindow = new SplashWindow(!isLicENSEAccepted) { FlowDirection = flowDirection == FlowUiDirection.LeftToRight ? FlowDirection.LeftToRight : FlowDirection.RightToLeft }
                                                                                            .ShowDialog();
                // Only an explicit true goes on. License acceptance is saved only after the user
                // confirmed it in the dialog.
                if (showWindow.HasValue && showWindow.Value)
                {
                    if (!isLicENSEAccepted)
                    {
                        appSettings.AcceptLicense();
                    }

                    OnNotificationOff();
                    mainView.Show();
                }
                else
                {
                    Current.Shutdown();
                }
            }
            catch (HsaExceptionBase ex) when (ex.ErrorCode == ErrorCode.AlreadyRunning)
            {
                // ErrorCode.AlreadyRunning leads to a quiet shutdown with no error shown.
                _logger.Info("Application is already running, shouting down");
                Current.Shutdown();
            }
            catch (HsaExceptionBase ex)
            {
                // Any other domain exception is flagged critical before the handler is awaited.
                ex.IsCritical = true;
                await _exceptionHandler.Handle(ex);
            }
            catch (Exception ex)
            {
                // Non-domain exceptions are wrapped with the ExceptionCatched code, an empty
                // message and the original as inner exception.
                var exception = new HsaException(ErrorCode.ExceptionCatched, "", ex, true);
                await _exceptionHandler.Handle(exception);
            }
        }

        private void OnCustomEvent(object sender, IEnumerable<RST.Event.RstEvents> events)
        {
            // Only the PID_BUTTON_REMOTE event restores and activates the main window; other
            // events are ignored.
            if(events.Any(e => e == RST.Event.RstEvents.PID_BUTTON_REMOTE))
            {
                // Queued on the dispatcher, so the window is changed on the UI thread whichever
                // thread raised the event.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, 
                new Action(() =>
                {
                    MainWindow.WindowState = WindowState.Normal;
                    MainWindow.Activate();
                }));
            }

        }

        private void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Wraps any exception from a dispatcher callback as critical with the ExceptionCatched
            // code.
            var exception = new HsaException(ErrorCode.ExceptionCatched, e.Exception) { IsCritical = true };
            _exceptionHandler.Handle(exception);
        }

        private void OnScreenSizeChanging(object sender, EventArgs e)
        {
            // The null-conditional makes a display change before MainWindow exists compare false
            // and do nothing.
            var isMaximized = MainWindow?.WindowState == WindowState.Maximized;
            if (isMaximized)
            {
                // Recalculate the window size and position based on the display setting changes
                // See manaual for WM_DISPLAYCHANGE message (winuser.h)
                // https://learn.microsoft.com/en-us/windows/win32/gdi/wm-displaychange
                MainWindow.MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth;
                MainWindow.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight;
                // Switching to Normal and then re-maximizing at Background priority, after pending
                // layout, makes the window maximize again within the limits just set.
                MainWindow.WindowState = WindowState.Normal;
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    MainWindow.WindowState = WindowState.Maximized;
                }), DispatcherPriority.Background);
            }
        }

        private void OnContrastModeChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            // Other preference categories are ignored. High-contrast toggles arrive under
            // Accessibility.
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.Accessibility)
            {
                var style = GetSystemStyle();
                SetStyleDictionary(style);
            }
        }

        /// <summary>
        /// App exit job
        /// </summary>
        /// <param name="e">Exit event arguments</param>
        protected override void OnExit(ExitEventArgs e)
        {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanging -= OnScreenSizeChanging;
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= OnContrastModeChanged;

            // _startupCheckers is null if startup failed before it was resolved. The config is
            // dumped only when a connection was made.
            if (_startupCheckers.IsNotNull() && _startupCheckers.IsConnected == true)
            {
                _logger.DumpConfig(AutofacConfiguration.Container.Resolve<IModelsCache>());
            }
            if (AutofacConfiguration.Container.IsNotNull())
            {
                AutofacConfiguration.Container.Dispose();
            }
            base.OnExit(e);
        }

        /// <summary>
        /// Receives the header and message tuple raised by the exception handler's DisplayMessage
        /// event.
        /// </summary>
        private void OnShowErrorMessage(object sender, (string header, string message) args)
        {
            MessageBox.Show(args.message, args.header, MessageBoxButton.OK, MessageBoxImage.Error);
            Current.Shutdown();
        }

        /// <summary>
        /// Logs current state if notification are disabled  
        /// </summary>
        private void OnNotificationOff()
        {
            // When toasts are disabled, two localized lines are written to the log at error level.
            var toastEnabled = _toast.IsEnabled();
            if (toastEnabled == false)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(_resourceFetcher.Fetch(ResourceKeys.AppNotifications));
                sb.AppendLine(_resourceFetcher.Fetch(ResourceKeys.BurnAppNotificationOFF));
                _logger.Error(sb.ToString());
            }
        }

        /// <summary>
        /// This function's sole purpose is to check why is application activated
        /// </summary>
        /// <param name="args">Start up execution args information</param>
        private void LogActivationReason(string[] args)
        {
            try
            {
                var activationArgs = _appModel.ActivationArgs;
                var msgBuilder = new StringBuilder();
                msgBuilder.Append("Activation ");
                // For example: "Activation reason: R, previousState: S, startup args: a;b". Null
                // activation args or null startup args each produce their own placeholder text.
                msgBuilder.Append($"{(activationArgs.IsNull() ? "activation event is null, " : $"reason: {activationArgs.reason}, previousState: {activationArgs.previousState}, ")}");
                msgBuilder.Append($"{(args.IsNull() ? $"startup args are null" : $"startup args: {string.Join(";", args)}")}");
                _logger.Info(msgBuilder.ToString());
            }
            catch (Exception ex)
            {
                // A failure here only logs a warning, so startup continues.
                _logger.Warn(ex, "Activation test failed");
            }
        }

        private void SetStyleDictionary(StyleEnum systemStyle)
        {
            // A fresh dictionary is loaded from the URI for the given style and replaces the brush
            // slot, which updates dynamic resources across the app.
            var styleDictionary = new ResourceDictionary() { Source = _appModel.GetStyleDictionaryUri(systemStyle) };
            Current.Resources.MergedDictionaries[BRUSH_DICTIONARY_INDEX] = styleDictionary;
        }

        private StyleEnum GetSystemStyle()
        {
            // Follows the Windows high-contrast setting; any other state maps to Normal.
            if (SystemParameters.HighContrast)
            {
                return StyleEnum.HighContrast;
            }
            return StyleEnum.Normal;
        }
    }
}
