using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// The dial-up (RAS) connections of this computer, offered by frmMailConfiguration for
    /// sending mail over a modem.
    /// </summary>
    public class Ras
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// One dial-up entry of a phone book.
        /// </summary>
        public class RasEntry
        {
            private readonly string entryName;

            public RasEntry(string entryName)
            {
                this.entryName = entryName;
            }

            public string EntryName
            {
                get { return entryName; }
            }

            /// <summary>
            /// The entries of the user's and the all-users' phone book (rasphone.pbk, one
            /// "[name]" section per entry), each name once. Where there is no phone book, as
            /// on a computer without dial-up networking, the list is empty.
            /// </summary>
            public static RasEntry[] GetEntrys()
            {
                List<RasEntry> entries = new List<RasEntry>();
                List<string> names = new List<string>();
                foreach (Environment.SpecialFolder folder in new Environment.SpecialFolder[] {
                    Environment.SpecialFolder.ApplicationData, Environment.SpecialFolder.CommonApplicationData })
                {
                    string root = Environment.GetFolderPath(folder);
                    if (String.IsNullOrEmpty(root))
                        continue;
                    string pbk = Path.Combine(root, Path.Combine("Microsoft", Path.Combine("Network", Path.Combine("Connections", Path.Combine("Pbk", "rasphone.pbk")))));
                    if (!File.Exists(pbk))
                        continue;
                    try
                    {
                        foreach (string line in File.ReadAllLines(pbk))
                        {
                            string l = line.Trim();
                            if (l.Length > 2 && l.StartsWith("[") && l.EndsWith("]"))
                            {
                                string name = l.Substring(1, l.Length - 2);
                                if (!names.Contains(name))
                                {
                                    names.Add(name);
                                    entries.Add(new RasEntry(name));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Phone book " + pbk + " could not be read. " + ex.Message);
                    }
                }
                return entries.ToArray();
            }
        }
    }
}
