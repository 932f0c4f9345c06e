/*
 * Contract for a device record made of getter and setter pairs. It covers the type, ID and version
 * strings, the IGCTRL, PS, FANCTRL and ENS parts, two software control strings, a PS list, node
 * type bytes and the display colour of its tree node.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.SolarAccess.Classes;
using System.Drawing;

namespace Torvavel.Solar.DatCom.SolarAccess.Interfaces
{
    public interface IComponent
    {
        string GetDeviceType();
        void SetDeviceType(string type);

        string GetID();
        void SetID(string id);

        string GetHardwareVersion();
        void SetHardwareVersion(string hardwareVersion);

        string GetSoftwareVersion();
        void SetSoftwareVersion(string softwareVersion);

        IGCTRL GetIGCTRL();
        void SetIGCTRL(IGCTRL igctrl);

        PS GetPS();
        void SetPS(PS ps);

        FANCTRL GetFANCTRL();
        void SetFANCTRL(FANCTRL fanctrl);

        ENS GetENS();
        void SetENS(ENS ens);

        String GetSoftwareComControl();
        void SetSoftwareComControl(String comControl);

        String GetSoftwareMeasControl();
        void SetSoftwareMeasControl(String measControl);

        /// <summary>
        /// This pair is separate from GetPS and SetPS, and nothing in the interface links the
        /// single PS to this list. An implementation decides how they relate.
        /// </summary>
        List<PS> GetAllPS();
        void SetAllPS(List<PS> psList);

        /// <summary>
        /// Node and sub-node types are raw bytes, and the interface gives no range for them.
        /// </summary>
        byte GetNodeType();
        void SetNodeType(byte nt);

        byte GetSubNodeType();
        void SetSubNodeType(byte subNT);

        Color GetTreeNodeColor();
        void SetTreeNodeColor(Color color);
    }
}
