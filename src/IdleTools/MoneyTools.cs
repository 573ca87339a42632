/*
 * Stores a single MinerGameStatus as JSON in game_statu.dat under Application.persistentDataPath.
 * LoadGameStatu returns a new default object when the file is absent. Otherwise it reads back the
 * length-prefixed string that SaveGameStatu writes with BinaryWriter. Both methods must use the
 * same file name and the same string format.
 */
using System.IO;
using UnityEngine;
using Util;

namespace IdleTools
{
    class MoneyTools
    {
        public static Entity.Game.MinerGameStatus LoadGameStatu()
        {
            string dir = Path.Combine(Application.persistentDataPath, "game_statu.dat");

            FileInfo myFile = new FileInfo(dir);

            if (!myFile.Exists)
            {
                return new Entity.Game.MinerGameStatus();
            }

            using (BinaryReader reader = new BinaryReader(File.Open(dir, FileMode.Open)))
            {
                // ReadString expects the length-prefixed form that BinaryWriter.Write(string)
                // produces in SaveGameStatu.
                string json = reader.ReadString();

                Entity.Game.MinerGameStatus obj = JsonUtility.FromJson<Entity.Game.MinerGameStatus>(json);
                reader.Close();
                return obj;
            }
        }

        public static void SaveGameStatu(Entity.Game.MinerGameStatus gameStatu)
        {
            string dir = Path.Combine(Application.persistentDataPath, "game_statu.dat");

            // File.Create truncates any existing file, so each save replaces the stored status
            // entirely.
            using (BinaryWriter writer = new BinaryWriter(File.Create(dir)))
            {
                string json = JsonUtility.ToJson(gameStatu);
                writer.Write(json);
                writer.Close();
            }
        }
    }
}
