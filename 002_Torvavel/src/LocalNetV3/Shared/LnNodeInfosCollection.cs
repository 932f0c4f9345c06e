using Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared
{


	/// <summary>
	/// Auto generated class.
	/// </summary>
	public class LnNodeInfosCollection : System.Collections.CollectionBase
	{

		/// <summary>
		/// Deklaration of list changed event handler
		/// </summary>
		/// <param name="sender">sender</param>
		public delegate void ListChangedHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender);

		/// <summary>
		/// Deklaration of before clear event handler
		/// </summary>
		/// <param name="sender">sender</param>
		public delegate void BeforeClearHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender);

		/// <summary>
		/// Deklaration of after clear event handler
		/// </summary>
		/// <param name="sender">sender</param>
		public delegate void AfterClearHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender);

		/// <summary>
		/// Deklaration of on insert event handler
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="index">Index of current element</param>
		/// <param name="value">Value of current element</param>
		public delegate void BeforeInsertHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNodeInfo value);

		/// <summary>
		/// Deklaration of after insert event handler
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="index">Index of current element</param>
		/// <param name="value">Value of current element</param>
		public delegate void AfterInsertHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNodeInfo value);

		/// <summary>
		/// Deklaration of before remove event handler
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="index">Index of current element</param>
		/// <param name="value">Value of current element</param>
		public delegate void BeforeRemoveHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNodeInfo value);

		/// <summary>
		/// Deklaration of after remove event handler
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="index">Index of current element</param>
		/// <param name="value">Value of current element</param>
		public delegate void AfterRemoveHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNodeInfo value);

		/// <summary>
		/// Deklaration of before set event handler
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="index">Index of current element</param>
		/// <param name="oldValue">Old value of current element</param>
		/// <param name="newValue">New value of current element</param>
		public delegate void BeforeSetHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNodeInfo oldValue, Torvavel.LocalNetV3.Shared.LnNodeInfo newValue);

		/// <summary>
		/// Deklaration of after set event handler
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="index">Index of current element</param>
		/// <param name="oldValue">Old value of current element</param>
		/// <param name="newValue">New value of current element</param>
		public delegate void AfterSetHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNodeInfo oldValue, Torvavel.LocalNetV3.Shared.LnNodeInfo newValue);

		/// <summary>
		/// Deklaration of list item changed event handler
		/// </summary>
		/// <param name="sender">sender</param>
		public delegate void ListItemChangedHandler(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection sender, Torvavel.LocalNetV3.Shared.LnNodeInfo value);

		/// <summary>
		/// Add a LnNodeInfo.
		/// </summary>
		public int Add(Torvavel.LocalNetV3.Shared.LnNodeInfo value)
		{
			// CollectionBase rejects null with ArgumentNullException. Each add raises
			// BeforeInsert, AfterInsert and ListChanged. If an After handler throws, the item is
			// removed again.
			return(List.Add((object)value));
		}


		/// <summary>
		/// Add a range of LnNodeInfo objects.
		/// </summary>
		public void AddRange(Torvavel.LocalNetV3.Shared.LnNodeInfo[] values)
		{
			// A null array throws NullReferenceException. Items added before a failing item stay
			// in the list.
			addRange(values);
		}


		/// <summary>
		/// Add a range of LnNodeInfo objects.
		/// </summary>
		public void AddRange(Torvavel.LocalNetV3.Shared.LnNodeInfosCollection values)
		{
			// Each item is added on its own, so adding n items raises ListChanged n times. Passing
			// this same collection changes the list while it is being enumerated, which makes the
			// enumerator throw.
			addRange(values);
		}


		/// <summary>
		/// Add a range of LnNodeInfo objects.
		/// </summary>
		private void addRange(System.Collections.IList values)
		{
			// The cast throws InvalidCastException for any element that is not an LnNodeInfo.
			foreach(Torvavel.LocalNetV3.Shared.LnNodeInfo item in values)
			{
				Add(item);
			}
		}


		/// <summary>
		/// Check, if an object is in the collection.
		/// </summary>
		public bool Contains(Torvavel.LocalNetV3.Shared.LnNodeInfo value)
		{
			// This compares with Equals, not reference identity, unless LnNodeInfo does not
			// override Equals.
			return(List.Contains((object)value));
		}


		/// <summary>
		/// Get the index to an element. If not found, -1 will be returned.
		/// </summary>
		public int IndexOf(Torvavel.LocalNetV3.Shared.LnNodeInfo value)
		{
			return(List.IndexOf((object)value));
		}


		/// <summary>
		/// Insert an element.
		/// </summary>
		public void Insert(int index, Torvavel.LocalNetV3.Shared.LnNodeInfo value)
		{
			List.Insert(index, (object)value);
		}


		/// <summary>
		/// Remove an element. If the element is not in list, nothing will be done.
		/// </summary>
		public void Remove(Torvavel.LocalNetV3.Shared.LnNodeInfo value)
		{
			// Only the first equal element is removed. BeforeRemove and AfterRemove fire only when
			// a match exists.
			List.Remove((object)value);
		}


		/// <summary>
		/// Get or set an element.
		/// </summary>
		public Torvavel.LocalNetV3.Shared.LnNodeInfo this[int index]
		{
			get { return((Torvavel.LocalNetV3.Shared.LnNodeInfo)List[index]); }
			// Replacing an item swaps its change subscription from the old value to the new one.
			// Setting the same instance unsubscribes and then resubscribes it, so it stays
			// subscribed exactly once.
			set { List[index] = (object)value; }
		}


		/// <summary>
		/// Copy the complete list to an array.
		/// </summary>
		public Torvavel.LocalNetV3.Shared.LnNodeInfo[] ToArray()
		{
			// This throws InvalidCastException if any element is not an LnNodeInfo.
			return((Torvavel.LocalNetV3.Shared.LnNodeInfo[])InnerList.ToArray(typeof(Torvavel.LocalNetV3.Shared.LnNodeInfo)));
		}


		/// <summary>
		/// Copy all elements of a special type to an array.
		/// </summary>
		public System.Array ToArray(System.Type type)
		{
			// Every element must be assignable to type, or ArrayList throws InvalidCastException.
			return(InnerList.ToArray(type));
		}


		/// <summary>
		/// Event subscriptor for ListChangedHandler event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event ListChangedHandler ListChanged;


		/// <summary>
		/// Fire the ListChanged event
		/// </summary>
		private void fireListChanged()
		{
			// ListChanged fires after every completed change, after the specific After event, and
			// also when an item reports a change of its own.
			if (ListChanged != null)
			{
				ListChanged(this);
			}
		}


		/// <summary>
		/// Event subscriptor for BeforeClearEventHandler event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event BeforeClearHandler BeforeClear;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnClear">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnClear()
		{
			if (BeforeClear != null)
			{
				// The list still holds every item here. A handler that throws stops the clear
				// before any item is unsubscribed.
				BeforeClear.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this);
			}
			// Without this loop, removed items would still call back into this collection and
			// raise ListItemChanged for elements it no longer holds.
			foreach (Torvavel.LocalNetV3.Shared.LnNodeInfo item in this)
			{
				unregisterChangeNotification((object)item);
			}
			base.OnClear();
		}


		/// <summary>
		/// Event subscriptor for AfterClear event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event AfterClearHandler AfterClear;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnClearComplete">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnClearComplete()
		{
			if (AfterClear != null)
			{
				AfterClear.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this);
			}
			fireListChanged();
			base.OnClearComplete();
		}


		/// <summary>
		/// Event subscriptor for BeforeInsert event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event BeforeInsertHandler BeforeInsert;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnInsert">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// BeforeInsert runs before the item is stored. A throwing handler cancels the insert,
			// and the item is never subscribed.
			if (BeforeInsert != null)
			{
				BeforeInsert.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNodeInfo)value);
			}
			// Subscribing happens once per insert. An instance added twice is subscribed twice, so
			// one change on it raises ListItemChanged twice.
			registerChangeNotification(value);
			base.OnInsert(index, value);
		}


		/// <summary>
		/// Event subscriptor for AfterInsert event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event AfterInsertHandler AfterInsert;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnInsertComplete">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			if (AfterInsert != null)
			{
				AfterInsert.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNodeInfo)value);
			}
			fireListChanged();
			base.OnInsertComplete(index, value);
		}


		/// <summary>
		/// Event subscriptor for BeforeRemove event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event BeforeRemoveHandler BeforeRemove;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnRemove">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			// The element is still at index while this runs. Throwing here keeps it in the list
			// and keeps it subscribed.
			if (BeforeRemove != null)
			{
				BeforeRemove.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNodeInfo)value);
			}
			// This drops one subscription, matching the one made when that occurrence was
			// inserted.
			unregisterChangeNotification(value);
			base.OnRemove(index, value);
		}


		/// <summary>
		/// Event subscriptor for AfterRemove event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event AfterRemoveHandler AfterRemove;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnRemoveComplete">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			if (AfterRemove != null)
			{
				AfterRemove.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNodeInfo)value);
			}
			fireListChanged();
			base.OnRemoveComplete(index, value);
		}


		/// <summary>
		/// Event subscriptor for BeforeSet event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event BeforeSetHandler BeforeSet;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnSet">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (BeforeSet != null)
			{
				BeforeSet.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNodeInfo)oldValue, (Torvavel.LocalNetV3.Shared.LnNodeInfo)newValue);
			}
			// Unsubscribe comes before subscribe, so setting the same instance leaves exactly one
			// subscription.
			unregisterChangeNotification(oldValue);
			registerChangeNotification(newValue);
			base.OnSet(index, oldValue, newValue);
		}


		/// <summary>
		/// Event subscriptor for AfterSet event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event AfterSetHandler AfterSet;


		/// <summary>
		/// Overridden: See <see cref="System.Collections.CollectionBase.OnSetComplete">System.Collections.CollectionBase</see>
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			if (AfterSet != null)
			{
				AfterSet.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNodeInfo)oldValue, (Torvavel.LocalNetV3.Shared.LnNodeInfo)newValue);
			}
			fireListChanged();
			base.OnSetComplete(index, oldValue, newValue);
		}


		/// <summary>
		/// Register for the change notification of an element.
		/// </summary>
		private void registerChangeNotification(object value)
		{
			// Elements that do not implement IChangeNotifying, and null, are stored without
			// item-change notification.
			IChangeNotifying changeNotifying = value as IChangeNotifying;
			if (changeNotifying != null)
			{
				changeNotifying.ItemChanged += new ItemChangedHandler(changeNotifying_ItemChanged);
			}
		}


		/// <summary>
		/// Unregister from the change notification of an element.
		/// </summary>
		private void unregisterChangeNotification(object value)
		{
			IChangeNotifying changeNotifying = value as IChangeNotifying;
			if (changeNotifying != null)
			{
				// A fresh delegate still removes the earlier one, because delegates compare equal
				// by target and method.
				changeNotifying.ItemChanged -= new ItemChangedHandler(changeNotifying_ItemChanged);
			}
		}


		/// <summary>
		/// Event subscriptor for ListItemChanged event
		/// </summary>
		[method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public event ListItemChangedHandler ListItemChanged;


		/// <summary>
		/// Only subscribed elements call this. The sender is cast back to LnNodeInfo, and
		/// ListChanged follows even when nobody listens to ListItemChanged.
		/// </summary>
		private void changeNotifying_ItemChanged(Torvavel.LocalNetV3.Shared.Collections.IChangeNotifying sender)
		{
			if (ListItemChanged != null)
			{
				object o = (object)sender;
				ListItemChanged.Invoke((Torvavel.LocalNetV3.Shared.LnNodeInfosCollection)this, (Torvavel.LocalNetV3.Shared.LnNodeInfo)o);
			}
			fireListChanged();
		}
	}
}
