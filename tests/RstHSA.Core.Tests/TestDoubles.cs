using System;
using System.Collections.Generic;
using System.IO;
using NLog;
using RST.Data;
using RST.Data.SessionData;
using RST.Types;
using RstHsaMw;
using RstHsaMwRpcClient;
using RstInterfaces.Infrastructure;
using RstInterfaces.Utils;
using RstModels;
using RstModels.Exceptions;

namespace RstHSA.Core.Tests
{
    public class FakeToast : IToast
    {
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Each header and message is kept in call order, so tests compare it with an ordered list
        /// of tuples.
        /// </summary>
        public List<(string header, string message)> Shown { get; } = new();

        public bool IsEnabled() => Enabled;

        public void Show(string header, string message) => Shown.Add((header, message));
    }

    public class FakeResourceFetcher : IResourceFetcher
    {
        public string Fetch(ResourceKeys key) => key.ToString();

        public string Fetch(string key) => key;

        /// <summary>
        /// For example, ErrorCode.ActionFailed gives "text of ActionFailed", which tests match
        /// exactly or by prefix.
        /// </summary>
        public string GetEnumString(Enum value) => $"text of {value}";

        public (bool success, string result) TryGetEnumString(Enum value) => (true, GetEnumString(value));

        /// <summary>
        /// No application resource object is ever found.
        /// </summary>
        public (object resource, bool result) GetAppResourceObject(string key) => (null, false);
    }

    public static class Setup
    {
        /// <summary>
        /// Starts the stand-in middleware on an array a1 with volume v1 and disk d1, a free disk
        /// d3 and an unpaired cache module c1.
        /// </summary>
        public static Middleware StartMiddleware(string version = "1.0.0")
        {
            // GetTempFileName creates an empty file with a unique name, which is then overwritten,
            // so each middleware reads its own state.
            var file = Path.GetTempFileName();
            // Only Version varies between calls. v1 and d1 name a1 as Parent, while d3 and c1 have
            // none.
            File.WriteAllText(file, "{\"Version\":\"" + version + "\",\"Components\":[" +
                "{\"Id\":\"a1\",\"Type\":\"Array\",\"Name\":\"Array 0\"}," +
                "{\"Id\":\"v1\",\"Type\":\"Volume\",\"Name\":\"Data\",\"Parent\":\"a1\"}," +
                "{\"Id\":\"d1\",\"Type\":\"Disk\",\"Name\":\"Disk 1\",\"Parent\":\"a1\"}," +
                "{\"Id\":\"d3\",\"Type\":\"Disk\",\"Name\":\"Disk 3\"}," +
                "{\"Id\":\"c1\",\"Type\":\"CacheModule\",\"Name\":\"Cache\"}]}");
            return new Middleware(file);
        }

        /// <summary>
        /// RstData receives a factory for its data client rather than a ready instance.
        /// </summary>
        public static ModelsCache NewModelsCache() => new ModelsCache(new RstData(() => new RpcDataClient(), new DataListFactory()));

        public static ExceptionHandler NewExceptionHandler(FakeToast toast) => new ExceptionHandler(LogManager.CreateNullLogger(), toast, new FakeResourceFetcher());
    }
}
