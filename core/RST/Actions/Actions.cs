/*
 * Lists the storage operations the UI can request and forwards each one to the middleware on the
 * thread pool, so the caller's thread does not wait on the pipe round trip. Each request carries
 * the action's enum name, the target component's id and a free-form value.
 */
using System.Threading.Tasks;
using RST.Types;
using RstHsaMwRpcClientInterface;

namespace RST.Actions
{
    public enum RstAction
    {
        [Localization("RenameVolume")]
        RenameVolume,
        [Localization("IncreaseVolumeSize")]
        IncreaseVolumeSize,
        [Localization("ChangeRaidType")]
        ChangeRaidType,
        [Localization("ChangeCacheMode")]
        ChangeCacheMode,
        [Localization("RebuildVolume")]
        RebuildVolume,
        [Localization("VerifyVolume")]
        VerifyVolume,
        [Localization("InitializeVolume")]
        InitializeVolume,
        [Localization("DeleteVolume")]
        DeleteVolume,
        [Localization("MarkAsSpareDisk")]
        MarkAsSpareDisk,
        [Localization("ClearMetadata")]
        ClearMetadata,
        [Localization("AddDiskToArray")]
        AddDiskToArray,
        [Localization("AddVolumeToArray")]
        AddVolumeToArray,
        /// <summary>
        /// These last three have no Localization attribute. OptaneViewModel and StartupCheckers use
        /// them, and ManageViewModel does not list them.
        /// </summary>
        EnableOptane,
        DisableOptane,
        SetNotifications,
    }

    public interface IRstActions
    {
        Task Run(RstAction action, string id, string value);
    }

    public class RstActions : IRstActions
    {
        private readonly IRpcActionClient _client;

        public RstActions(IRpcActionClient client)
        {
            _client = client;
        }

        /// <summary>
        /// ToString gives the member name, so RstAction.DeleteVolume is sent as "DeleteVolume", and
        /// renaming a member changes what the middleware receives. Exceptions from Invoke surface
        /// when the returned task is awaited.
        /// </summary>
        public Task Run(RstAction action, string id, string value) => Task.Run(() => _client.Invoke(action.ToString(), id, value));
    }
}
