/*
 * Saves and loads IdleState objects as JSON, one file per name, in per-category folders under
 * Application.persistentDataPath. The four Save/Load wrapper pairs only fix the folder name and
 * pass the call to the generic SaveState and LoadState. A state saved under a given folder and
 * name must be loaded with that same folder and name. Strings are written with BinaryWriter's
 * length prefix, and LoadState reads them with the matching BinaryReader.ReadString.
 */
using System.IO;
using UnityEngine;
using Util;

namespace IdleTools
{
    class States
    {
        public static void SaveBusinessState(IdleState state, string _name)
        {
            SaveState("BusinessStates", state, _name);
        }

        public static IdleState LoadBusinessState(string _name)
        {
            return LoadState<IdleState>("BusinessStates", _name);
        }

        public static void SaveDecorationState(IdleState state, string _name)
        {
            SaveState("DecorationStates", state, _name);
        }

        public static IdleState LoadDecorationState(string _name)
        {
            return LoadState<IdleState>("DecorationStates", _name);
        }

        public static void SaveCharacterState(IdleState state, string name)
        {
            SaveState("CharacterState", state, name);
        }

        public static IdleState LoadCharacterState(string name)
        {
            return LoadState<IdleState>("CharacterState", name);
        }

        public static void SaveContainerState(IdleState state, string name)
        {
            SaveState("ContainerState", state, name);
        }

        public static IdleState LoadContainerState(string name)
        {
            return LoadState<IdleState>("ContainerState", name);
        }

        /// <summary>
        /// Creates the folder on first use, then overwrites any file with the same name, so a save
        /// replaces rather than appends. Example: SaveState("BusinessStates", s, "shop") writes
        /// BusinessStates/shop.state under persistentDataPath.
        /// </summary>
        public static void SaveState(string dirName, object obj, string name)
        {
            string dir = Path.Combine(Application.persistentDataPath, dirName);

            DirectoryInfo myDirectory = new DirectoryInfo(dir);

            if (!myDirectory.Exists)
            {
                myDirectory.Create();
            }

            string json = JsonUtility.ToJson(obj);

            string file = Path.Combine(dir, name + ".state");
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(json);
                writer.Close();
            }
        }

        /// <summary>
        /// A name that was never saved has no file, so this returns default(T), which is null for a
        /// reference type. Callers must handle that result before using it.
        /// </summary>
        public static T LoadState<T>(string dirName, string fileName)
        {
            string dir = Path.Combine(Application.persistentDataPath, dirName);

            string file = Path.Combine(dir, fileName + ".state");
            FileInfo info = new FileInfo(file);

            if (!info.Exists)
            {
                return default(T);
            }

            using (BinaryReader reader = new BinaryReader(File.Open(file, FileMode.Open)))
            {
                string json = reader.ReadString();
                reader.Close();
                return JsonUtility.FromJson<T>(json);
            }
        }
    }
}
