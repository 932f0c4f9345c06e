/*
 * Event arguments that carry the new description text for the item whose valueId is passed to the
 * ItemChangedArgs base.
 */
using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
	[Serializable]
	public class DescriptionChangedArgs : ItemChangedArgs
	{
		private string description;

		public DescriptionChangedArgs(ushort valueId, string description ) : base(valueId)
		{
			this.description = description;
		}

		public string Description
		{
			get { return description; }
		}
	}
}
