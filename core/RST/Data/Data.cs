/*
 * Defines storage components and turns the middleware's JSON text into lists of them. RstData
 * calls its source delegate and deserializes the result at every read of Components, so each read
 * costs one middleware request. RstVolatileData behaves the same and differs only in the extra
 * interface it offers. RstServerData likewise asks for the version at each read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RstHsaMwRpcClientInterface;

namespace RST.Data
{
    /// <summary>
    /// Every value is kept as the middleware's string, including Size. Parent holds another
    /// component's Id, or null when there is none; OptaneViewModel relies on that null.
    /// </summary>
    public class StorageComponent
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Name { get; set; }

        public string Status { get; set; }

        public string Size { get; set; }

        public string Parent { get; set; }

        public string RaidType { get; set; }

        public string CacheMode { get; set; }
    }

    public class DataListFactory
    {
        /// <summary>
        /// The JSON text "null" deserializes to a null list rather than an empty one.
        /// </summary>
        public IList<T> Create<T>(string json) => JsonConvert.DeserializeObject<List<T>>(json);
    }

    public interface IRstData
    {
        IList<StorageComponent> Components { get; }
    }

    public interface IRstServerData
    {
        string Version { get; }
    }

    public class RstServerData : IRstServerData
    {
        private readonly IRpcReadOnlyClient _client;

        public RstServerData(IRpcReadOnlyClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The middleware's version, asked anew at every read.
        /// </summary>
        public string Version => _client.GetVersion();
    }
}

namespace RST.Data.SessionData
{
    /// <summary>
    /// Reads the components anew from the source at every read of Components.
    /// </summary>
    public class RstData : IRstData
    {
        /// <summary>
        /// Invoked anew at every read of Components.
        /// </summary>
        private readonly Func<IRstDataSource> _source;
        private readonly DataListFactory _factory;

        public RstData(Func<IRstDataSource> source, DataListFactory factory)
        {
            _source = source;
            _factory = factory;
        }

        /// <summary>
        /// Example: the text [{"Id":"1","Type":"Disk"}] yields one StorageComponent whose other
        /// properties are null.
        /// </summary>
        public IList<StorageComponent> Components => _factory.Create<StorageComponent>(_source().GetData());
    }
}

namespace RST.Data.VolatileData
{
    using RST.Data.SessionData;

    public interface IRstVolatileData : IRstData
    {
    }

    public class RstVolatileData : RstData, IRstVolatileData
    {
        public RstVolatileData(Func<IRstDataSource> source, DataListFactory factory)
            : base(source, factory)
        {
        }
    }
}
