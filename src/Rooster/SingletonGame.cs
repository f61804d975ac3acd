namespace Rooster
{
    /// <summary>
    /// Game-wide singleton: the instance found or made first is kept across scene loads, as
    /// MoreMountains' PersistentSingleton does.
    /// </summary>
    public class SingletonGame<T> : MoreMountains.Tools.PersistentSingleton<T> where T : UnityEngine.Component
    {
    }
}
