/*
 * Holds the data that every plant component shares, as get/set pairs over private fields. The text
 * setters store "" in place of null, and the texts start as "", so their getters never return
 * null. The module references (IGCTRL, PS, FANCTRL, ENS) start as null and stay null until a
 * setter is called. The list of power stages is never null. It is handed out as the live list, so
 * a caller can fill it in place: ComponentsXMLFactory adds each PS element this way and also sets
 * the first one as GetPS.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// What every component of a plant (datalogger, inverter, sensor card, ...) records in
	/// Components.xml (HandleComponents): texts start empty, the tree colour black (present).
	/// </summary>
	public abstract class ComponentBase : IComponent
	{
		private string deviceType = "";
		private string id = "";
		private string hardwareVersion = "";
		private string softwareVersion = "";
		private string softwareComControl = "";
		private string softwareMeasControl = "";
		/// <summary>
		/// These have no initializer, so a component without such a module returns null from
		/// GetIGCTRL, GetPS, GetFANCTRL and GetENS.
		/// </summary>
		private IGCTRL igctrl;
		private PS ps;
		private FANCTRL fanctrl;
		private ENS ens;
		private List<PS> allPS = new List<PS>();
		private byte nodeType;
		private byte subNodeType;
		/// <summary>
		/// Black is the default, so a component built in code shows as present until
		/// SetTreeNodeColor says otherwise.
		/// </summary>
		private Color treeNodeColor = Color.Black;

		public string GetDeviceType() { return deviceType; }
		public void SetDeviceType(string type) { deviceType = type ?? ""; }
		public string GetID() { return id; }
		public void SetID(string id) { this.id = id ?? ""; }
		public string GetHardwareVersion() { return hardwareVersion; }
		public void SetHardwareVersion(string hardwareVersion) { this.hardwareVersion = hardwareVersion ?? ""; }
		public string GetSoftwareVersion() { return softwareVersion; }
		public void SetSoftwareVersion(string softwareVersion) { this.softwareVersion = softwareVersion ?? ""; }
		public IGCTRL GetIGCTRL() { return igctrl; }
		public void SetIGCTRL(IGCTRL igctrl) { this.igctrl = igctrl; }
		public PS GetPS() { return ps; }
		public void SetPS(PS ps) { this.ps = ps; }
		public FANCTRL GetFANCTRL() { return fanctrl; }
		public void SetFANCTRL(FANCTRL fanctrl) { this.fanctrl = fanctrl; }
		public ENS GetENS() { return ens; }
		public void SetENS(ENS ens) { this.ens = ens; }
		public string GetSoftwareComControl() { return softwareComControl; }
		public void SetSoftwareComControl(string comControl) { softwareComControl = comControl ?? ""; }
		public string GetSoftwareMeasControl() { return softwareMeasControl; }
		public void SetSoftwareMeasControl(string measControl) { softwareMeasControl = measControl ?? ""; }
		/// <summary>
		/// This returns the stored list, not a copy, so adding to it changes this component.
		/// </summary>
		public List<PS> GetAllPS() { return allPS; }
		/// <summary>
		/// A null list becomes a new empty list. This does not touch the single PS held by GetPS,
		/// so the two can differ.
		/// </summary>
		public void SetAllPS(List<PS> psList) { allPS = psList ?? new List<PS>(); }
		public byte GetNodeType() { return nodeType; }
		public void SetNodeType(byte nt) { nodeType = nt; }
		public byte GetSubNodeType() { return subNodeType; }
		public void SetSubNodeType(byte subNT) { subNodeType = subNT; }
		public Color GetTreeNodeColor() { return treeNodeColor; }
		public void SetTreeNodeColor(Color color) { treeNodeColor = color; }
	}
}
