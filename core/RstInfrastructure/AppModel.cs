using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using RST.Types;
using RstInterfaces.Infrastructure;

namespace RstInfrastructure.AppModel
{
    /// <summary>
    /// Why a packaged install started the app; a reference type, so that "no event" is null.
    /// </summary>
    public record ActivationEvent(string reason, string previousState);

    /// <summary>
    /// The app's storage folder, its local settings (saved there as JSON on every write) and its
    /// version.
    /// </summary>
    public class AppModel : IAppModel
    {
        private const string SettingsFileName = "settings.json";

        public AppModel(string storagePath = null)
        {
            StoragePath = storagePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RstHSA");
            var file = Path.Combine(StoragePath, SettingsFileName);
            var settings = new SavedSettings(file);
            if (File.Exists(file))
            {
                JsonConvert.PopulateObject(File.ReadAllText(file), settings);
            }
            LocalSettings = settings;
        }

        public string StoragePath { get; }

        public IDictionary<string, object> LocalSettings { get; }

        public string Version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString();

        /// <summary>
        /// Outside a packaged install there is no activation event.
        /// </summary>
        public ActivationEvent ActivationArgs => null;

        public Uri GetStyleDictionaryUri(StyleEnum style) => new Uri($"/Styles/{style}.xaml", UriKind.Relative);

        private class SavedSettings : Dictionary<string, object>, IDictionary<string, object>
        {
            private readonly string _file;

            public SavedSettings(string file)
            {
                _file = file;
            }

            object IDictionary<string, object>.this[string key]
            {
                get => this[key];
                set
                {
                    this[key] = value;
                    Directory.CreateDirectory(Path.GetDirectoryName(_file));
                    File.WriteAllText(_file, JsonConvert.SerializeObject(this));
                }
            }
        }
    }
}
