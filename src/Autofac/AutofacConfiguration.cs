/*
 * Builds the dependency-injection container once at startup from the application model. It
 * registers logging, settings, toast, about and exception services, the RPC data, event and action
 * clients, and the view-model modules. Register must run before anything resolves from the static
 * Container, which stays null until Build runs at the end. Data objects reach their RPC sources
 * through keyed factory delegates, so the session and volatile clients are chosen by
 * DataSourceType key rather than by type.
 */
namespace RstHSA.Wpf.Autofac
{
    using System.Collections.Generic;

    using global::Autofac;

    using NLog;

    using RST.Actions;
    using RST.Data;
    using RST.Data.SessionData;
    using RST.Data.VolatileData;
    using RST.Event;

    using RstHsaMwRpcClient;

    using RstHsaMwRpcClientInterface;

    using RstInfrastructure.Toast;

    using RstInterfaces.Infrastructure;

    using RstModels.About;
    using RstModels.Application;
    using RstModels.Autofac;
    using RstModels.Exceptions;

    using RstUtils;

    using RstViewModels.Autofac;

    using Settings;

    using Utils;

    public class AutofacConfiguration
    {
        public static IContainer Container { get; set; }

        public static void Register(IAppModel appModel)
        {
            ContainerBuilder builder = new ContainerBuilder();

            // A null version becomes an empty string, so AboutModel always receives a non-null
            // string parameter.
            string appVersion = appModel.Version ?? string.Empty;

            builder.Register(c => LogManager.GetCurrentClassLogger())
                   .As<ILogger>();

            // The app model's local settings dictionary is handed to ApplicationSettings as its
            // IDictionary constructor argument.
            builder.RegisterType<ApplicationSettings>()
                   .WithParameter(new TypedParameter(typeof(IDictionary<string, object>), appModel.LocalSettings))
                   .AsImplementedInterfaces();

            builder.RegisterType<Toast>()
                   .AsImplementedInterfaces();

            builder.RegisterType<ResourceFetcher>()
                   .AsImplementedInterfaces();

            builder.RegisterType<ExceptionHandler>()
                   .AsImplementedInterfaces();

            builder.RegisterType<AboutModel>()
                   .WithParameter(new TypedParameter(typeof(string), appVersion))
                   .AsImplementedInterfaces();

            builder.RegisterType<SettingsOpenerModel>()
                   .AsImplementedInterfaces();

            builder.RegisterType<TaskWrapper>()
                    .AsImplementedInterfaces();

            // The source is resolved when RstData invokes the delegate, not when RstData is
            // created, so the delegate captures the lasting context, not the ended resolve's c.
            builder.Register(c => { var context = c.Resolve<IComponentContext>(); return new RstData(() => context.ResolveKeyed<IRstDataSource>(DataSourceType.Session), new DataListFactory()); })
                   .As<IRstData>();

            builder.Register(c => { var context = c.Resolve<IComponentContext>(); return new RstVolatileData(() => context.ResolveKeyed<IRstDataSource>(DataSourceType.Volatile), new DataListFactory()); })
                   .As<IRstVolatileData>();

            // Registrations without a lifetime get a new instance per resolve, and ExternallyOwned
            // means the container never disposes these session clients.
            builder.RegisterType<RpcDataClient>()
                   .Keyed<IRstDataSource>(DataSourceType.Session)
                   .ExternallyOwned();

            // SingleInstance makes every volatile-data factory call return the same client.
            builder.RegisterType<RpcVolatileDataClient>()
                   .Keyed<IRstDataSource>(DataSourceType.Volatile)
                   .SingleInstance();

            // As with the session client, event client instances are left for their consumers to
            // dispose.
            builder.RegisterType<RpcEventClient>()
                   .AsImplementedInterfaces()
                   .ExternallyOwned();

            builder.RegisterType<RstEventData>()
                   .AsImplementedInterfaces();

            builder.RegisterType<RstEventWorker>()
                   .AsImplementedInterfaces();

            builder.RegisterType<RstActions>()
                   .AsImplementedInterfaces();

            builder.RegisterType<RpcActionClient>()
                   .AsImplementedInterfaces();

            builder.RegisterType<RpcReadOnlyClient>()
                   .AsImplementedInterfaces();

            builder.RegisterType<RstServerData>()
                    .AsImplementedInterfaces();

            builder.RegisterModule<DataModelsModule>();

            builder.RegisterModule<ActivityModule>();

            builder.RegisterModule<FunctionalitiesModule>();

            builder.RegisterModule<VerifiersModule>();

            builder.RegisterModule<RAIDViewModelsModule>();

            builder.RegisterModule<AboutViewModelsModule>();

            builder.RegisterModule<FunctionalitiesViewModelsModule>();

            builder.RegisterModule<ManageViewModelsModule>();

            builder.RegisterModule<OptaneViewModelsModule>();

            builder.RegisterModule<SettingsViewModelsModule>();

            // Calling Register again builds a fresh container and replaces the static one.
            Container = builder.Build();
        }
    }
}
