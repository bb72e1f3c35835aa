// Stand-in for the console's game-data store (Ouya.Console.Api.OuyaFacade), which is not on this
// machine. It keeps the pairs in memory for the life of the process and stores nothing by itself.
using System.Collections.Generic;

namespace Ouya.Console.Api
{
    /// <summary>
    /// The console's key and value store for game data.
    /// </summary>
    class OuyaFacade
    {
        private readonly Dictionary<string, string> gameData = new Dictionary<string, string>();

        /// <summary>
        /// The one store of the process.
        /// </summary>
        public static OuyaFacade Instance { get; } = new OuyaFacade();

        /// <summary>
        /// Stores a value under a key.
        /// </summary>
        public void PutGameData(string key, string value)
        {
            gameData[key] = value;
        }

        /// <summary>
        /// The value stored under a key, or null for an unknown key.
        /// </summary>
        public string GetGameData(string key)
        {
            string value;
            return gameData.TryGetValue(key, out value) ? value : null;
        }
    }
}
