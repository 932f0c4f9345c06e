/*
 * Stores ConfigModuleResources as files under a root directory, one file for each combination of
 * node group, device type, version and LCID. Loading and saving both build the path through
 * GetConfigModuleDbPath and use BinaryFormatter, so a saved object is read back with the same four
 * keys.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    public class ConfigModuleDb
    {
        string root;

        public ConfigModuleDb(string root)
        {
            this.root = root;
        }

        public ConfigModuleResources GetResources(LnNodeInfo.NodeGroup nodeGroup, byte deviceType, ushort version, ushort
            lcid)
        {
            // Stays null when the file is missing or when opening or deserializing throws, so a
            // caller gets null rather than an exception.
            ConfigModuleResources cmr = null;
            string dbPath = GetConfigModuleDbPath(nodeGroup, deviceType, version, lcid);
            if (File.Exists(dbPath))
            {
                try
                {
                    using (FileStream fs = new FileStream(dbPath, FileMode.Open))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        cmr = (ConfigModuleResources) formatter.Deserialize(fs);
                    }
                }
                catch
                {
                }
            }

            return cmr;
        }

        public bool SaveConfigModuleResources(LnNodeInfo.NodeGroup nodeGroup, byte deviceType, ushort version, ushort
            lcid, ConfigModuleResources resources)
        {
            // Set to true only after Serialize returns; any exception from directory creation,
            // file creation or serialization leaves it false.
            bool success = false;
            string dbPath = GetConfigModuleDbPath(nodeGroup, deviceType, version, lcid);
            try
            {
                // Makes sure the root directory exists before the file is created inside it.
                Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
                // CreateNew throws if the file already exists, and the catch turns that into a
                // false result, so an existing entry is not overwritten.
                using (FileStream fs = new FileStream(dbPath, FileMode.CreateNew))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fs, resources);
                    success = true;
                }
            }
            catch
            {
            }

            return success;
        }

        private string GetConfigModuleDbPath(LnNodeInfo.NodeGroup nodeGroup, byte deviceType, ushort version, ushort
            lcid)
        {
            // An enum formats as its name, so deviceType 3, version 2 and lcid 1033 give
            // Resources_<group name>_3_2_1033.dat.
            string cmFileName = string.Format("Resources_{0}_{1}_{2}_{3}.dat", nodeGroup, deviceType, version, lcid);
            return Path.Combine(root, cmFileName);
        }
    }
}
