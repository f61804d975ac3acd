using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Game log, written to the engine console.
    /// </summary>
    public static class LogCustom
    {
        public static void Info(string message)
        {
            Debug.Log(message);
        }

        public static void Error(string message)
        {
            Debug.LogError(message);
        }
    }
}
