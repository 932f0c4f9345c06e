using System;
using System.Collections;
using System.Reflection;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Compares two objects by the values of the named public fields or properties, the first name
	/// first; used by Array.Sort, e.g. LnNodeInfo[] by "NodeType", menu items by "Text".
	/// </summary>
	public class ObjectComparer : IComparer
	{
		private readonly string[] propertyNames;

		public ObjectComparer(string propertyName)
			: this(new string[] { propertyName })
		{
		}

		public ObjectComparer(string[] propertyNames)
		{
			this.propertyNames = propertyNames;
		}

		public int Compare(object x, object y)
		{
			foreach (string name in propertyNames)
			{
				int result = Comparer.Default.Compare(GetValue(x, name), GetValue(y, name));
				if (result != 0)
					return result;
			}
			return 0;
		}

		private static object GetValue(object obj, string name)
		{
			FieldInfo field = obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null)
				return field.GetValue(obj);
			PropertyInfo property = obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null)
				return property.GetValue(obj, null);

			throw new ArgumentException("No field or property " + name + " in " + obj.GetType().FullName);
		}
	}
}
