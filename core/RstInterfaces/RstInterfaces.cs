/*
 * Holds the contracts that view models, models and infrastructure use to reach each other:
 * resource lookup, exception handling, settings, toasts, startup checks, the models cache and the
 * event source. The concrete classes elsewhere implement these interfaces.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RST.Data;
using RST.Event;
using RST.Types;

namespace RstInterfaces.Utils
{
    /// <summary>
    /// TryGetEnumString returns (success, result), while GetAppResourceObject returns (resource,
    /// result), so the position of the flag differs between the two.
    /// </summary>
    public interface IResourceFetcher
    {
        string Fetch(ResourceKeys key);

        string Fetch(string key);

        string GetEnumString(Enum value);

        (bool success, string result) TryGetEnumString(Enum value);

        (object resource, bool result) GetAppResourceObject(string key);
    }

    /// <summary>
    /// Code points of the icon font.
    /// </summary>
    public enum IntelIcon
    {
        Info = 0xE946,
    }
}

namespace RstInterfaces.Exceptions
{
    public interface IExceptionHandler
    {
        /// <summary>
        /// ExceptionHandler raises this only for critical exceptions, passing the header and
        /// message to show.
        /// </summary>
        event EventHandler<(string header, string message)> DisplayMessage;

        Task Handle(Exception exception);
    }
}

namespace RstInterfaces.Application
{
    public interface IApplicationSettings
    {
        bool CheckIsLicenseAccepted();

        void AcceptLicense();
    }
}

namespace RstInterfaces.Infrastructure
{
    public interface IAppModel
    {
        string Version { get; }

        IDictionary<string, object> LocalSettings { get; }
    }

    public interface IToast
    {
        bool IsEnabled();

        void Show(string header, string message);
    }
}

namespace RstInterfaces.Main
{
    public interface IMainViewModel
    {
    }
}

namespace RstInterfaces.Base
{
    public interface IStartupCheckers
    {
        /// <summary>
        /// StartupCheckers sets this to true once ConnectionChecks has had an answer from the
        /// middleware, and it never sets it back to false.
        /// </summary>
        bool IsConnected { get; }

        void ConnectionChecks();

        void CheckVersionCompatibility();

        void NotificationsSettingsChecks();
    }

    public interface IModelsCache
    {
        /// <summary>
        /// A snapshot taken at the last Refresh, not a live view.
        /// </summary>
        IReadOnlyList<StorageComponent> Components { get; }

        void Refresh();
    }
}

namespace RstInterfaces.ActivityManagement
{
    public interface IRstAnyEventProvider
    {
        event EventHandler<IEnumerable<RstEvents>> RstCustomEvent;
    }
}
