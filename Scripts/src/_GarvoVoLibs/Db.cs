namespace _GarvoVoLibs
{
    /// <summary>
    /// The maker's log: writes to the engine's console.
    /// </summary>
    public static class Db
    {
        /// <summary>
        /// Logs message to the engine's console.
        /// </summary>
        public static void Log(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
