/*
 * Event arguments that carry the new name for the item whose valueId is passed to the
 * ItemChangedArgs base.
 */
using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
	[Serializable]
  public class NameChangedArgs : ItemChangedArgs
  {
    private string name;

    public NameChangedArgs(ushort valueId, string name) : base(valueId)
    {
      this.name = name;
    }

    public string Name
    {
      get { return name; }
    }
  }
}
