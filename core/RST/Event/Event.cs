using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using RstHsaMwRpcClientInterface;
using RstInterfaces.ActivityManagement;
using RstUtils;

namespace RST.Event
{
    public enum RstEvents
    {
        PID_BUTTON_REMOTE,
    }

    public interface IRstEventData
    {
        IEnumerable<RstEvents> Parse(string line);
    }

    /// <summary>
    /// Reads one line of comma-separated event names; names it does not know are skipped.
    /// </summary>
    public class RstEventData : IRstEventData
    {
        public IEnumerable<RstEvents> Parse(string line)
        {
            return line.Split(',')
                       .Select(name => (known: Enum.TryParse(name.Trim(), out RstEvents rstEvent), rstEvent))
                       .Where(parsed => parsed.known)
                       .Select(parsed => parsed.rstEvent)
                       .ToList();
        }
    }

    /// <summary>
    /// Listens to the middleware's events from construction on, and raises RstCustomEvent for
    /// every line it sends.
    /// </summary>
    public class RstEventWorker : IRstAnyEventProvider
    {
        public RstEventWorker(IRpcEventClient client, IRstEventData eventData, ITaskWrapper taskWrapper, ILogger logger)
        {
            taskWrapper.Run(() =>
            {
                try
                {
                    client.Listen(line =>
                    {
                        logger.Info($"Event: {line}");
                        RstCustomEvent?.Invoke(this, eventData.Parse(line));
                    });
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Listening to the middleware's events stopped");
                }
            });
        }

        public event EventHandler<IEnumerable<RstEvents>> RstCustomEvent;
    }
}
