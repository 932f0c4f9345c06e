/*
 * Declares an event through which an object reports a change, passing itself as the sender.
 */
namespace Torvavel.LocalNetV3.Shared.Collections
{
	public delegate void ItemChangedHandler(IChangeNotifying sender);

	public interface IChangeNotifying
	{
		event ItemChangedHandler ItemChanged;
	}
}
