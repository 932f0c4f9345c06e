using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	/// <summary>
	/// Describes an object that a RemotingStub serves: its ObjId, the name of its type and the
	/// interfaces the type implements.
	/// </summary>
	[Serializable]
	public class ObjRef
	{
		private ObjId objId;
		private string typeName;
		private Type[] interfaces;

		public ObjRef(ObjId objId, string typeName, Type[] interfaces)
		{
			this.objId = objId;
			this.typeName = typeName;
			this.interfaces = interfaces;
		}

		public ObjId ObjId
		{
			get { return objId; }
		}
	}
}
