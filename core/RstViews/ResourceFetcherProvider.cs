using RstInterfaces.Utils;

namespace RstViews.Utils
{
    /// <summary>
    /// Hands the app's resource fetcher to code that is not built by the container.
    /// </summary>
    public static class ResourceFetcherProvider
    {
        public static IResourceFetcher Instance { get; private set; }

        public static void Initialize(IResourceFetcher resourceFetcher)
        {
            Instance = resourceFetcher;
        }
    }
}
