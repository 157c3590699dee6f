// Replacement for the SaveGameFree save library (BayatGames.SaveGameFree.SaveGame): each value is a
// JSON file named after its identifier in Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier); }

        public static void Save<T>(string identifier, T value)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(value));
        }

        public static T Load<T>(string identifier, T defaultValue)
        {
            return File.Exists(PathOf(identifier)) ? JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier))) : defaultValue;
        }
    }
}
