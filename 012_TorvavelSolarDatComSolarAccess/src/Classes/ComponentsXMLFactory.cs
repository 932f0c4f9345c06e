using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Torvavel.Solar.DatCom.SolarAccess.Interfaces;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Reads the components of a plant back from its Components.xml, as HandleComponents writes it
	/// (first time or merged): Datenlogger/Interface, StringControl, PublicDisplay, SensorCard and
	/// Inverter elements with their Type, NodeType, versions and ID; an inverter's module groups
	/// (IG-CTRL, FANCTRL, ENS, PS) become its IGCTRL, FANCTRL, ENS and PS entries. The color
	/// attribute "black" marks a component present at the last connection, any other grey.
	/// </summary>
	public class ComponentsXMLFactory
	{
		private readonly XmlDocument doc;

		public ComponentsXMLFactory(XmlDocument doc)
		{
			this.doc = doc;
		}

		public List<IComponent> GetAllComponentsFromXMLFile()
		{
			List<IComponent> components = new List<IComponent>();
			XmlElement root = doc.DocumentElement;
			if (root == null)
				return components;

			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;

				ComponentBase component;
				switch (element.Name)
				{
					case "Datenlogger":
					case "Interface":
						component = new ComponentDatalogger();
						break;
					case "StringControl":
						component = new ComponentStringControl();
						break;
					case "PublicDisplay":
						component = new ComponentPublicDisplay();
						break;
					case "SensorCard":
						component = new ComponentSensorcard();
						break;
					case "Inverter":
						component = new ComponentInverter();
						break;
					default:
						continue;
				}

				component.SetTreeNodeColor("black".Equals(element.GetAttribute("color")) ? Color.Black : Color.Gray);
				component.SetDeviceType(ChildText(element, "Type"));
				component.SetNodeType(ToByte(ChildText(element, "NodeType")));
				component.SetSubNodeType(ToByte(ChildText(element, "SubNodeType")));
				component.SetHardwareVersion(ChildText(element, "Hardware"));
				component.SetSoftwareVersion(ChildText(element, "Software"));
				component.SetSoftwareComControl(ChildText(element, "SoftwareComControl"));
				component.SetSoftwareMeasControl(ChildText(element, "SoftwareMeasControl"));
				component.SetID(ChildText(element, "ID"));

				if (component is ComponentInverter)
					ReadInverterModules(element, component);

				components.Add(component);
			}
			return components;
		}

		private static void ReadInverterModules(XmlElement inverter, ComponentBase component)
		{
			foreach (XmlNode node in inverter.ChildNodes)
			{
				XmlElement group = node as XmlElement;
				if (group == null || group.Name == "Type" || group.Name == "NodeType")
					continue;

				string name = OwnText(group);
				if (group.Name == "PS")
				{
					PS ps = new PS(ChildText(group, "Software"), ChildText(group, "ID"), ChildText(group, "Hardware"), name);
					component.GetAllPS().Add(ps);
					if (component.GetPS() == null)
						component.SetPS(ps);
				}
				else if (group.Name.StartsWith("IG"))
				{
					component.SetIGCTRL(new IGCTRL(ChildText(group, "Software"), ChildText(group, "Country"), ChildText(group, "Hardware"), ChildText(group, "ID"), ChildText(group, "Build")));
				}
				else if (group.Name.StartsWith("FAN"))
				{
					component.SetFANCTRL(new FANCTRL(ChildText(group, "Software"), ChildText(group, "Hardware")));
				}
				else if (group.Name.StartsWith("ENS"))
				{
					component.SetENS(new ENS(ChildText(group, "Software")));
				}
			}
		}

		/// <summary>
		/// The text of the first child element of that name; empty when there is none.
		/// </summary>
		private static string ChildText(XmlElement element, string name)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				if (node is XmlElement && node.Name == name)
					return node.InnerText;
			}
			return "";
		}

		/// <summary>
		/// The element's own text, without its child elements' texts.
		/// </summary>
		private static string OwnText(XmlElement element)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Text)
					return node.Value;
			}
			return "";
		}

		private static byte ToByte(string text)
		{
			byte value;
			return byte.TryParse(text, out value) ? value : (byte)0;
		}
	}
}
