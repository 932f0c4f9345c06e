using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Component of a plant in Components.xml: A public display (node types 32 to 41): hardware, software, ID.
	/// </summary>
	public class ComponentPublicDisplay : ComponentBase
	{
	}
}
