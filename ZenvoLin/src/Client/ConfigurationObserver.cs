namespace ZenvoLin.Client
{
    /// <summary>
    /// The engine's configuration observer; the engine's own handling stands until a subclass
    /// overrides it.
    /// </summary>
    public class ConfigurationObserver : IHermesConfigObserver
    {
    }
}
