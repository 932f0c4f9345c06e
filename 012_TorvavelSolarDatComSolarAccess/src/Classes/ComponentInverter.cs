using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Component of a plant in Components.xml: An inverter (node types 96 to 195): its IG-CTRL, FANCTRL, ENS and power stage (PS) modules.
	/// </summary>
	public class ComponentInverter : ComponentBase
	{
	}
}
