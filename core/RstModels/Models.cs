/*
 * Holds the startup, settings and data models. ApplicationSettings keeps the license flag in the
 * local settings dictionary. StartupCheckers blocks a second instance, checks that the middleware
 * answers with the same major version, and tells it whether toasts are enabled. ModelsCache holds
 * the component list from the last read. The Autofac modules register the cache once per container
 * and the checkers anew for each resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RST.Actions;
using RST.Data;
using RST.Types;
using RstInterfaces.Application;
using RstInterfaces.Base;
using RstInterfaces.Infrastructure;
using RstModels.About;
using RstModels.Exceptions;

namespace RstModels.Application
{
    public class ApplicationSettings : IApplicationSettings
    {
        private const string LicenseAcceptedKey = "LicenseAccepted";
        private readonly IDictionary<string, object> _settings;

        public ApplicationSettings(IDictionary<string, object> settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Only a stored boolean true counts as accepted. A missing key, false, or any other type,
        /// such as the string "true", means not accepted.
        /// </summary>
        public bool CheckIsLicenseAccepted() => _settings.TryGetValue(LicenseAcceptedKey, out var value) && value is true;

        public void AcceptLicense()
        {
            // When the dictionary comes from AppModel, this indexer write also saves the settings
            // file.
            _settings[LicenseAcceptedKey] = true;
        }
    }

    public class StartupCheckers : IStartupCheckers
    {
        private const string MutexName = "RstHSA";
        private readonly IRstServerData _serverData;
        private readonly IAboutModel _aboutModel;
        private readonly IToast _toast;
        private readonly IRstActions _actions;
        private Mutex _instanceMutex;

        public StartupCheckers(IRstServerData serverData, IAboutModel aboutModel, IToast toast, IRstActions actions)
        {
            _serverData = serverData;
            _aboutModel = aboutModel;
            _toast = toast;
            _actions = actions;
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Takes the single-instance mutex, held while this object lives, then asks the
        /// middleware its version.
        /// </summary>
        public void ConnectionChecks()
        {
            // A repeated call skips this block because the object already holds the mutex, so it
            // only checks the connection again.
            if (_instanceMutex == null)
            {
                // createdNew is false when another process already holds the named mutex. In that
                // case this call does not own it, so it is disposed before the AlreadyRunning
                // error.
                var mutex = new Mutex(true, MutexName, out bool createdNew);
                if (!createdNew)
                {
                    mutex.Dispose();
                    throw new HsaException(ErrorCode.AlreadyRunning, null);
                }
                _instanceMutex = mutex;
            }
            // Reading the version is the check itself: a pipe failure throws ServiceUnavailable
            // before IsConnected is set.
            _ = _serverData.Version;
            IsConnected = true;
        }

        public void CheckVersionCompatibility()
        {
            var serverVersion = _serverData.Version;
            // Only major parts are compared, so "2.3.1" against "2.9" passes and "3.0" against
            // "2.9" fails. Both strings must parse, or the Version constructor throws.
            if (new Version(serverVersion).Major != new Version(_aboutModel.Version).Major)
            {
                throw new HsaException(ErrorCode.IncompatibleVersion, $"{serverVersion} / {_aboutModel.Version}", null, false);
            }
        }

        public void NotificationsSettingsChecks()
        {
            // Blocks until the middleware has handled the request. The value sent is "True" or
            // "False", with no component id.
            _actions.Run(RstAction.SetNotifications, null, _toast.IsEnabled().ToString()).GetAwaiter().GetResult();
        }
    }
}

namespace RstModels.About
{
    public interface IAboutModel
    {
        string Version { get; }
    }

    public class AboutModel : IAboutModel
    {
        public AboutModel(string version)
        {
            Version = version;
        }

        public string Version { get; }
    }
}

namespace RstModels
{
    /// <summary>
    /// Holds the storage components read at the last Refresh.
    /// </summary>
    public class ModelsCache : IModelsCache
    {
        private readonly IRstData _data;

        public ModelsCache(IRstData data)
        {
            _data = data;
            // The first read happens in the constructor, so constructing the cache throws if the
            // middleware cannot be read.
            Refresh();
        }

        public IReadOnlyList<StorageComponent> Components { get; private set; }

        public void Refresh()
        {
            // ToList copies the list, so reading Components does not call the middleware again
            // until the next Refresh.
            Components = _data.Components.ToList();
        }
    }
}

namespace RstModels.Autofac
{
    using global::Autofac;
    using RstModels.Application;

    public class DataModelsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<ModelsCache>().As<IModelsCache>().SingleInstance();
        }
    }

    public class VerifiersModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<StartupCheckers>().As<IStartupCheckers>();
        }
    }

    public class ActivityModule : Module
    {
    }

    public class FunctionalitiesModule : Module
    {
    }
}
