using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Component of a plant in Components.xml: The datalogger (node type 1) or its interface card (node type 61): hardware, software, ID.
	/// </summary>
	public class ComponentDatalogger : ComponentBase
	{
	}
}
