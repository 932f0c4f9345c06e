using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Repeats a LocalNet call until it returns Ok.
	/// </summary>
	public static class Retrier
	{
		/// <summary>
		/// Calls call up to tries times and stops at the first result whose ReturnCode is Ok.
		/// </summary>
		/// <returns>The first Ok result, otherwise the result of the last try.</returns>
		public static ReturnValue<T> Retry<T>(Func<ReturnValue<T>> call, int tries)
		{
			ReturnValue<T> result = call();
			for (int i = 1; i < tries && result.ReturnCode != ReturnCode.Ok; i++)
			{
				result = call();
			}
			return result;
		}
	}
}
