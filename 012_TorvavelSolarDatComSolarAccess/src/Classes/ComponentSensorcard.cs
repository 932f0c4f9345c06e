using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Component of a plant in Components.xml: A sensor card (node types 51 to 60): hardware, software, ID.
	/// </summary>
	public class ComponentSensorcard : ComponentBase
	{
	}
}
