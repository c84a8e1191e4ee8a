/*
 * Sends all NLog output to one file below the app's storage folder, and writes one info line for
 * each component held in the models cache.
 */
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using RstInterfaces.Base;

namespace RHMRC.NF
{
    public static class LoggerExtensions
    {
        /// <summary>
        /// Sends every log line to a file under the storage path's Logs folder.
        /// </summary>
        public static ILogger ConfigPath(this ILogger logger, string storagePath)
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(new FileTarget("file") { FileName = Path.Combine(storagePath, "Logs", "RstHSA.log") });
            // Assigning LogManager.Configuration replaces the active rules for every logger, not
            // only the one passed in. The logger is returned so that calls can be chained.
            LogManager.Configuration = config;
            return logger;
        }

        public static void DumpConfig(this ILogger logger, IModelsCache modelsCache)
        {
            foreach (var c in modelsCache.Components)
            {
                // Reads the snapshot from the cache's last Refresh and does not refresh it first.
                logger.Info($"{c.Type} {c.Id} '{c.Name}': {c.Status}, size {c.Size}, parent {c.Parent}, raid {c.RaidType}, cache {c.CacheMode}");
            }
        }
    }
}
