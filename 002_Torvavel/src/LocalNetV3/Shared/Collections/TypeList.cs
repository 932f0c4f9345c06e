/*
 * A list of System.Type values with typed members that reports every change through paired Before
 * and After events. Changes made through CollectionBase's List wrapper pass through the OnInsert,
 * OnRemove, OnSet and OnClear hooks overridden here. Each hook raises its Before event and adds or
 * drops the ItemChanged subscription on the affected item. The matching Complete hook then raises
 * the After event and finally ListChanged. Items implementing IChangeNotifying have their own
 * change notifications forwarded as ListItemChanged followed by ListChanged. Both Sort overloads
 * work on InnerList directly and so raise only ListChanged.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Torvavel.LocalNetV3.Shared.Collections
{
	public class TypeList : CollectionBase
	{
		/// <summary>
		/// Raised after each completed clear, insert, remove or set, after either Sort, and after a
		/// contained item reports its own change.
		/// </summary>
		public delegate void ListChangedHandler(TypeList sender);

		public delegate void BeforeClearHandler(TypeList sender);

		public delegate void AfterClearHandler(TypeList sender);

		/// <summary>
		/// A handler that throws stops the insert, because CollectionBase calls OnInsert before it
		/// touches the inner list.
		/// </summary>
		public delegate void BeforeInsertHandler(TypeList sender,
		                                         int index,
		                                         Type value);

		public delegate void AfterInsertHandler(TypeList sender,
		                                        int index,
		                                        Type value);

		/// <summary>
		/// Raised while the value is still stored at index, so handlers can still read it there.
		/// </summary>
		public delegate void BeforeRemoveHandler(TypeList sender,
		                                         int index,
		                                         Type value);

		public delegate void AfterRemoveHandler(TypeList sender,
		                                        int index,
		                                        Type value);

		public delegate void BeforeSetHandler(TypeList sender,
		                                      int index,
		                                      Type oldValue,
		                                      Type newValue);

		public delegate void AfterSetHandler(TypeList sender,
		                                     int index,
		                                     Type oldValue,
		                                     Type newValue);

		public delegate void ListItemChangedHandler(TypeList sender,
		                                            Type value);

		/// <summary>
		/// Backing delegates, one per event, written only by the event accessors while they hold
		/// the instance lock.
		/// </summary>
		private ListChangedHandler listChanged;

		private BeforeClearHandler beforeClear;

		private AfterClearHandler afterClear;

		private BeforeInsertHandler beforeInsert;

		private AfterInsertHandler afterInsert;

		private BeforeRemoveHandler beforeRemove;

		private AfterRemoveHandler afterRemove;

		private BeforeSetHandler beforeSet;

		private AfterSetHandler afterSet;

		private ListItemChangedHandler listItemChanged;

		/// <summary>
		/// Returns the index the value was stored at, which equals the count before the call, so
		/// adding to a list of 3 returns 3. CollectionBase's default validation rejects null with
		/// ArgumentNullException before any event fires.
		/// </summary>
		public int Add(Type value)
		{
			return List.Add(value);
		}

		public void AddRange(Type[] values)
		{
			addRange(values);
		}

		public void AddRange(TypeList values)
		{
			addRange(values);
		}

		/// <summary>
		/// Each element goes through Add on its own, so n items raise n rounds of BeforeInsert,
		/// AfterInsert and ListChanged. An exception partway through leaves the earlier items in
		/// the list. Passing this same list throws, because each Add changes the list being
		/// enumerated.
		/// </summary>
		private void addRange(IList values)
		{
			foreach (Type value in values)
			{
				Add(value);
			}
		}

		public bool Contains(Type value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Type value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index,
		                   Type value)
		{
			List.Insert(index,
			            value);
		}

		/// <summary>
		/// Through CollectionBase, a value that is not in the list throws ArgumentException instead
		/// of being ignored. When the value occurs more than once, only the first occurrence is
		/// removed.
		/// </summary>
		public void Remove(Type value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// The setter goes through OnSet and OnSetComplete, so it swaps subscriptions and raises
		/// BeforeSet, AfterSet and ListChanged like any other change.
		/// </summary>
		public Type this[int index]
		{
			get { return (Type)List[index]; }

			set { List[index] = value; }
		}

		/// <summary>
		/// InnerList.Sort bypasses the CollectionBase hooks, so no Before or After events fire and
		/// subscriptions stay as they are. ListChanged is raised here explicitly so listeners still
		/// see the new order.
		/// </summary>
		public void Sort()
		{
			InnerList.Sort(new TypeNameComparer());
			fireListChanged();
		}

		/// <summary>
		/// Orders by FullName with ordinal comparison, so characters compare by code and
		/// "System.Zed" sorts before "System.abc". A null item or a null FullName sorts ahead of
		/// any name.
		/// </summary>
		private class TypeNameComparer : IComparer
		{
			public int Compare(object a, object b)
			{
				Type x = a as Type;
				Type y = b as Type;
				return string.CompareOrdinal(x == null ? null : x.FullName,
				                             y == null ? null : y.FullName);
			}
		}

		/// <summary>
		/// With a null comparer, ArrayList falls back to its default comparison.
		/// </summary>
		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
			fireListChanged();
		}

		/// <summary>
		/// Copies the items into a new Type[], so changes to that array do not reach the list.
		/// </summary>
		public Type[] ToArray()
		{
			return (Type[])InnerList.ToArray(typeof(Type));
		}

		/// <summary>
		/// The given element type must accept every stored item, or the copy throws.
		/// </summary>
		public Array ToArray(Type type)
		{
			return InnerList.ToArray(type);
		}

		/// <summary>
		/// Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe calls
		/// do not overwrite each other's Combine or Remove result.
		/// </summary>
		public event ListChangedHandler ListChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { listChanged = (ListChangedHandler)Delegate.Combine(listChanged,
			                                                         value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { listChanged = (ListChangedHandler)Delegate.Remove(listChanged,
			                                                           value); }
		}

		private void fireListChanged()
		{
			if (listChanged != null)
				listChanged(this);
		}

		public event BeforeClearHandler BeforeClear
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { beforeClear = (BeforeClearHandler)Delegate.Combine(beforeClear,
			                                                         value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { beforeClear = (BeforeClearHandler)Delegate.Remove(beforeClear,
			                                                           value); }
		}

		/// <summary>
		/// Runs before the inner list is emptied, so the items can still be enumerated here to drop
		/// their ItemChanged subscriptions.
		/// </summary>
		protected override void OnClear()
		{
			if (beforeClear != null)
				beforeClear(this);

			foreach (Type item in this)
				unregisterChangeNotification(item);

			base.OnClear();
		}

		public event AfterClearHandler AfterClear
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { afterClear = (AfterClearHandler)Delegate.Combine(afterClear,
			                                                       value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { afterClear = (AfterClearHandler)Delegate.Remove(afterClear,
			                                                         value); }
		}

		/// <summary>
		/// AfterClear fires first, then ListChanged, the same order every Complete hook uses.
		/// </summary>
		protected override void OnClearComplete()
		{
			if (afterClear != null)
				afterClear(this);

			fireListChanged();

			base.OnClearComplete();
		}

		public event BeforeInsertHandler BeforeInsert
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { beforeInsert = (BeforeInsertHandler)Delegate.Combine(beforeInsert,
			                                                           value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { beforeInsert = (BeforeInsertHandler)Delegate.Remove(beforeInsert,
			                                                             value); }
		}

		/// <summary>
		/// The value is not yet in the list during this hook. BeforeInsert comes before the
		/// subscription, so a throwing handler leaves neither the item nor a subscription behind.
		/// </summary>
		protected override void OnInsert(int index,
		                                 Object value)
		{
			if (beforeInsert != null)
				beforeInsert(this,
				             index,
				             (Type)value);

			registerChangeNotification(value);

			base.OnInsert(index,
			              value);
		}

		public event AfterInsertHandler AfterInsert
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { afterInsert = (AfterInsertHandler)Delegate.Combine(afterInsert,
			                                                         value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { afterInsert = (AfterInsertHandler)Delegate.Remove(afterInsert,
			                                                           value); }
		}

		protected override void OnInsertComplete(int index,
		                                         Object value)
		{
			if (afterInsert != null)
				afterInsert(this,
				            index,
				            (Type)value);

			fireListChanged();

			base.OnInsertComplete(index,
			                      value);
		}

		public event BeforeRemoveHandler BeforeRemove
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { beforeRemove = (BeforeRemoveHandler)Delegate.Combine(beforeRemove,
			                                                           value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { beforeRemove = (BeforeRemoveHandler)Delegate.Remove(beforeRemove,
			                                                             value); }
		}

		/// <summary>
		/// The unsubscription happens before the item leaves the list. A throwing BeforeRemove
		/// handler leaves both the item and its subscription in place.
		/// </summary>
		protected override void OnRemove(int index,
		                                 Object value)
		{
			if (beforeRemove != null)
				beforeRemove(this,
				             index,
				             (Type)value);

			unregisterChangeNotification(value);

			base.OnRemove(index,
			              value);
		}

		public event AfterRemoveHandler AfterRemove
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { afterRemove = (AfterRemoveHandler)Delegate.Combine(afterRemove,
			                                                         value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { afterRemove = (AfterRemoveHandler)Delegate.Remove(afterRemove,
			                                                           value); }
		}

		protected override void OnRemoveComplete(int index,
		                                         Object value)
		{
			if (afterRemove != null)
				afterRemove(this,
				            index,
				            (Type)value);

			fireListChanged();

			base.OnRemoveComplete(index,
			                      value);
		}

		public event BeforeSetHandler BeforeSet
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { beforeSet = (BeforeSetHandler)Delegate.Combine(beforeSet,
			                                                     value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { beforeSet = (BeforeSetHandler)Delegate.Remove(beforeSet,
			                                                       value); }
		}

		/// <summary>
		/// The old value is unregistered before the new one is registered. When the same object is
		/// set at its own index, the -= and += cancel out, and exactly one subscription remains.
		/// </summary>
		protected override void OnSet(int index,
		                              Object oldValue,
		                              Object newValue)
		{
			if (beforeSet != null)
				beforeSet(this,
				          index,
				          (Type)oldValue,
				          (Type)newValue);

			unregisterChangeNotification(oldValue);
			registerChangeNotification(newValue);

			base.OnSet(index,
			           oldValue,
			           newValue);
		}

		public event AfterSetHandler AfterSet
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { afterSet = (AfterSetHandler)Delegate.Combine(afterSet,
			                                                   value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { afterSet = (AfterSetHandler)Delegate.Remove(afterSet,
			                                                     value); }
		}

		protected override void OnSetComplete(int index,
		                                      Object oldValue,
		                                      Object newValue)
		{
			if (afterSet != null)
				afterSet(this,
				         index,
				         (Type)oldValue,
				         (Type)newValue);

			fireListChanged();

			base.OnSetComplete(index,
			                   oldValue,
			                   newValue);
		}

		/// <summary>
		/// Values that do not implement IChangeNotifying are skipped. Each stored occurrence adds
		/// one subscription, so an object held twice is forwarded twice per change.
		/// </summary>
		private void registerChangeNotification(Object value)
		{
			IChangeNotifying notifying = value as IChangeNotifying;
			if (notifying != null)
				notifying.ItemChanged += changeNotifying_ItemChanged;
		}

		/// <summary>
		/// Removes one subscription per call, matching the one added for each stored occurrence.
		/// </summary>
		private void unregisterChangeNotification(Object value)
		{
			IChangeNotifying notifying = value as IChangeNotifying;
			if (notifying != null)
				notifying.ItemChanged -= changeNotifying_ItemChanged;
		}

		public event ListItemChangedHandler ListItemChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { listItemChanged = (ListItemChangedHandler)Delegate.Combine(listItemChanged,
			                                                                 value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { listItemChanged = (ListItemChangedHandler)Delegate.Remove(listItemChanged,
			                                                                   value); }
		}

		/// <summary>
		/// Forwards a contained item's change as ListItemChanged with the item itself, then as
		/// ListChanged. The cast through Object throws InvalidCastException if the sender is not a
		/// Type.
		/// </summary>
		private void changeNotifying_ItemChanged(IChangeNotifying sender)
		{
			if (listItemChanged != null)
				listItemChanged(this,
				                (Type)(Object)sender);

			fireListChanged();
		}
	}
}
