using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Component of a plant in Components.xml: A string control (node type 3, told apart by its sub node type): the software of its communication and measuring controllers, hardware, ID.
	/// </summary>
	public class ComponentStringControl : ComponentBase
	{
	}
}
