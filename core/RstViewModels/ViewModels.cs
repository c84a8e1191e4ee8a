/*
 * Provides view models for the main window, the manage page and the Optane page. MainViewModel
 * only exposes the text direction and the two page models. ManageViewModel builds one
 * ManageActionViewModel for each action the selected component's Type allows. Applying one sends
 * it through IRstActions, refreshes the shared ModelsCache and raises Components again.
 * OptaneViewModel moves through a small set of steps and reads the cache module and free disks
 * from the same cache. In both pages, failures go to the exception handler instead of escaping the
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RST.Actions;
using RST.Data;
using RST.Types;
using RstInterfaces.Base;
using RstInterfaces.Exceptions;
using RstInterfaces.Main;
using RstViewModels.Manage;
using RstViewModels.Optane;
using RstViews.Utils;

namespace RstViewModels.Main
{
    public class MainViewModel : ObservableObject, IMainViewModel
    {
        public MainViewModel(FlowUiDirection flowDirection, ManageViewModel manage, OptaneViewModel optane)
        {
            // Stored as the enum name, either "LeftToRight" or "RightToLeft".
            FlowDirection = flowDirection.ToString();
            Manage = manage;
            Optane = optane;
        }

        public string FlowDirection { get; }

        public ManageViewModel Manage { get; }

        public OptaneViewModel Optane { get; }
    }
}

namespace RstViewModels.Manage
{
    /// <summary>
    /// The storage components, and the actions that the selected one's type offers.
    /// </summary>
    public class ManageViewModel : ObservableObject
    {
        /// <summary>
        /// Keys must match StorageComponent.Type exactly, and a type not listed here gets no
        /// actions. Example: a component with Type "Volume" gets eight entries in this order.
        /// </summary>
        private static readonly Dictionary<string, RstAction[]> ActionsByType = new()
        {
            ["Volume"] = [RstAction.RenameVolume, RstAction.IncreaseVolumeSize, RstAction.ChangeRaidType, RstAction.ChangeCacheMode,
                          RstAction.RebuildVolume, RstAction.VerifyVolume, RstAction.InitializeVolume, RstAction.DeleteVolume],
            ["Disk"] = [RstAction.MarkAsSpareDisk, RstAction.ClearMetadata, RstAction.AddDiskToArray],
            ["Array"] = [RstAction.AddVolumeToArray],
        };

        private readonly IModelsCache _modelsCache;
        private readonly IRstActions _actions;
        private readonly IExceptionHandler _exceptionHandler;
        private StorageComponent _selectedComponent;
        private ManageActionViewModel _currentAction;

        public ManageViewModel(IModelsCache modelsCache, IRstActions actions, IExceptionHandler exceptionHandler)
        {
            _modelsCache = modelsCache;
            _actions = actions;
            _exceptionHandler = exceptionHandler;
        }

        public string ViewName => "ManageView";

        public IReadOnlyList<StorageComponent> Components => _modelsCache.Components;

        public StorageComponent SelectedComponent
        {
            get => _selectedComponent;
            set
            {
                // SetProperty returns false when the same component is selected again, so the list
                // and the current action are kept rather than rebuilt.
                if (SetProperty(ref _selectedComponent, value))
                {
                    // New action models are built on every change, so a Value typed for the
                    // previous selection is discarded.
                    Actions = value != null && ActionsByType.TryGetValue(value.Type, out var actions)
                        ? actions.Select(action => new ManageActionViewModel(action, Apply)).ToList()
                        : [];
                    OnPropertyChanged(nameof(Actions));
                    // Clears the chosen action because it belonged to the previous component's
                    // list.
                    CurrentAction = null;
                }
            }
        }

        public IReadOnlyList<ManageActionViewModel> Actions { get; private set; } = [];

        public ManageActionViewModel CurrentAction
        {
            get => _currentAction;
            set => SetProperty(ref _currentAction, value);
        }

        private async Task Apply(RstAction action, string value)
        {
            try
            {
                // The id is read when the command runs. The list is rebuilt on every selection
                // change, so the action always belongs to the component still selected.
                await _actions.Run(action, SelectedComponent.Id, value);
                _modelsCache.Refresh();
                OnPropertyChanged(nameof(Components));
            }
            catch (Exception ex)
            {
                // Failures from the action or the refresh are shown by the handler and not
                // rethrown, so the command's task completes normally.
                await _exceptionHandler.Handle(ex);
            }
        }
    }

    public class ManageActionViewModel
    {
        public ManageActionViewModel(RstAction action, Func<RstAction, string, Task> apply)
        {
            Action = action;
            // The lambda reads Value at execution time, so whatever the view has bound into Value
            // at that moment is sent.
            ApplyCommand = new AsyncRelayCommand(() => apply(Action, Value));
        }

        public RstAction Action { get; }

        /// <summary>
        /// Example: RenameVolume gives "RenameVolumeView".
        /// </summary>
        public string ViewName => $"{Action}View";

        /// <summary>
        /// Looked up on every read, and it needs ResourceFetcherProvider.Initialize to have run
        /// first.
        /// </summary>
        public string Title => ResourceFetcherProvider.Instance.GetEnumString(Action);

        public string Value { get; set; }

        public IAsyncRelayCommand ApplyCommand { get; }
    }
}

namespace RstViewModels.Optane
{
    /// <summary>
    /// Pairs the cache module with a disk (Start, Warning, ValidPairs, Progress, Completed) or
    /// unpairs it (Start, Progress, Completed).
    /// </summary>
    public class OptaneViewModel : ObservableObject
    {
        private readonly IModelsCache _modelsCache;
        private readonly IRstActions _actions;
        private readonly IExceptionHandler _exceptionHandler;
        private Step _step;
        private StorageComponent _selectedDisk;

        public OptaneViewModel(IModelsCache modelsCache, IRstActions actions, IExceptionHandler exceptionHandler)
        {
            _modelsCache = modelsCache;
            _actions = actions;
            _exceptionHandler = exceptionHandler;
            // Enabling goes StartEnableCommand to Warning, NextCommand to ValidPairs,
            // EnableCommand to Progress and then Completed, and DoneCommand back to Start.
            // Disabling goes straight to Progress.
            StartEnableCommand = new RelayCommand(() => GoTo(Step.Warning));
            NextCommand = new RelayCommand(() => GoTo(Step.ValidPairs));
            // Can execute only once a disk is chosen; the SelectedDisk setter re-evaluates this.
            EnableCommand = new AsyncRelayCommand(() => Run(RstAction.EnableOptane, SelectedDisk.Id), () => SelectedDisk != null);
            DisableCommand = new AsyncRelayCommand(() => Run(RstAction.DisableOptane, null));
            DoneCommand = new RelayCommand(() => GoTo(Step.Start));
        }

        private enum Step
        {
            Start,
            Warning,
            ValidPairs,
            Progress,
            Completed,
        }

        public string ViewName => "OptaneMainView";

        /// <summary>
        /// True when the cache module reports a parent. If there is no cache module at all, this is
        /// also false.
        /// </summary>
        public bool IsOptaneEnabled => CacheModule?.Parent != null;

        /// <summary>
        /// Example: a cache module with Parent "7" gives the cache module followed by the component
        /// whose Id is "7". If no such component exists, the list holds only the cache module.
        /// </summary>
        public IReadOnlyList<StorageComponent> PairComponents =>
            IsOptaneEnabled ? [CacheModule, .. _modelsCache.Components.Where(c => c.Id == CacheModule.Parent)] : [];

        /// <summary>
        /// Free disks are components with Type "Disk" and no parent.
        /// </summary>
        public IReadOnlyList<StorageComponent> ValidDisks => _modelsCache.Components.Where(c => c.Type == "Disk" && c.Parent == null).ToList();

        public StorageComponent SelectedDisk
        {
            get => _selectedDisk;
            set
            {
                SetProperty(ref _selectedDisk, value);
                EnableCommand.NotifyCanExecuteChanged();
            }
        }

        public bool IsStart => _step == Step.Start;

        public bool IsWarning => _step == Step.Warning;

        public bool IsValidPairs => _step == Step.ValidPairs;

        public bool IsProgress => _step == Step.Progress;

        public bool IsCompleted => _step == Step.Completed;

        public IRelayCommand StartEnableCommand { get; }

        public IRelayCommand NextCommand { get; }

        public IAsyncRelayCommand EnableCommand { get; }

        public IAsyncRelayCommand DisableCommand { get; }

        public IRelayCommand DoneCommand { get; }

        /// <summary>
        /// Searches the current list on every read, so it reflects the latest Refresh.
        /// </summary>
        private StorageComponent CacheModule => _modelsCache.Components.FirstOrDefault(c => c.Type == "CacheModule");

        private void GoTo(Step step)
        {
            _step = step;
            // An empty property name signals that every property changed, so all the step flags,
            // lists and command states are read again together.
            OnPropertyChanged(string.Empty);
        }

        private async Task Run(RstAction action, string value)
        {
            // Progress is shown before the await, so the view leaves the earlier step while the
            // middleware works.
            GoTo(Step.Progress);
            try
            {
                // The action targets the cache module's id. The chosen disk's id, or null when
                // disabling, travels as the value.
                await _actions.Run(action, CacheModule.Id, value);
                _modelsCache.Refresh();
                GoTo(Step.Completed);
            }
            catch (Exception ex)
            {
                // Returns to Start before the handler runs and does not rethrow.
                GoTo(Step.Start);
                await _exceptionHandler.Handle(ex);
            }
        }
    }
}

namespace RstViewModels.Autofac
{
    using global::Autofac;
    using RstViewModels.Main;

    public class RAIDViewModelsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // No lifetime is given, so each resolve creates a new instance. Only the ModelsCache
            // they receive is shared, as a single instance from DataModelsModule.
            builder.RegisterType<MainViewModel>().As<IMainViewModel>();
        }
    }

    public class ManageViewModelsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<ManageViewModel>().AsSelf();
        }
    }

    public class OptaneViewModelsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<OptaneViewModel>().AsSelf();
        }
    }

    public class AboutViewModelsModule : Module
    {
    }

    public class FunctionalitiesViewModelsModule : Module
    {
    }

    public class SettingsViewModelsModule : Module
    {
    }
}
