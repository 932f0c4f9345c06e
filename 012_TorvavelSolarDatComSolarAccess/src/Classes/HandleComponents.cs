/*
 * Reads the version data of the devices found on the bus and keeps a Components.xml file for one
 * system in step with it. WriteComponentsXML drives each run: GetAllDeviceVersions asks the plugin
 * for every relevant node's versions. On the first run, CreateXMLFirstTime writes the file
 * directly. On later runs, the stored file is read back into IComponent objects and
 * CreateNewComponentList builds matching objects from the fresh scan. CompareNewAndOldXMLFile
 * merges the two lists, and WriteLegalXMLFile rewrites the file from the result. The node array,
 * system name and plugin passed to the constructor are the only state the methods share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Torvavel.Solar.DatCom.Plugin;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    /// <summary>
    /// The instance fields are fixed at construction. Two helpers turn raw module numbers into the
    /// text stored for each part: CalculateID packs ID bytes, and DetermineCountry maps a country
    /// code to a resource text. Entries whose version query did not return Ok are dropped by both
    /// the first-time writer and the list builder.
    /// </summary>
    public class HandleComponents
    {
        /// <summary>
        /// Nodes to query for versions. GetAllDeviceVersions sorts this array in place, so the
        /// caller's array, which is the same reference, is reordered too. When it is null, the
        /// whole run ends without touching any file.
        /// </summary>
        private readonly LnNodeInfo[] myNodes;
        /// <summary>
        /// Used as the name of the per-system folder under Program Files that holds Components.xml.
        /// It is concatenated into every path as it stands.
        /// </summary>
        private readonly String systemName;

        /// <summary>
        /// Source of all version data: single device versions, the string-control sub-node list,
        /// and string-control versions per sub node.
        /// </summary>
        private readonly ISolarAccessPlugin myPlugin;

        /// <summary>
        /// Leaves all three fields null. With this constructor, GetAllDeviceVersions returns null
        /// at once and WriteComponentsXML returns before writing anything.
        /// </summary>
        public HandleComponents()
        {
        }

        /// <summary>
        /// Stores the references as given; nothing is copied or checked here, so null arguments
        /// only surface when WriteComponentsXML runs.
        /// </summary>
        public HandleComponents(LnNodeInfo[] myNodes, String systemName, ISolarAccessPlugin myPlugin)
        {
            this.myNodes = myNodes;
            this.systemName = systemName;
            this.myPlugin = myPlugin;
        }

        /// <summary>
        /// One scanned device: its node type, the plugin's version result including its return
        /// code, and for string controls the sub node type. The two constructors differ only in how
        /// subNT is set.
        /// </summary>
        public struct DeviceVersionInclNodeType
        {
            public byte nt;
            public ReturnValue<DeviceVersion> devVersion;
            /// <summary>
            /// -1 when the entry has no sub node type. Only entries for node type 3 carry a real
            /// value, and only those are later passed to Convert.ToByte, which would throw on -1.
            /// </summary>
            public int subNT;

            /// <summary>
            /// Used for every node type except 3, so subNT is marked as absent with -1.
            /// </summary>
            public DeviceVersionInclNodeType(byte nt, ReturnValue<DeviceVersion> devVersion)
            {
                this.nt = nt;
                this.devVersion = devVersion;
                subNT = -1;
            }

            /// <summary>
            /// Used for string-control entries: one call per sub node reported by StrctrlBusinit.
            /// </summary>
            public DeviceVersionInclNodeType(byte nt, ReturnValue<DeviceVersion> devVersion, int subNT)
            {
                this.nt = nt;
                this.devVersion = devVersion;
                this.subNT = subNT;
            }
        }

        /// <summary>
        /// Builds the scan result that both writers consume. It skips nodes outside the handled
        /// node types and expands a node of type 3 into one entry per sub node. Failed queries are
        /// still added; their ReturnCode tells later steps to skip them. Exceptions from the plugin
        /// leave this method and are caught by WriteComponentsXML.
        /// </summary>
        private List<HandleComponents.DeviceVersionInclNodeType> GetAllDeviceVersions()
        {
            // A null node array gives null rather than an empty list. WriteComponentsXML treats
            // null as "nothing to do" and returns.
            if (this.myNodes == null)
            {
                return null;
            }

            // The ordering is left to ObjectComparer, given the member name NodeType. Whatever
            // order results is the order of the entries in the list and, on the first run, of the
            // elements in the written XML.
            Array.Sort(this.myNodes, new ObjectComparer(new String[] { "NodeType" }));
            List<HandleComponents.DeviceVersionInclNodeType> allDeviceVersions = new List<HandleComponents.DeviceVersionInclNodeType>();
            try
            {
                foreach (LnNodeInfo nodeInfo in this.myNodes)
                {
                    // Only node types 96 to 195, 51 to 60, 32 to 41, 3, 1 and 61 are queried. The
                    // same ranges are the only ones the writers and the list builder know, so any
                    // other node is left out of the file entirely.
                    if (nodeInfo.NodeType >= 96 && nodeInfo.NodeType <= 195 || nodeInfo.NodeType >= 51 && nodeInfo.NodeType <= 60 || nodeInfo.NodeType >= 32 && nodeInfo.NodeType <= 41 || (nodeInfo.NodeType == 3 || (nodeInfo.NodeType == 1 || nodeInfo.NodeType == 61)))
                    {
                        // Every node type other than 3 gives exactly one entry. Its version query
                        // goes through Retrier.Retry with the argument 3, and the returned
                        // ReturnValue is stored whether or not it succeeded.
                        if (nodeInfo.NodeType != 3)
                        {
                            allDeviceVersions.Add(new HandleComponents.DeviceVersionInclNodeType(nodeInfo.NodeType, Retrier.Retry<DeviceVersion>(() => this.myPlugin.GetDeviceVersion(nodeInfo.NodeType), 3)));
                        }
                        else
                        {
                            // A string-control node is first asked for its sub nodes. Each
                            // StrctrlSubNT in the returned list then becomes its own entry, so one
                            // node type 3 can yield several entries that differ only in subNT.
                            ArrayList strctrlSubNT = this.myPlugin.StrctrlBusinit(nodeInfo.NodeType);
                            foreach (StrctrlSubNT strlctrlSubNT in strctrlSubNT)
                            {
                                // The sub node type is passed to the plugin as a byte, so a SubNT
                                // above 255 makes Convert.ToByte throw. That exception leaves
                                // through the catch below to the caller.
                                allDeviceVersions.Add(new HandleComponents.DeviceVersionInclNodeType(Convert.ToByte(nodeInfo.NodeType), Retrier.Retry<DeviceVersion>(() => this.myPlugin.GetDeviceVersionStrctrl(nodeInfo.NodeType, Convert.ToByte(strlctrlSubNT.SubNT)), 3), strlctrlSubNT.SubNT));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the scan aborts it. The partly built list is discarded, and
                // WriteComponentsXML catches the exception and returns without writing.
                throw ex;
            }
            return allDeviceVersions;
        }

        /// <summary>
        /// Despite the name, this reports whether a directory exists at sPathName;
        /// WriteComponentsXML uses it on the system folder. Any exception from the check gives
        /// false, which leads the caller to create the folder.
        /// </summary>
        public static bool FileExists(String sPathName)
        {
            try
            {
                return Directory.Exists(sPathName);
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Write information of components into the Datafolder SolarAccess if the file hasn't existed before.
        /// </summary>
        private void CreateXMLFirstTime(XmlWriter textWriter, IEnumerable<HandleComponents.DeviceVersionInclNodeType> allDeviceVersions)
        {
            //Write the XML document
            textWriter.WriteStartDocument();

            //Root
            textWriter.WriteStartElement("Components");

            //To remove double Stages
            string lastDescription;

            // The document is Components with one child per successfully read device. Each child
            // gets color="black" because every device written here was just seen on the bus.
            // Entries are written in the order of the scan list.
            foreach (HandleComponents.DeviceVersionInclNodeType devVersionNT in allDeviceVersions)
            {
                // Entries whose version query failed are skipped without any output, so a device
                // that could not be read is missing from a first-time file.
                if (devVersionNT.devVersion.ReturnCode == ReturnCode.Ok)
                {
                    // Node type 1 becomes a Datenlogger element: a localized Type text, the node
                    // type, then one child per module of type 1 (hardware), 2 (software) or 3
                    // (ID). Modules of any other type are ignored.
                    if (devVersionNT.nt == 1)
                    {
                        //<Datenlogger>
                        textWriter.WriteStartElement("Datenlogger", "");
                        // The colour attribute is kept so WriteLegalXMLFile can later switch it to
                        // grey for devices no longer found on the bus.
                        textWriter.WriteAttributeString("color", "black");

                        textWriter.WriteStartElement("Type", "");
                        textWriter.WriteString(ResourceText.GetString("Datalogger"));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("NodeType", "");
                        textWriter.WriteString(devVersionNT.nt.ToString());
                        textWriter.WriteEndElement();


                        // If several modules share a type, each writes its own element, so a
                        // device may get more than one Hardware, Software or ID child.
                        foreach (DeviceModul m_DevMod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_DevMod.Type == 1)
                            {
                                textWriter.WriteStartElement("Hardware", "");
                                // The hardware text is version.subversion plus a letter, where
                                // AssemblyVersion 0 gives 'A'. For example, Version 2, SubVersion
                                // 1 and AssemblyVersion 2 give "... = 2.1C", since 2 + 65 is the
                                // code of 'C'.
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_DevMod.Version, m_DevMod.SubVersion,
                                    Convert.ToChar(m_DevMod.AssemblyVersion + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 2)
                            {
                                textWriter.WriteStartElement("Software", "");
                                // Software text is Version.SubVersion.AssemblyVersion with the
                                // full AssemblyVersion value. Inverter modules below instead use
                                // only its low byte.
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                    m_DevMod.AssemblyVersion));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 3)
                            {
                                textWriter.WriteStartElement("ID", "");
                                // ID text is Version followed by the packed number from
                                // CalculateID. For example, Version 7, AssemblyVersion 4660
                                // (0x1234) and SubVersion 5 give "... = 7.341010" on a
                                // little-endian machine.
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_DevMod.Version, 
                                    CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion)));
                                textWriter.WriteEndElement();
                            }
                        }
                        //</Datenlogger>
                        textWriter.WriteEndElement();
                    }
                    else if (devVersionNT.nt == 61)
                    {
                        //<Interface>
                        textWriter.WriteStartElement("Interface", "");
                        // Node type 61 is written the same way as the data logger, but under an
                        // Interface element with the InterfaceCard text. WriteLegalXMLFile later
                        // writes this node type under a Datenlogger element instead.
                        textWriter.WriteAttributeString("color", "black");

                        textWriter.WriteStartElement("Type", "");
                        textWriter.WriteString(ResourceText.GetString("InterfaceCard"));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("NodeType", "");
                        textWriter.WriteString(devVersionNT.nt.ToString());
                        textWriter.WriteEndElement();


                        foreach (DeviceModul m_DevMod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_DevMod.Type == 1)
                            {
                                textWriter.WriteStartElement("Hardware", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_DevMod.Version, m_DevMod.SubVersion,
                                    Convert.ToChar(m_DevMod.AssemblyVersion + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 2)
                            {
                                textWriter.WriteStartElement("Software", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                    m_DevMod.AssemblyVersion));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 3)
                            {
                                textWriter.WriteStartElement("ID", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_DevMod.Version,
                                    CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion)));
                                textWriter.WriteEndElement();
                            }
                        }
                        //</Interface>
                        textWriter.WriteEndElement();
                    }
                    else if (devVersionNT.nt == 3)
                    {
                        //<StringControl>
                        textWriter.WriteStartElement("StringControl", "");
                        textWriter.WriteAttributeString("color", "black");

                        textWriter.WriteStartElement("Type", "");
                        // The Type text takes the name of the third module, so a string control
                        // must report at least three modules. It is followed by the sub node type;
                        // for example, subNT 4 gives "<module name> 4".
                        textWriter.WriteString(String.Format("{0} {1}", 
                            devVersionNT.devVersion.Value.Modules[2].Name, devVersionNT.subNT));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("NodeType", "");
                        textWriter.WriteString(devVersionNT.nt.ToString());
                        textWriter.WriteEndElement();

                        // The sub node type is written because several string controls share node
                        // type 3. The merge step tells them apart by this value.
                        textWriter.WriteStartElement("SubNodeType", "");
                        textWriter.WriteString(devVersionNT.subNT.ToString());
                        textWriter.WriteEndElement();

                        foreach (DeviceModul m_mod in devVersionNT.devVersion.Value.Modules)
                        {
                            // Software modules are told apart by name. A software module named
                            // neither CommCtrl nor MeasCtrl matches none of the branches and is
                            // not written.
                            if (m_mod.Type == 2 && m_mod.Name.Equals("CommCtrl"))
                            {
                                textWriter.WriteStartElement("SoftwareComControl", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("SoftwareversionComControl"), m_mod.Version, m_mod.SubVersion, 
                                    m_mod.AssemblyVersion));
                                textWriter.WriteEndElement();
                            }
                            else if (m_mod.Type == 2 && m_mod.Name.Equals("MeasCtrl"))
                            {
                                textWriter.WriteStartElement("SoftwareMeasControl", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("SoftwareversionMeasControl"), m_mod.Version, m_mod.SubVersion, 
                                    m_mod.AssemblyVersion));
                                textWriter.WriteEndElement();

                            }
                            else if (m_mod.Type == 1)
                            {
                                // The hardware text uses the full AssemblyVersion for the letter,
                                // as the data logger does.
                                textWriter.WriteStartElement("Hardware", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_mod.Version, m_mod.SubVersion,
                                    Convert.ToChar(m_mod.AssemblyVersion + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_mod.Type == 3)
                            {
                                textWriter.WriteStartElement("ID", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_mod.Version, 
                                    CalculateID(m_mod.AssemblyVersion, m_mod.SubVersion)));
                                textWriter.WriteEndElement();
                            }
                        }

                        textWriter.WriteEndElement();
                    }
                    else if (devVersionNT.nt >= 32 && devVersionNT.nt <= 41)
                    {
                        //<PublicDisplay>
                        textWriter.WriteStartElement("PublicDisplay", "");
                        textWriter.WriteAttributeString("color", "black");

                        textWriter.WriteStartElement("Type", "");
                        // The Type text is the first module's name plus a zero-based index. For
                        // example, node type 34 gives "<name> 2". The device must report at least
                        // one module.
                        textWriter.WriteString(String.Format("{0} {1}",
                            devVersionNT.devVersion.Value.Modules[0].Name, devVersionNT.nt - 32));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("NodeType", "");
                        textWriter.WriteString(devVersionNT.nt.ToString());
                        textWriter.WriteEndElement();

                        foreach (DeviceModul m_mod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_mod.Type == 2)
                            {
                                textWriter.WriteStartElement("Software", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_mod.Version, m_mod.SubVersion, 
                                    m_mod.AssemblyVersion));
                                textWriter.WriteEndElement();

                            }
                            else if (m_mod.Type == 1)
                            {
                                textWriter.WriteStartElement("Hardware", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_mod.Version, m_mod.SubVersion,
                                    Convert.ToChar(m_mod.AssemblyVersion + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_mod.Type == 3)
                            {
                                textWriter.WriteStartElement("ID", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_mod.Version,
                                    CalculateID(m_mod.AssemblyVersion, m_mod.SubVersion)));
                                textWriter.WriteEndElement();
                            }
                        }
                        //</PublicDisplay>
                        textWriter.WriteEndElement();
                    }
                    else if (devVersionNT.nt >= 51 && devVersionNT.nt <= 60)
                    {
                        //<Sensorcard>
                        textWriter.WriteStartElement("SensorCard", "");
                        textWriter.WriteAttributeString("color", "black");

                        textWriter.WriteStartElement("Type", "");
                        // Sensor cards use the same scheme, offset from 51. For example, node type
                        // 53 gives "<name> 2".
                        textWriter.WriteString(String.Format("{0} {1}", devVersionNT.devVersion.Value.Modules[0].Name,
                            devVersionNT.nt - 51));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("NodeType", "");
                        textWriter.WriteString(devVersionNT.nt.ToString());
                        textWriter.WriteEndElement();

                        foreach (DeviceModul m_mod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_mod.Type == 2)
                            {
                                textWriter.WriteStartElement("Software", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_mod.Version, m_mod.SubVersion, 
                                    m_mod.AssemblyVersion));
                                textWriter.WriteEndElement();
                            }
                            else if (m_mod.Type == 1)
                            {
                                textWriter.WriteStartElement("Hardware", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_mod.Version, m_mod.SubVersion,
                                    Convert.ToChar(m_mod.AssemblyVersion + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_mod.Type == 3)
                            {
                                textWriter.WriteStartElement("ID", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_mod.Version, 
                                    CalculateID(m_mod.AssemblyVersion, m_mod.SubVersion)));
                                textWriter.WriteEndElement();
                            }
                        }
                        //</Sensorcard>
                        textWriter.WriteEndElement();
                    }
                    else if (devVersionNT.nt >= 96 && devVersionNT.nt <= 195)
                    {
                        //<Inverter>
                        textWriter.WriteStartElement("Inverter", "");
                        textWriter.WriteAttributeString("color", "black");

                        textWriter.WriteStartElement("Type", "");
                        // The Type text joins the localized inverter word, the index from node
                        // type minus 96, and the device name. For example, node type 100 gives
                        // "<text> 4 - <name>".
                        textWriter.WriteString(String.Format("{0} {1} - {2}", 
                            ResourceText.GetString("frmMain.Inverter"), devVersionNT.nt - 96, 
                            devVersionNT.devVersion.Value.Name));
                        textWriter.WriteEndElement();

                        textWriter.WriteStartElement("NodeType", "");
                        textWriter.WriteString(devVersionNT.nt.ToString());
                        textWriter.WriteEndElement();

                        // Tracks the name of the previous module. Consecutive modules with the
                        // same name are nested under one group element, and a name change closes
                        // that group and opens the next one.
                        lastDescription = "";

                        foreach (DeviceModul m_DevMod in devVersionNT.devVersion.Value.Modules)
                        {
                            // Only neighbouring modules are compared. If the same name appears
                            // again after a different one, it opens a second group element.
                            if (!lastDescription.Equals(m_DevMod.Name))
                            {
                                if (!lastDescription.Equals(""))
                                {
                                    // The empty string means no group has been opened yet for this
                                    // inverter, so there is nothing to close before the first
                                    // group.
                                    textWriter.WriteEndElement();
                                }

                                // The group element is the module name with spaces removed. Any
                                // name starting with "PS" is instead grouped under a plain PS
                                // element, and the full name is kept as its text.
                                if (!m_DevMod.Name.StartsWith("PS"))
                                {
                                    textWriter.WriteStartElement(m_DevMod.Name.Replace(" ", ""), "");
                                    textWriter.WriteString(m_DevMod.Name);
                                }
                                else
                                {
                                    textWriter.WriteStartElement("PS", "");
                                    textWriter.WriteString(m_DevMod.Name);
                                }
                            }
                            
                            //IG-CTRL Description
                            if (m_DevMod.Type == 2 && m_DevMod.Name.StartsWith("IG"))
                            {
                                // Inverter software keeps only the low byte of AssemblyVersion.
                                // The upper bits feed the build number below. For example,
                                // AssemblyVersion 12293 (0x3005) gives ".5" here and build 3
                                // below.
                                textWriter.WriteStartElement("Software", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                    m_DevMod.AssemblyVersion & 255));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("Build", "");
                                // The mask 61440 keeps bits 12 to 15, and dividing by 4096 shifts
                                // them down. For example, 12293 & 61440 = 12288, and 12288 / 4096
                                // = 3, giving "(Build 3)". The merged rewrite writes no Build
                                // element.
                                textWriter.WriteString(string.Format("(Build {0})", ((m_DevMod.AssemblyVersion & 61440) / 4096)));
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("Country", "");
                                // The country text comes from the module's Id through
                                // DetermineCountry, which swaps its two low bytes before looking
                                // them up.
                                textWriter.WriteString(String.Format("{0} = {1}",
                                    ResourceText.GetString("Country"), DetermineCountry(m_DevMod.Id)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 1 && m_DevMod.Name.StartsWith("IG"))
                            {
                                textWriter.WriteStartElement("Hardware", "");
                                // The hardware letter also uses only the low byte. For example,
                                // AssemblyVersion 0x0101 gives 1 + 65, so 'B'.
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"),
                                    m_DevMod.Version, m_DevMod.SubVersion,
                                    Convert.ToChar((m_DevMod.AssemblyVersion & 255) + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 3 && m_DevMod.Name.StartsWith("IG"))
                            {
                                textWriter.WriteStartElement("ID", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_DevMod.Version, 
                                    CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion)));
                                textWriter.WriteEndElement();
                            }

                            //Anderes
                            else if (m_DevMod.Type == 2 && !m_DevMod.Name.StartsWith("IG"))
                            {
                                // Modules whose names do not start with IG get the same software,
                                // hardware and ID texts but no Build or Country element. A module
                                // type outside 1 to 3 only opens or continues its group.
                                textWriter.WriteStartElement("Software", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                    m_DevMod.AssemblyVersion & 255));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 1 && !m_DevMod.Name.StartsWith("IG"))
                            {
                                textWriter.WriteStartElement("Hardware", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_DevMod.Version,
                                    m_DevMod.SubVersion, Convert.ToChar((m_DevMod.AssemblyVersion & 255) + 65)));
                                textWriter.WriteEndElement();
                            }
                            else if (m_DevMod.Type == 3 && !m_DevMod.Name.StartsWith("IG"))
                            {
                                textWriter.WriteStartElement("ID", "");
                                textWriter.WriteString(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_DevMod.Version, 
                                    CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion)));
                                textWriter.WriteEndElement();
                            }
                            // This is set after every module, so the group check on the next
                            // module always compares against the one just handled.
                            lastDescription = m_DevMod.Name;
                        }
                        //</Inverter>
                        textWriter.WriteEndElement();
                        // The first of the two closing calls ends the group element of the last
                        // module name; this call ends the Inverter element itself.
                        textWriter.WriteEndElement();
                    }
                }
            }
            //</Components>
            textWriter.WriteEndElement();
            // WriteEndDocument closes any elements still open before the writer is closed.
            textWriter.WriteEndDocument();
            // The writer is closed here, so the caller must not use it again. A writer built from
            // a file path also closes its file.
            textWriter.Close();
        }

        /// <summary>
        /// Initialize List with Components, which are used
        /// </summary>
        /// <returns>List of device</returns>
        private List<IComponent> CreateNewComponentList(IEnumerable<HandleComponents.DeviceVersionInclNodeType> allDeviceVersions)
        {
            // Builds IComponent objects from the fresh scan, with the same texts as
            // CreateXMLFirstTime, so they can be compared with the objects read back from the
            // stored file. Entries with a failed query are skipped. Entries whose node type is in
            // none of the handled ranges produce nothing.
            List<IComponent> newComponentList = new List<IComponent>();

            foreach (HandleComponents.DeviceVersionInclNodeType devVersionNT in allDeviceVersions)
            {
                if (devVersionNT.devVersion.ReturnCode == ReturnCode.Ok)
                {
                    if (devVersionNT.nt == 1)
                    {
                        // Each setter call replaces the previous value, so if a device reports
                        // several modules of one type, the last module of that type wins.
                        ComponentDatalogger cdl = new ComponentDatalogger();
                        cdl.SetDeviceType(ResourceText.GetString("Datalogger"));
                        cdl.SetNodeType(devVersionNT.nt);

                        foreach (DeviceModul m_DevMod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_DevMod.Type == 1)
                            {
                                cdl.SetHardwareVersion(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_DevMod.Version,
                                    m_DevMod.SubVersion, Convert.ToChar(m_DevMod.AssemblyVersion + 65)));
                            }
                            else if (m_DevMod.Type == 2)
                            {
                                cdl.SetSoftwareVersion(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                    m_DevMod.AssemblyVersion));
                            }
                            else if (m_DevMod.Type == 3)
                            {
                                cdl.SetID(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_DevMod.Version, 
                                    CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion)));
                            }
                        }
                        newComponentList.Add(cdl);
                    }
                    else if (devVersionNT.nt == 61)
                    {
                        // The interface card reuses the data-logger component class. Only the
                        // device-type text and the node type tell the two apart.
                        ComponentDatalogger cdl = new ComponentDatalogger();
                        cdl.SetDeviceType(ResourceText.GetString("InterfaceCard"));
                        cdl.SetNodeType(devVersionNT.nt);

                        foreach (DeviceModul m_DevMod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_DevMod.Type == 1)
                            {
                                cdl.SetHardwareVersion(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_DevMod.Version,
                                    m_DevMod.SubVersion, Convert.ToChar(m_DevMod.AssemblyVersion + 65)));
                            }
                            else if (m_DevMod.Type == 2)
                            {
                                cdl.SetSoftwareVersion(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                    m_DevMod.AssemblyVersion));
                            }
                            else if (m_DevMod.Type == 3)
                            {
                                cdl.SetID(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_DevMod.Version, 
                                    CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion)));
                            }
                        }
                        newComponentList.Add(cdl);
                    }
                    else if (devVersionNT.nt == 3)
                    {
                        // The device type again needs at least three modules, as in the XML
                        // writer. A string control with fewer throws here and ends the whole run.
                        ComponentStringControl csc = new ComponentStringControl();

                        csc.SetDeviceType(String.Format("{0} {1}",
                            devVersionNT.devVersion.Value.Modules[2].Name, devVersionNT.subNT));
                        csc.SetNodeType(devVersionNT.nt);
                        // Safe from the -1 default only because node type 3 entries are always
                        // built with the sub-node constructor. A sub node type above 255 would
                        // throw.
                        csc.SetSubNodeType(Convert.ToByte(devVersionNT.subNT));

                        foreach (DeviceModul m_mod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_mod.Type == 2 && m_mod.Name.Equals("CommCtrl"))
                            {
                                csc.SetSoftwareComControl(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("SoftwareversionComControl"), m_mod.Version,
                                    m_mod.SubVersion, m_mod.AssemblyVersion));
                            }
                            else if (m_mod.Type == 2 && m_mod.Name.Equals("MeasCtrl"))
                            {
                                csc.SetSoftwareMeasControl(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("SoftwareversionMeasControl"), m_mod.Version, m_mod.SubVersion,
                                    m_mod.AssemblyVersion));
                            }
                            else if (m_mod.Type == 1)
                            {
                                    csc.SetHardwareVersion(String.Format("{0} = {1}.{2}{3}",
                                        ResourceText.GetString("PlatinenVersion"), m_mod.Version, m_mod.SubVersion,
                                        Convert.ToChar(m_mod.AssemblyVersion + 65)));
                            }
                            else if (m_mod.Type == 3)
                            {
                                csc.SetID(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_mod.Version, 
                                    CalculateID(m_mod.AssemblyVersion, m_mod.SubVersion)));
                            }
                        }
                        newComponentList.Add(csc);
                    }
                    else if (devVersionNT.nt >= 32 && devVersionNT.nt <= 41)
                    {
                        // The display index is node type minus 32, as in the first-time XML. For
                        // example, node type 32 gives index 0.
                        ComponentPublicDisplay cpd = new ComponentPublicDisplay();

                        cpd.SetDeviceType(String.Format("{0} {1}",
                            devVersionNT.devVersion.Value.Modules[0].Name, devVersionNT.nt - 32));
                        cpd.SetNodeType(devVersionNT.nt);

                        foreach (DeviceModul m_mod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_mod.Type == 2)
                            {
                                cpd.SetSoftwareVersion(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_mod.Version, m_mod.SubVersion, 
                                    m_mod.AssemblyVersion));
                            }
                            else if (m_mod.Type == 1)
                            {
                                cpd.SetHardwareVersion(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_mod.Version, m_mod.SubVersion,
                                    Convert.ToChar(m_mod.AssemblyVersion + 65)));
                            }
                            else if (m_mod.Type == 3)
                            {
                                cpd.SetID(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_mod.Version, 
                                    CalculateID(m_mod.AssemblyVersion, m_mod.SubVersion)));
                            }
                        }
                        newComponentList.Add(cpd);
                    }
                    else if (devVersionNT.nt >= 51 && devVersionNT.nt <= 60)
                    {
                        // The sensor card index is node type minus 51. For example, node type 60
                        // gives index 9.
                        ComponentSensorcard sc = new ComponentSensorcard();

                        sc.SetDeviceType(String.Format("{0} {1}",
                            devVersionNT.devVersion.Value.Modules[0].Name, devVersionNT.nt - 51));
                        sc.SetNodeType(devVersionNT.nt);

                        foreach (DeviceModul m_mod in devVersionNT.devVersion.Value.Modules)
                        {
                            if (m_mod.Type == 2)
                            {
                                sc.SetSoftwareVersion(String.Format("{0} = {1}.{2}.{3}",
                                    ResourceText.GetString("Softwareversion"), m_mod.Version, m_mod.SubVersion, 
                                    m_mod.AssemblyVersion));
                            }
                            else if (m_mod.Type == 1)
                            {
                                sc.SetHardwareVersion(String.Format("{0} = {1}.{2}{3}",
                                    ResourceText.GetString("PlatinenVersion"), m_mod.Version, m_mod.SubVersion,
                                    Convert.ToChar(m_mod.AssemblyVersion + 65)));
                            }
                            else if (m_mod.Type == 3)
                            {
                                sc.SetID(String.Format("{0} = {1}.{2}",
                                    ResourceText.GetString("IDNumber"), m_mod.Version, 
                                    CalculateID(m_mod.AssemblyVersion, m_mod.SubVersion)));
                            }
                        }
                        newComponentList.Add(sc);
                    }
                    else if (devVersionNT.nt >= 96 && devVersionNT.nt <= 195)
                    {
                        // Inverter modules are sorted by name prefix into at most one IG, FAN and
                        // ENS part and a list of PS parts. A module whose name matches none of
                        // these prefixes is skipped.
                        ComponentInverter inv = new ComponentInverter();

                        inv.SetDeviceType(String.Format("{0} {1} - {2}",
                            ResourceText.GetString("frmMain.Inverter"), devVersionNT.nt - 96,
                            devVersionNT.devVersion.Value.Name));
                        inv.SetNodeType(devVersionNT.nt);

                        // Serves the same role as in the XML writer: a new part object is started
                        // whenever the module name differs from the previous module's name.
                        string lastDescription = "";

                        // Each part stays null unless a module with its prefix appears, and a null
                        // part is passed on to the inverter as is.
                        IGCTRL igCtrl = null;
                        FANCTRL fanCtrl = null;
                        ENS ens = null;

                        // A power stage is added to this list only once it has collected two of
                        // its modules; see psNumber below.
                        List<PS> powerstages = new List<PS>();
                        // Placeholder only. The first PS module always differs from the previous
                        // name, so it replaces this object and resets the count.
                        PS ps = new PS();
                        int psNumber = 0;

                        foreach (DeviceModul m_DevMod in devVersionNT.devVersion.Value.Modules)
                        {

                            //IG-CTRL
                            if (m_DevMod.Name.StartsWith("IG"))
                            {
                                // If two differently named IG groups occur, the second object
                                // replaces the first, and only the last group reaches the
                                // inverter.
                                if (!lastDescription.Equals(m_DevMod.Name))
                                {
                                    igCtrl = new IGCTRL();
                                }

                                if (m_DevMod.Type == 2)
                                {
                                    // A new IGCTRL is always created when a group starts, so this
                                    // guard only matters if the name check above did not create
                                    // one.
                                    if (igCtrl != null)
                                    {
                                        igCtrl.SoftwareVersion = String.Format("{0} = {1}.{2}.{3}",
                                            ResourceText.GetString("Softwareversion"), m_DevMod.Version, 
                                            m_DevMod.SubVersion, m_DevMod.AssemblyVersion & 255);
                                        // This text is "(Build = n)", unlike "(Build n)" in the
                                        // first-time XML. With AssemblyVersion 12293, n is 3.
                                        igCtrl.BuildNumber =
                                            String.Format("(Build = {0})", ((m_DevMod.AssemblyVersion & 61440) / 4096));
                                        igCtrl.Country = String.Format("{0} = {1}",
                                            ResourceText.GetString("Country"), DetermineCountry(m_DevMod.Id));
                                    }
                                }
                                else if (m_DevMod.Type == 1)
                                {
                                    if (igCtrl != null)
                                    {
                                        igCtrl.HardwareVersion = String.Format("{0} = {1}.{2}{3}",
                                            ResourceText.GetString("PlatinenVersion"), m_DevMod.Version,
                                            m_DevMod.SubVersion, Convert.ToChar((m_DevMod.AssemblyVersion & 255) + 65));
                                    }
                                }
                                else if (m_DevMod.Type == 3)
                                {
                                    if (igCtrl != null)
                                    {
                                        igCtrl.Id = String.Format("{0} = {1}.{2}", 
                                            ResourceText.GetString("IDNumber"),
                                            m_DevMod.Version, CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion));
                                    }
                                }
                            }
                            
                            //FANCTRL
                            else if (m_DevMod.Name.StartsWith("FAN"))
                            {
                                // The fan part keeps software and hardware texts only. ID modules
                                // of a FAN group are ignored.
                                if (!lastDescription.Equals(m_DevMod.Name))
                                {
                                    fanCtrl = new FANCTRL();
                                }

                                if (m_DevMod.Type == 2)
                                {
                                    if (fanCtrl != null)
                                    {
                                        fanCtrl.SoftwareVersion = String.Format("{0} = {1}.{2}.{3}",
                                            ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                            m_DevMod.AssemblyVersion & 255);
                                    }
                                }
                                else if (m_DevMod.Type == 1)
                                {
                                    if (fanCtrl != null)
                                    {
                                        fanCtrl.HardwareVersion = String.Format("{0} = {1}.{2}{3}",
                                            ResourceText.GetString("PlatinenVersion"), m_DevMod.Version, m_DevMod.SubVersion,
                                            Convert.ToChar((m_DevMod.AssemblyVersion & 255) + 65));
                                    }
                                }
                            }

                            //ENS
                            else if (m_DevMod.Name.StartsWith("ENS"))
                            {
                                // The ENS part keeps only a software text. Repeating the prefix
                                // test below adds nothing, since this branch already requires it.
                                if (!lastDescription.Equals(m_DevMod.Name))
                                {
                                    ens = new ENS();
                                }

                                if (m_DevMod.Type == 2 && m_DevMod.Name.StartsWith("ENS"))
                                {
                                    if (ens != null)
                                    {
                                        ens.SoftwareVersion = String.Format("{0} = {1}.{2}.{3}",
                                            ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion,
                                            m_DevMod.AssemblyVersion & 255);
                                    }
                                }
                            }

                            //PS Description
                            else if (m_DevMod.Name.StartsWith("PS"))
                            {
                                // Each new PS name starts a fresh power stage and resets the
                                // module count, so counts never carry over between stages.
                                if (!lastDescription.Equals(m_DevMod.Name))
                                {
                                    ps = new PS();
                                    psNumber = 0;
                                }

                                if (m_DevMod.Type == 2)
                                {
                                    // Only a software module sets the description. A stage without
                                    // a type 2 module keeps whatever default PS has.
                                    ps.Description = m_DevMod.Name;
                                    ps.SoftwareVersion = String.Format("{0} = {1}.{2}.{3}",
                                        ResourceText.GetString("Softwareversion"), m_DevMod.Version, m_DevMod.SubVersion, 
                                        m_DevMod.AssemblyVersion & 255);
                                    // Each recognised module raises the count by one. Modules of
                                    // other types leave it unchanged and cannot trigger the add
                                    // below.
                                    psNumber++;
                                }
                                else if (m_DevMod.Type == 1)
                                {
                                    ps.HardwareVersion = String.Format("{0} = {1}.{2}{3}",
                                        ResourceText.GetString("PlatinenVersion"), m_DevMod.Version, m_DevMod.SubVersion,
                                        Convert.ToChar((m_DevMod.AssemblyVersion & 255) + 65));
                                    psNumber++;
                                }
                                else if (m_DevMod.Type == 3)
                                {
                                    ps.Id = String.Format("{0} = {1}.{2}",
                                        ResourceText.GetString("IDNumber"), m_DevMod.Version, 
                                        CalculateID(m_DevMod.AssemblyVersion, m_DevMod.SubVersion));
                                    psNumber++;
                                }

                                // The stage is added exactly once, when its second recognised
                                // module arrives. A third module still updates the same object
                                // already in the list. For example, modules of type 2, 1, 3 give
                                // counts 1, 2 (added), 3 and the stored stage ends up with all
                                // three texts. A stage with only one module is never added.
                                if (psNumber == 2)
                                {
                                    powerstages.Add(ps);
                                }
                            }
                            // Updated after every module, including those with unknown prefixes,
                            // so an unknown module between two equally named ones splits them into
                            // two groups.
                            lastDescription = m_DevMod.Name;
                        }
                        // Parts that never appeared are set as null. WriteLegalXMLFile and the
                        // merge check for null before using them.
                        inv.SetIGCTRL(igCtrl);
                        inv.SetFANCTRL(fanCtrl);
                        inv.SetENS(ens);
                        inv.SetAllPS(powerstages);

                        newComponentList.Add(inv);
                    }
                }
            }
            return newComponentList;
        }

        /// <summary>
        /// Write information of components into the Datafolder SolarAccess. 
        /// </summary>
        public void WriteComponentsXML()
        {

            // Entry point. It scans the bus, then either creates the system folder and a new
            // Components.xml, or merges the scan into the existing file and rewrites it. Scan
            // failures and failures while reading the old file end the call quietly. Errors while
            // writing propagate to the caller.
            List<HandleComponents.DeviceVersionInclNodeType> allDeviceVersions;
            try
            {
                // A scan exception is swallowed and nothing is written, so the file keeps its
                // previous content.
                allDeviceVersions = this.GetAllDeviceVersions();
            }
            catch (Exception)
            {
                return;
            }
            // A null list only comes from a null node array. An empty list still goes on to write
            // a file with an empty Components root.
            if (allDeviceVersions == null)
            {
                return;
            }

            // Set when the file did not exist. A first-time write skips the merge, since
            // CreateXMLFirstTime already wrote the final content.
            bool firstTme = false;

            //Initialize Resourcetext
            ResourceText.InitializeResources();

            //Initialize List with Compoenents
            List<IComponent> oldCompList = null;
            // Both lists are filled only when the file already exists, which is also the only case
            // where the merge below runs.
            List<IComponent> newCompList = null;

           
            
            //Testet, ob Components.xml schon vorhanden
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                  + "\\Torvavel Austria\\Solar.access\\" + systemName + "\\Components.xml"))
            {
                // Reading the old file and building the new list share one try. If parsing or the
                // plugin data fails, the run stops before the file is truncated.
                try
                {
                    var fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                        + "\\Torvavel Austria\\Solar.access\\" + systemName + "\\Components.xml", FileMode.Open);
                    var doc = new XmlDocument();
                    doc.Load(fs);

                    var fact = new ComponentsXMLFactory(doc);

                    // ComponentsXMLFactory turns the stored elements back into IComponent objects.
                    // Their colour and texts are what the merge compares against.
                    oldCompList = fact.GetAllComponentsFromXMLFile();
                    // The stream must be closed before the file is reopened with FileMode.Truncate
                    // below. A FileMode.Open stream holds read and write access and would block
                    // that second open.
                    fs.Close();
                    fs.Dispose();
                    // Built only after the old file was read successfully. Its node types and
                    // texts take the fresh values in the merge.
                    newCompList = CreateNewComponentList(allDeviceVersions);

                }
                catch (Exception)
                {
                    // A corrupt or unreadable file, or a failing component build, leaves the
                    // existing file untouched.
                    return;
                }
            }           
            else
            {
                // From here the file is written once by CreateXMLFirstTime, which also closes the
                // writer. The merge branch below is skipped.
                firstTme = true;
                // The folder may exist without the file, for example after the file was deleted.
                // In that case only the file is created.
                if (FileExists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                    + "\\Torvavel Austria\\Solar.access\\" + systemName))
                {
                    var dataWriter = new XmlTextWriter(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                        + "\\Torvavel Austria\\Solar.access\\" + systemName + "\\Components.xml", null);
                    // The null encoding argument makes XmlTextWriter use UTF-8. The file is
                    // created or overwritten at this path.
                    CreateXMLFirstTime(dataWriter, allDeviceVersions);
                }
                else
                {
                    // CreateDirectory also creates any missing parent folders on the path.
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                        + "\\Torvavel Austria\\Solar.access\\" + systemName);

                    var dataWriter = new XmlTextWriter(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) 
                        + "\\Torvavel Austria\\Solar.access\\" + systemName + "\\Components.xml", null);
                    CreateXMLFirstTime(dataWriter, allDeviceVersions);
                }
            }

            //If Components.xml already existed then compare old Components.xml with new information.
            if (!firstTme)
            {                  
                // The result keeps every old component, marked black or grey, and adds new devices
                // that were not in the old file.
                List<IComponent> legalList = CompareNewAndOldXMLFile(oldCompList, newCompList);

                // Truncate empties the existing file on opening, so the old content is gone before
                // the merged list is written. An exception from here on leaves the file
                // incomplete.
                var fs =
                   new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                       + "\\Torvavel Austria\\Solar.access\\" + systemName + "\\Components.xml", FileMode.Truncate);
                var dataWriter = new XmlTextWriter(fs, null);

                // WriteLegalXMLFile closes the writer, which also closes this stream. The Close
                // and Dispose that follow are harmless repeats.
                WriteLegalXMLFile(legalList, dataWriter);
                fs.Close();
                fs.Dispose();
            }
        }
               

        /// <summary>
        /// Rewrites the whole Components document from the merged list. Elements are chosen first
        /// by node type 1 or 61, then by the runtime class name of the component. A component that
        /// fits none of these cases is left out. The colour attribute becomes "black" only for
        /// components whose tree node colour equals Color.Black, and every other colour gives
        /// "grey".
        /// </summary>
        private static void WriteLegalXMLFile(IEnumerable<IComponent> legalList, XmlWriter txtWriter)
        {
            //Write the XML document
            txtWriter.WriteStartDocument();

            //Root
            txtWriter.WriteStartElement("Components");

            foreach (IComponent comp in legalList)
            {
                // The class name decides the element for sensor cards, displays, string controls
                // and inverters, so renaming those classes would silently drop them from the file.
                Type type = comp.GetType();
                //Datalogger and interfaceCard
                if (comp.GetNodeType() == 1)
                {
                    txtWriter.WriteStartElement("Datenlogger", "");
                    // Components the merge found on the bus are set to Black. Components missing
                    // from the scan are set to Gray and end up as "grey".
                    if (comp.GetTreeNodeColor() == System.Drawing.Color.Black)
                    {
                        txtWriter.WriteAttributeString("color", "black");
                    }
                    else
                    {
                        txtWriter.WriteAttributeString("color", "grey");
                    }

                    txtWriter.WriteStartElement("Type", "");
                    txtWriter.WriteString(ResourceText.GetString("Datalogger"));
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("NodeType", "");
                    txtWriter.WriteString(comp.GetNodeType().ToString());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Hardware", "");
                    txtWriter.WriteString(comp.GetHardwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Software", "");
                    txtWriter.WriteString(comp.GetSoftwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("ID", "");
                    txtWriter.WriteString(comp.GetID());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteEndElement();
                }
                else if (comp.GetNodeType() == 61)
                {
                    // Node type 61 is written under a Datenlogger element here, with the
                    // InterfaceCard text as Type. The first-time writer uses an Interface element
                    // for it.
                    txtWriter.WriteStartElement("Datenlogger", "");
                    if (comp.GetTreeNodeColor() == System.Drawing.Color.Black)
                    {
                        txtWriter.WriteAttributeString("color", "black");
                    }
                    else
                    {
                        txtWriter.WriteAttributeString("color", "grey");
                    }

                    txtWriter.WriteStartElement("Type", "");
                    txtWriter.WriteString(ResourceText.GetString("InterfaceCard"));
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("NodeType", "");
                    txtWriter.WriteString(comp.GetNodeType().ToString());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Hardware", "");
                    txtWriter.WriteString(comp.GetHardwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Software", "");
                    txtWriter.WriteString(comp.GetSoftwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("ID", "");
                    txtWriter.WriteString(comp.GetID());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteEndElement();
                }
                else if (type.Name.Equals("ComponentSensorcard"))
                {
                    // Sensor cards and displays write Software before Hardware, the reverse of the
                    // data-logger order.
                    txtWriter.WriteStartElement("SensorCard", "");
                    if (comp.GetTreeNodeColor() == System.Drawing.Color.Black)
                    {
                        txtWriter.WriteAttributeString("color", "black");
                    }
                    else
                    {
                        txtWriter.WriteAttributeString("color", "grey");
                    }

                    txtWriter.WriteStartElement("Type", "");
                    txtWriter.WriteString(comp.GetDeviceType());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("NodeType", "");
                    txtWriter.WriteString(comp.GetNodeType().ToString());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Software", "");
                    txtWriter.WriteString(comp.GetSoftwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Hardware", "");
                    txtWriter.WriteString(comp.GetHardwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("ID", "");
                    txtWriter.WriteString(comp.GetID());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteEndElement();

                }
                else if (type.Name.Equals("ComponentPublicDisplay"))
                {
                    txtWriter.WriteStartElement("PublicDisplay", "");
                    if (comp.GetTreeNodeColor() == System.Drawing.Color.Black)
                    {
                        txtWriter.WriteAttributeString("color", "black");
                    }
                    else
                    {
                        txtWriter.WriteAttributeString("color", "grey");
                    }

                    txtWriter.WriteStartElement("Type", "");
                    txtWriter.WriteString(comp.GetDeviceType());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("NodeType", "");
                    txtWriter.WriteString(comp.GetNodeType().ToString());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Software", "");
                    txtWriter.WriteString(comp.GetSoftwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Hardware", "");
                    txtWriter.WriteString(comp.GetHardwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("ID", "");
                    txtWriter.WriteString(comp.GetID());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteEndElement();
                }
                else if (type.Name.Equals("ComponentStringControl"))
                {

                    // String controls write both software texts. The SubNodeType element lets a
                    // later run match each one by sub node type.
                    txtWriter.WriteStartElement("StringControl", "");
                    if (comp.GetTreeNodeColor() == System.Drawing.Color.Black)
                    {
                        txtWriter.WriteAttributeString("color", "black");
                    }
                    else
                    {
                        txtWriter.WriteAttributeString("color", "grey");
                    }

                    txtWriter.WriteStartElement("Type", "");
                    txtWriter.WriteString(comp.GetDeviceType());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("NodeType", "");
                    txtWriter.WriteString(comp.GetNodeType().ToString());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("SubNodeType", "");
                    txtWriter.WriteString(comp.GetSubNodeType().ToString());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("SoftwareComControl", "");
                    txtWriter.WriteString(comp.GetSoftwareComControl());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("SoftwareMeasControl", "");
                    txtWriter.WriteString(comp.GetSoftwareMeasControl());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("Hardware", "");
                    txtWriter.WriteString(comp.GetHardwareVersion());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("ID", "");
                    txtWriter.WriteString(comp.GetID());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteEndElement();
                }
                else if (type.Name.Equals("ComponentInverter"))
                {
                    // Inverter parts are written only when present. IG, FAN and ENS are skipped
                    // when null, while PS elements come from GetAllPS, which must not be null.
                    txtWriter.WriteStartElement("Inverter", "");
                    if (comp.GetTreeNodeColor() == System.Drawing.Color.Black)
                    {
                        txtWriter.WriteAttributeString("color", "black");
                    }
                    else
                    {
                        txtWriter.WriteAttributeString("color", "grey");
                    }

                    txtWriter.WriteStartElement("Type", "");
                    txtWriter.WriteString(comp.GetDeviceType());
                    txtWriter.WriteEndElement();

                    txtWriter.WriteStartElement("NodeType", "");
                    txtWriter.WriteString(comp.GetNodeType().ToString());
                    txtWriter.WriteEndElement();

                    //IGCTRL
                    if (comp.GetIGCTRL() != null)
                    {
                        // The part element carries the literal text "IG-CTRL". Unlike the
                        // first-time file, no Build element is written for it.
                        txtWriter.WriteStartElement("IG-CTRL", "");
                        txtWriter.WriteString("IG-CTRL");

                        IGCTRL igCtrl = comp.GetIGCTRL();
                        txtWriter.WriteStartElement("Software", "");
                        txtWriter.WriteString(igCtrl.SoftwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteStartElement("Country", "");
                        txtWriter.WriteString(igCtrl.Country);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteStartElement("Hardware", "");
                        txtWriter.WriteString(igCtrl.HardwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteStartElement("ID", "");
                        txtWriter.WriteString(igCtrl.Id);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteEndElement();
                    }

                    //FANCTRL
                    if (comp.GetFANCTRL() != null)
                    {
                        // The fan part gets its software and hardware texts only.
                        txtWriter.WriteStartElement("FANCTRL", "");
                        txtWriter.WriteString("FANCTRL");

                        FANCTRL fanCtrl = comp.GetFANCTRL();
                        txtWriter.WriteStartElement("Software", "");
                        txtWriter.WriteString(fanCtrl.SoftwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteStartElement("Hardware", "");
                        txtWriter.WriteString(fanCtrl.HardwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteEndElement();
                    }

                    //ENS
                    if (comp.GetENS() != null)
                    {
                        // The ENS part has only a software text, matching what
                        // CreateNewComponentList collects for it.
                        txtWriter.WriteStartElement("ENS");
                        txtWriter.WriteString("ENS");

                        ENS ens = comp.GetENS();
                        txtWriter.WriteStartElement("Software", "");
                        txtWriter.WriteString(ens.SoftwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteEndElement();
                    }

                    //PS
                    foreach (PS ps in comp.GetAllPS())
                    {
                        // Each power stage becomes a PS element whose text is the description
                        // taken from its software module.
                        txtWriter.WriteStartElement("PS");
                        txtWriter.WriteString(ps.Description);

                        txtWriter.WriteStartElement("Software", "");
                        txtWriter.WriteString(ps.SoftwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteStartElement("Hardware", "");
                        txtWriter.WriteString(ps.HardwareVersion);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteStartElement("ID", "");
                        txtWriter.WriteString(ps.Id);
                        txtWriter.WriteEndElement();

                        txtWriter.WriteEndElement();
                    }

                    txtWriter.WriteEndElement();
                }
            }
            // Closes the Components root. The writer is then closed, which also closes its stream.
            txtWriter.WriteEndElement();
            txtWriter.WriteEndDocument();
            txtWriter.Close();
        }

        /// <summary>
        /// Merges by keeping every old component in its old order and overwriting its texts with
        /// the fresh values where a match exists. Components with no match are marked grey rather
        /// than removed. New devices missing from the old list are appended at the end.
        /// Non-string-control devices are matched by node type, and string controls by sub node
        /// type.
        /// </summary>
        private List<IComponent> CompareNewAndOldXMLFile(List<IComponent> oldList, List<IComponent> newList)
        {
            List<IComponent> legalComponents = new List<IComponent>();

            // Old components come first in the result, so the file keeps its earlier order and new
            // devices always follow.
            foreach (IComponent oldComponent in oldList)
            {
                // SearchNTinList returns the first component with this node type. For node type 3,
                // that is any string control, whatever its sub node type.
                IComponent newComponent = SearchNTinList(oldComponent.GetNodeType(), newList);

                if (newComponent != null)
                {
                    //Compare NT
                    oldComponent.SetTreeNodeColor(System.Drawing.Color.Black);
                    // For these simple devices the ID, software and hardware texts are copied from
                    // the new component. Each comparison calls Equals on the old text, so the old
                    // component must have non-null values.
                    if (oldComponent.GetNodeType() == 1 || oldComponent.GetNodeType() == 61 || (oldComponent.GetNodeType() >= 32 && oldComponent.GetNodeType() <= 41)
                        || oldComponent.GetNodeType() >= 51 && oldComponent.GetNodeType() <= 60)
                    {
                        if (!oldComponent.GetID().Equals(newComponent.GetID()))
                        {
                            oldComponent.SetID(newComponent.GetID());
                        }
                        if (!oldComponent.GetSoftwareVersion().Equals(newComponent.GetSoftwareVersion()))
                        {
                            oldComponent.SetSoftwareVersion(newComponent.GetSoftwareVersion());
                        }
                        if (!oldComponent.GetHardwareVersion().Equals(newComponent.GetHardwareVersion()))
                        {
                            oldComponent.SetHardwareVersion(newComponent.GetHardwareVersion());
                        }
                    }
                    else if (oldComponent.GetNodeType() == 3)
                    {
                        // A string control is updated only from the new string control with the
                        // same sub node type. If none matches, it stays black but keeps its old
                        // texts, because the node type lookup above already succeeded.
                        IComponent oldComponentTemp = SearchSubNTinList(oldComponent.GetSubNodeType(), newList);
                        if (oldComponentTemp != null)
                        {
                            if (!oldComponent.GetDeviceType().Equals(oldComponentTemp.GetDeviceType()))
                            {
                                oldComponent.SetDeviceType(oldComponentTemp.GetDeviceType());
                            }
                            if (!oldComponent.GetSoftwareMeasControl().Equals(oldComponentTemp.GetSoftwareMeasControl()))
                            {
                                oldComponent.SetSoftwareMeasControl(oldComponentTemp.GetSoftwareMeasControl());
                            }
                            if (!oldComponent.GetSoftwareComControl().Equals(oldComponentTemp.GetSoftwareComControl()))
                            {
                                oldComponent.SetSoftwareComControl(oldComponentTemp.GetSoftwareComControl());
                            }
                            if (!oldComponent.GetHardwareVersion().Equals(oldComponentTemp.GetHardwareVersion()))
                            {
                                oldComponent.SetHardwareVersion(oldComponentTemp.GetHardwareVersion());
                            }
                            if (!oldComponent.GetID().Equals(oldComponentTemp.GetID()))
                            {
                                oldComponent.SetID(oldComponentTemp.GetID());
                            }
                        }
                    }
                    else if (oldComponent.GetNodeType() >= 96 && oldComponent.GetNodeType() <= 195)
                    {
                        // For inverters, parts present in the new scan overwrite the old ones. A
                        // part missing from the scan is kept, and the part objects are set back
                        // onto the old component.
                        IGCTRL oldIGCTRL = oldComponent.GetIGCTRL();
                        IGCTRL newIGCTRL = newComponent.GetIGCTRL();
                        // A missing IG-CTRL part in the new scan keeps the old values. A new
                        // IG-CTRL part with no old one starts from an empty object.
                        if (newIGCTRL != null)
                        {
                            if (oldIGCTRL == null)
                            {
                                oldIGCTRL = new IGCTRL();
                            }
                            if (!String.Equals(oldIGCTRL.Id, newIGCTRL.Id))
                            {
                                oldIGCTRL.Id = newIGCTRL.Id;
                            }
                            if (!String.Equals(oldIGCTRL.SoftwareVersion, newIGCTRL.SoftwareVersion))
                            {
                                oldIGCTRL.SoftwareVersion = newIGCTRL.SoftwareVersion;
                            }
                            if (!String.Equals(oldIGCTRL.HardwareVersion, newIGCTRL.HardwareVersion))
                            {
                                oldIGCTRL.HardwareVersion = newIGCTRL.HardwareVersion;
                            }
                            if (!String.Equals(oldIGCTRL.Country, newIGCTRL.Country))
                            {
                                oldIGCTRL.Country = newIGCTRL.Country;
                            }
                        }
                        oldComponent.SetIGCTRL(oldIGCTRL);

                        // The fan part follows the same rule as IG-CTRL, but compares with
                        // instance Equals on the old texts.
                        FANCTRL oldFANCTRL = oldComponent.GetFANCTRL();
                        FANCTRL newFANCTRL = newComponent.GetFANCTRL();
                        
                        if (newFANCTRL != null)
                        {
                            if (oldFANCTRL == null)
                            {
                                oldFANCTRL = new FANCTRL();
                            }
                            if (!oldFANCTRL.SoftwareVersion.Equals(newFANCTRL.SoftwareVersion))
                            {
                                oldFANCTRL.SoftwareVersion = newFANCTRL.SoftwareVersion;
                            }
                            if (!oldFANCTRL.HardwareVersion.Equals(newFANCTRL.HardwareVersion))
                            {
                                oldFANCTRL.HardwareVersion = newFANCTRL.HardwareVersion;
                            }
                        }
                        oldComponent.SetFANCTRL(oldFANCTRL);
                        
                        // The ENS software text is replaced when the new scan has an ENS part.
                        // Otherwise the old one stays.
                        ENS oldENS = oldComponent.GetENS();
                        ENS newENS = newComponent.GetENS();

                        if (newENS != null)
                        {
                            if (oldENS == null)
                            {
                                oldENS = new ENS();
                            }
                            if (!oldENS.SoftwareVersion.Equals(newENS.SoftwareVersion))
                            {
                                oldENS.SoftwareVersion = newENS.SoftwareVersion;
                            }
                        }
                        oldComponent.SetENS(oldENS);


                        // Power stages are not merged: the old list is replaced by the new one.
                        // Stages missing from the scan disappear, even though the inverter itself
                        // stays.
                        oldComponent.SetAllPS(newComponent.GetAllPS());
                    }
                }
                else
                {
                    // A device in the old file but absent from the scan is kept and written as
                    // grey, so the file still remembers it.
                    oldComponent.SetTreeNodeColor(System.Drawing.Color.Gray);
                }
                // Every old component is kept whether matched or not, so the result never has
                // fewer entries than the old list.
                legalComponents.Add(oldComponent);
            }

            // New components are appended only when no old component has their key. Otherwise
            // their values have already been copied into the old object above.
            foreach (IComponent comp in newList)
            {
                if (comp.GetNodeType() != 3)
                {
                    // Despite its name, SearchNTInNewList is given the old list, so this asks
                    // whether the device was already known.
                    if (!SearchNTInNewList(comp.GetNodeType(), oldList))
                    {
                        legalComponents.Add(comp);
                    }
                }
                else
                {
                    // String controls are keyed by sub node type, so a new sub node appears as an
                    // extra entry even when another string control already existed.
                    if (!SearchSubNTInNewList(comp.GetSubNodeType(), oldList))
                    {
                        legalComponents.Add(comp);
                    }
                }
            }
            return legalComponents;
        }

        /// <summary>
        /// Linear search that returns the first component with this node type, or null when none
        /// matches or the list is empty.
        /// </summary>
        private static IComponent SearchNTinList(byte nt, IEnumerable<IComponent> list)
        {
            foreach (IComponent comp in list)
            {
                if (comp.GetNodeType() == nt)
                {
                    return comp;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only components of node type 3 with this sub node type, so other component kinds
        /// are never asked for a sub node type here.
        /// </summary>
        private static IComponent SearchSubNTinList(byte subNT, IEnumerable<IComponent> list)
        {
            foreach (IComponent comp in list)
            {
                if (comp.GetNodeType() == 3 && comp.GetSubNodeType() == subNT)
                {
                    return comp;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the whole list without stopping early and ignores string controls. Returns true if
        /// any other component has this node type; an empty list gives false.
        /// </summary>
        private static bool SearchNTInNewList(byte nt, IEnumerable<IComponent> list)
        {
            bool isIn = false;
            foreach (IComponent comp in list)
            {
                if (comp.GetNodeType() != 3 && comp.GetNodeType() == nt)
                {
                    isIn = true;
                }
            }
            return isIn;
        }

        /// <summary>
        /// Asks every component for its sub node type, whatever its node type. Any component whose
        /// GetSubNodeType returns subnt counts as a match.
        /// </summary>
        private static bool SearchSubNTInNewList(byte subnt, IEnumerable<IComponent> list)
        {
            bool isIn = false;
            foreach (IComponent comp in list)
            {
                try
                {
                    // Components whose GetSubNodeType throws are skipped by the empty catch, so
                    // they never count as a match.
                    if (comp.GetSubNodeType() == subnt)
                    {
                        isIn = true;
                    }
                }
                catch
                { }
            }
            return isIn;
        }

        /// <summary>
        /// Swaps the two bytes of assVersion and puts subVersion in the third byte. It then reads
        /// the four bytes as one Int32 in machine byte order. For example, assVersion 4660 (0x1234)
        /// and subVersion 5 give bytes 0x12, 0x34, 0x05, 0x00, which on a little-endian machine is
        /// 18 + 52·256 + 5·65536 = 341010.
        /// </summary>
        public int CalculateID(ushort assVersion, ushort subVersion)
        {
            // asBy is the low byte and asWo the high byte. For example, 4660 gives asBy 52 and
            // asWo (4660 − 52) / 256 = 18.
            int asBy = assVersion % 256;

            double asWo = (assVersion - asBy);

            asWo = asWo / 256;

            //das sind jetzt die einzelnen byte
            byte[] runByte = new byte[4];
            // The high byte goes first, so in a little-endian read it becomes the least
            // significant byte.
            runByte[0] = Convert.ToByte(asWo);  //AssVersion Word23
            runByte[1] = Convert.ToByte(asBy);  //AssVersion Word10
            // Convert.ToByte throws OverflowException for a subVersion above 255, which aborts the
            // text being built and, in the callers, the whole run.
            runByte[2] = Convert.ToByte(subVersion); // subversion 

            runByte[3] = 0; //ev. erweiterung!;

            // The fourth byte is always 0, so the result lies between 0 and 16777215.
            return BitConverter.ToInt32(runByte, 0);
        }

        /// <summary>
        /// Swaps the two low bytes of cCode and looks the result up in a fixed table of resource
        /// keys. Bits above the lowest 16 are dropped. Unknown values give the "Unknown" text.
        /// </summary>
        private static String DetermineCountry(int cCode)
        {
            ResourceText.InitializeResources();

            // member2 moves the low byte up and member3 moves the second byte down. For example,
            // cCode 272 (0x0110) gives 16·256 + 1 = 4097, which selects "NatGermanyAustria".
            // Passing 4097 itself gives 272 and falls through to "Unknown".
            int member2 = (cCode & 255)*256;
            int member3 = (cCode & 65280)/256;
            
            int cou = member2 + member3;

            // The returned text comes from ResourceText, so the country name is in the loaded
            // resource language. The resources are initialized on every call because this can run
            // before WriteComponentsXML has done it.
            switch (cou)
            {
                case 4096:
                    return ResourceText.GetString("NatIGDummy");
                case 4097:
                    return ResourceText.GetString("NatGermanyAustria");
                case 4098:
                    return ResourceText.GetString("NatSwiterland");
                case 4100:
                    return ResourceText.GetString("NatGreatBritain");
                case 4102:
                    return ResourceText.GetString("NatSpain");
                case 4101:
                    return ResourceText.GetString("NatNetherlands");
                case 4103:
                    return ResourceText.GetString("NatItaly");
                case 4104:
                    return ResourceText.GetString("NatFrance");
                case 4105:
                    return ResourceText.GetString("NatPorugal");
                case 4112:
                    return ResourceText.GetString("NatEire");
                case 4113:
                    return ResourceText.GetString("NatGreece");
                case 8449:
                    return ResourceText.GetString("NatUSA");
                case 12289:
                    return ResourceText.GetString("NatKorea");
                case 12290:
                    return ResourceText.GetString("NatGenericAsia");
                case 12291:
                    return ResourceText.GetString("NatTaiwan");
                case 16385:
                    return ResourceText.GetString("NatAustralia");
                case 36865:
                    return ResourceText.GetString("NatGenericInternational");
                default:
                    return ResourceText.GetString("Unknown");
            }
        }
    }
}
