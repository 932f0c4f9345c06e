using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	/// <summary>
	/// An ObjId identifies an Object in Remoting.
	/// </summary>
	[Serializable]
	public class ObjId
	{
		public Guid EnvId;
		public string Id;
		/// <summary>
		/// The constructor takes the guid and the objId from the creator-Node.
		/// </summary>
		public ObjId(Guid guid, string objId)
		{
			EnvId = guid;
			Id = objId;
		}

		/// <summary>
		/// Some static definitions.
		/// </summary>
		static public readonly ObjId Unknown = new ObjId(Guid.Empty, "Unknown");

		/// <summary>
		/// Overridden. Returns a hash for the ObjId.
		/// </summary>
		public override int GetHashCode()
		{
			// Must stay consistent with Equals, which compares the same two fields; a null Id
			// throws here.
			return EnvId.GetHashCode() ^ Id.GetHashCode();
		}

		/// <summary>
		/// Overridden. Checks for two ObjIds to be equal.
		/// <br>Two ObjIds are equal, if their guids and string ids are equal.</br>
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ObjId)
			{
				ObjId other = (ObjId)obj;
				// String ids compare by value with ==, so two separately built ObjIds with the
				// same guid and id are equal.
				return other.EnvId.Equals(EnvId) && other.Id == Id;
			}
			else
			{
				return false;
			} 
		}

		/// <summary>
		/// Overridden. Returns the information of the ObjId formatted as a string.
		/// </summary>
		public override string ToString()
		{
			// The guid and id are joined with a dot.
			return (EnvId.ToString() + "." + Id);
		}
	}
}
