/*
 * Implements the client side of the middleware's named-pipe protocol. Every call opens its own
 * connection and writes one JSON request line. Call then reads a single answer line, and Listen
 * keeps reading lines until the server closes the pipe. The interfaces at the top let other code
 * depend on these calls without touching the pipe. An answer with Error becomes an ActionFailed
 * exception, and a server that is missing or silent becomes ServiceUnavailable.
 */
using System;
using System.IO;
using System.IO.Pipes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RST.Types;
using RstHsaMwRpcClientInterface;
using RstModels.Exceptions;

namespace RstHsaMwRpcClientInterface
{
    public enum DataSourceType
    {
        Session,
        Volatile,
    }

    public interface IRstDataSource
    {
        string GetData();
    }

    public interface IRpcReadOnlyClient
    {
        string GetVersion();
    }

    public interface IRpcActionClient
    {
        void Invoke(string action, string id, string value);
    }

    public interface IRpcEventClient
    {
        void Listen(Action<string> onEvent);
    }
}

namespace RstHsaMwRpcClient
{
    /// <summary>
    /// Speaks to the middleware over its named pipe: one JSON request line, then one JSON answer
    /// line holding Result or Error. A middleware that does not answer within 2 s is unavailable.
    /// </summary>
    public abstract class RpcClientBase
    {
        private const string PipeName = "RstHsaMw";
        /// <summary>
        /// In milliseconds. It applies both to connecting and to waiting for the answer line, so
        /// one Call can take about 4 s before it fails.
        /// </summary>
        private const int Timeout = 2000;

        protected static StreamReader Open(object request)
        {
            var pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut);
            try
            {
                // Connect throws TimeoutException when no server pipe appears in time. The pipe is
                // disposed before the rethrow because the caller never receives it.
                pipe.Connect(Timeout);
            }
            catch (TimeoutException ex)
            {
                pipe.Dispose();
                throw new HsaException(ErrorCode.ServiceUnavailable, ex);
            }
            // The writer is left undisposed because disposing it would close the pipe the returned
            // reader still needs. AutoFlush sends the line at once.
            new StreamWriter(pipe) { AutoFlush = true }.WriteLine(JsonConvert.SerializeObject(request));
            return new StreamReader(pipe);
        }

        protected static JToken Call(object request)
        {
            // Disposing the reader closes the pipe, so each request uses a fresh connection.
            using var reader = Open(request);
            var read = reader.ReadLineAsync();
            // A null line means the server closed the pipe without answering. That case and a wait
            // longer than Timeout both count as the service being unavailable.
            if (!read.Wait(Timeout) || read.Result == null)
            {
                throw new HsaException(ErrorCode.ServiceUnavailable, null);
            }
            var answer = JObject.Parse(read.Result);
            // Error takes precedence over Result. Its text becomes the exception's message, which
            // ExceptionHandler shows below the localized ActionFailed text; the exception is not
            // critical.
            if (answer["Error"] is JToken error)
            {
                throw new HsaException(ErrorCode.ActionFailed, (string)error, null, false);
            }
            // The indexer returns null when the answer has no Result member.
            return answer["Result"];
        }
    }

    public class RpcDataClient : RpcClientBase, IRstDataSource
    {
        private readonly DataSourceType _source;

        public RpcDataClient()
            : this(DataSourceType.Session)
        {
        }

        protected RpcDataClient(DataSourceType source)
        {
            _source = source;
        }

        /// <summary>
        /// Source is sent as "Session" or "Volatile". Formatting.None turns the result back into
        /// compact JSON text for DataListFactory.
        /// </summary>
        public string GetData() => Call(new { Method = "GetData", Source = _source.ToString() }).ToString(Formatting.None);
    }

    public class RpcVolatileDataClient : RpcDataClient
    {
        public RpcVolatileDataClient()
            : base(DataSourceType.Volatile)
        {
        }
    }

    public class RpcReadOnlyClient : RpcClientBase, IRpcReadOnlyClient
    {
        /// <summary>
        /// The cast works only when Result is a JSON string or absent.
        /// </summary>
        public string GetVersion() => (string)Call(new { Method = "GetVersion" });
    }

    public class RpcActionClient : RpcClientBase, IRpcActionClient
    {
        public void Invoke(string action, string id, string value) => Call(new { Method = "Action", Action = action, Id = id, Value = value });
    }

    public class RpcEventClient : RpcClientBase, IRpcEventClient
    {
        /// <summary>
        /// Blocks while the middleware keeps the subscription open, handing on each line it sends.
        /// </summary>
        public void Listen(Action<string> onEvent)
        {
            using var reader = Open(new { Method = "Subscribe" });
            string line;
            // Loops until the server closes the pipe. onEvent runs on this reading thread, so a
            // slow handler delays reading the next line.
            while ((line = reader.ReadLine()) != null)
            {
                onEvent(line);
            }
        }
    }
}
