/*
 * Stand-in for the storage middleware service, which runs the storage controller and is not part
 * of this project. It serves the app's named-pipe protocol from a JSON file: {"Version": ...,
 * "Components": [...]}, both data sources from the same state, and applies actions to that state
 * plainly. Each line typed on its standard input is sent to the event subscribers.
 * Run: dotnet run --project stubs/RstHsaMw -- stubs/RstHsaMw/storage.json
 */
namespace RstHsaMw
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Pipes;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class Middleware : IDisposable
    {
        private const string PipeName = "RstHsaMw";
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly List<StreamWriter> _subscribers = new List<StreamWriter>();
        private readonly Task _serving;

        public Middleware(string stateFile)
        {
            State = JObject.Parse(File.ReadAllText(stateFile));
            _serving = Task.Run(Serve);
        }

        public JObject State { get; }

        public string Notifications { get; private set; }

        public static void Main(string[] args)
        {
            using var middleware = new Middleware(args[0]);
            Console.WriteLine($"Serving {args[0]} on pipe {PipeName}; each line typed here is sent as an event.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                middleware.Publish(line);
            }
        }

        /// <summary>
        /// Sends one line to every subscriber and tells how many it reached.
        /// </summary>
        public int Publish(string line)
        {
            lock (_subscribers)
            {
                _subscribers.RemoveAll(subscriber =>
                {
                    try
                    {
                        subscriber.WriteLine(line);
                        return false;
                    }
                    catch (IOException)
                    {
                        return true;
                    }
                });
                return _subscribers.Count;
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            _serving.Wait();
            lock (_subscribers)
            {
                _subscribers.ForEach(subscriber => subscriber.Dispose());
                _subscribers.Clear();
            }
        }

        private async Task Serve()
        {
            while (!_stop.IsCancellationRequested)
            {
                var pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                try
                {
                    await pipe.WaitForConnectionAsync(_stop.Token);
                }
                catch (OperationCanceledException)
                {
                    pipe.Dispose();
                    return;
                }
                _ = Task.Run(() => Answer(pipe));
            }
        }

        private void Answer(NamedPipeServerStream pipe)
        {
            var writer = new StreamWriter(pipe) { AutoFlush = true };
            var request = JObject.Parse(new StreamReader(pipe).ReadLine());
            if ((string)request["Method"] == "Subscribe")
            {
                lock (_subscribers)
                {
                    _subscribers.Add(writer);
                }
                return;
            }

            JObject answer;
            lock (State)
            {
                try
                {
                    answer = new JObject { ["Result"] = Handle(request) };
                }
                catch (InvalidOperationException ex)
                {
                    answer = new JObject { ["Error"] = ex.Message };
                }
            }
            using (pipe)
            {
                writer.WriteLine(answer.ToString(Formatting.None));
            }
        }

        private JToken Handle(JObject request)
        {
            switch ((string)request["Method"])
            {
                case "GetVersion":
                    return State["Version"];
                case "GetData":
                    return State["Components"];
                case "Action":
                    Console.WriteLine($"Action {request["Action"]} on {request["Id"]}: {request["Value"]}");
                    Apply((string)request["Action"], (string)request["Id"], (string)request["Value"]);
                    return true;
                default:
                    throw new InvalidOperationException($"Unknown method {request["Method"]}");
            }
        }

        private void Apply(string action, string id, string value)
        {
            if (action == "SetNotifications")
            {
                Notifications = value;
                return;
            }

            var components = (JArray)State["Components"];
            var component = components.FirstOrDefault(c => (string)c["Id"] == id)
                ?? throw new InvalidOperationException($"Unknown component {id}");
            switch (action)
            {
                case "RenameVolume":
                    component["Name"] = value;
                    break;
                case "IncreaseVolumeSize":
                    component["Size"] = value;
                    break;
                case "ChangeRaidType":
                    component["RaidType"] = value;
                    break;
                case "ChangeCacheMode":
                    component["CacheMode"] = value;
                    break;
                case "RebuildVolume":
                case "VerifyVolume":
                case "InitializeVolume":
                    component["Status"] = "Normal";
                    break;
                case "MarkAsSpareDisk":
                    component["Status"] = "Spare";
                    break;
                case "ClearMetadata":
                    component["Parent"] = null;
                    component["Status"] = "Available";
                    break;
                case "AddDiskToArray":
                case "EnableOptane":
                    component["Parent"] = value;
                    break;
                case "AddVolumeToArray":
                    components.Add(new JObject { ["Id"] = Guid.NewGuid().ToString("N"), ["Type"] = "Volume", ["Name"] = value, ["Status"] = "Normal", ["Parent"] = id });
                    break;
                case "DeleteVolume":
                    component.Remove();
                    break;
                case "DisableOptane":
                    component["Parent"] = null;
                    break;
                default:
                    throw new InvalidOperationException($"Unknown action {action}");
            }
        }
    }
}
