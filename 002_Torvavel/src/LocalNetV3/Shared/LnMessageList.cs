/*
 * Keeps a list of LnMessage objects on top of CollectionBase and raises paired before and after
 * events for clear, insert, remove and set, using the base class hooks that run around each change
 * made through List. Each completion hook then raises ListChanged. Items that implement
 * IChangeNotifying are subscribed when they enter the list and unsubscribed when they leave, so
 * their ItemChanged is passed on as ListItemChanged followed by ListChanged. Handlers live in
 * private delegate fields whose add and remove accessors are synchronized.
 */
namespace Torvavel.LocalNetV3.Shared {
	using System;
	using System.Runtime.CompilerServices;
	using System.Collections;
	using Torvavel.LocalNetV3.Shared.Collections;

	public class LnMessageList : CollectionBase {
		public int Add(LnMessage value) {
			// Going through List rather than InnerList makes OnInsert and OnInsertComplete run;
			// the result is the new item's index, which equals the Count before the call.
			return List.Add(value);
		}

		public void AddRange(LnMessage[] values) {
			addRange(values);
		}

		public void AddRange(LnMessageList values) {
			addRange(values);
		}

		/// <summary>
		/// Both AddRange overloads end here because arrays and LnMessageList both implement IList.
		/// Items are added one at a time, so three items raise BeforeInsert, AfterInsert and
		/// ListChanged three times each. A null argument makes the foreach throw
		/// NullReferenceException.
		/// </summary>
		private void addRange(IList values) {
			foreach (LnMessage value in values) {
				this.Add(value);
			}
		}

		public bool Contains(LnMessage value) {
			return List.Contains(value);
		}

		public int IndexOf(LnMessage value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, LnMessage value) {
			List.Insert(index, value);
		}

		public void Remove(LnMessage value) {
			List.Remove(value);
		}

		public new LnMessage this[int index] {
			get {
				return (LnMessage)List[index];
			}
			set {
				// The assignment goes through List, so OnSet and OnSetComplete run and the change
				// subscriptions move from the old item to the new one.
				List[index] = value;
			}
		}

		public LnMessage[] ToArray() {
			// Reads InnerList directly, so no events are raised.
			return (LnMessage[])InnerList.ToArray(typeof(LnMessage));
		}

		public Array ToArray(Type type) {
			// ArrayList.ToArray throws InvalidCastException if any element cannot be stored in an
			// array of the given type.
			return InnerList.ToArray(type);
		}

		private ListChangedHandler listChangedHandler = null;
		/// <summary>
		/// Synchronized instance accessors lock on the list object itself. Raising an event reads
		/// the field without taking that lock.
		/// </summary>
		public event ListChangedHandler ListChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.listChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.listChangedHandler -= value;
			}
		}
		private void fireListChanged() {
			if (listChangedHandler != null) {
				listChangedHandler(this);
			}
		}
		public delegate void ListChangedHandler(LnMessageList sender);

		private BeforeClearHandler beforeClearHandler = null;
		public event BeforeClearHandler BeforeClear {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.beforeClearHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.beforeClearHandler -= value;
			}
		}
		/// <summary>
		/// CollectionBase does not call OnRemove for each item during Clear, so this loop is the
		/// only place cleared items are unsubscribed. BeforeClear runs first, while the items are
		/// still in the list.
		/// </summary>
		protected override void OnClear() {
			if (beforeClearHandler != null) {
				beforeClearHandler(this);
			}
			foreach (LnMessage value in this) {
				this.unregisterChangeNotification(value);
			}
			base.OnClear();
		}
		public delegate void BeforeClearHandler(LnMessageList sender);

		private AfterClearHandler afterClearHandler = null;
		public event AfterClearHandler AfterClear {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.afterClearHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.afterClearHandler -= value;
			}
		}
		/// <summary>
		/// The specific after event is raised before ListChanged; the same order holds in the other
		/// completion hooks.
		/// </summary>
		protected override void OnClearComplete() {
			if (afterClearHandler != null) {
				afterClearHandler(this);
			}
			fireListChanged();
			base.OnClearComplete();
		}
		public delegate void AfterClearHandler(LnMessageList sender);

		private BeforeInsertHandler beforeInsertHandler = null;
		public event BeforeInsertHandler BeforeInsert {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.beforeInsertHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.beforeInsertHandler -= value;
			}
		}
		/// <summary>
		/// An exception from a BeforeInsert handler propagates before the item is stored or
		/// subscribed, so the insert does not happen.
		/// </summary>
		protected override void OnInsert(int index, object value){
			if (beforeInsertHandler != null) {
				beforeInsertHandler(this, index, (LnMessage)value);
			}
			this.registerChangeNotification(value);
			base.OnInsert(index, value);
		}
		public delegate void BeforeInsertHandler(LnMessageList sender, int index, LnMessage value);

		private AfterInsertHandler afterInsertHandler = null;
		public event AfterInsertHandler AfterInsert {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.afterInsertHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.afterInsertHandler -= value;
			}
		}
		protected override void OnInsertComplete(int index, object value) {
			if (afterInsertHandler != null) {
				afterInsertHandler(this, index, (LnMessage)value);
			}
			fireListChanged();
			base.OnInsertComplete(index, value);
		}
		public delegate void AfterInsertHandler(LnMessageList sender, int index, LnMessage value);

		private BeforeRemoveHandler beforeRemoveHandler = null;
		public event BeforeRemoveHandler BeforeRemove {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.beforeRemoveHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.beforeRemoveHandler -= value;
			}
		}
		/// <summary>
		/// The item is unsubscribed before it leaves the list, so it no longer raises
		/// ListItemChanged on this list.
		/// </summary>
		protected override void OnRemove(int index, object value) {
			if (beforeRemoveHandler != null) {
				beforeRemoveHandler(this, index, (LnMessage)value);
			}
			this.unregisterChangeNotification(value);
			base.OnRemove(index, value);
		}
		public delegate void BeforeRemoveHandler(LnMessageList sender, int index, LnMessage value);

		private AfterRemoveHandler afterRemoveHandler = null;
		public event AfterRemoveHandler AfterRemove {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.afterRemoveHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.afterRemoveHandler -= value;
			}
		}
		protected override void OnRemoveComplete(int index, object value) {
			if (afterRemoveHandler != null) {
				afterRemoveHandler(this, index, (LnMessage)value);
			}
			fireListChanged();
			base.OnRemoveComplete(index, value);
		}
		public delegate void AfterRemoveHandler(LnMessageList sender, int index, LnMessage value);

		private BeforeSetHandler beforeSetHandler = null;
		public event BeforeSetHandler BeforeSet {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.beforeSetHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.beforeSetHandler -= value;
			}
		}
		/// <summary>
		/// If the old and new values are the same object, it is unsubscribed and then subscribed
		/// again, so it ends with one subscription, as before.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue) {
			if (beforeSetHandler != null) {
				beforeSetHandler(this, index, (LnMessage)oldValue, (LnMessage)newValue);
			}
			this.unregisterChangeNotification(oldValue);
			this.registerChangeNotification(newValue);
			base.OnSet(index, oldValue, newValue);
		}
		public delegate void BeforeSetHandler(LnMessageList sender, int index, LnMessage oldValue, LnMessage newValue);

		private AfterSetHandler afterSetHandler = null;
		public event AfterSetHandler AfterSet {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.afterSetHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.afterSetHandler -= value;
			}
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue) {
			if (afterSetHandler != null) {
				afterSetHandler(this, index, (LnMessage)oldValue, (LnMessage)newValue);
			}
			fireListChanged();
			base.OnSetComplete(index, oldValue, newValue);
		}
		public delegate void AfterSetHandler(LnMessageList sender, int index, LnMessage oldValue, LnMessage newValue);

		/// <summary>
		/// Unsubscribing with a new delegate works because delegates compare equal when they have
		/// the same target and method. An item inserted twice is subscribed twice, so one change
		/// raises ListItemChanged twice; removing one copy leaves one subscription.
		/// </summary>
		private void registerChangeNotification(object value) {
			IChangeNotifying cn = value as IChangeNotifying;
			if (cn != null) {
				cn.ItemChanged += new ItemChangedHandler(changeNotifying_ItemChanged);
			}
		}
		private void unregisterChangeNotification(object value) {
			IChangeNotifying cn = value as IChangeNotifying;
			if (cn != null) {
				cn.ItemChanged -= new ItemChangedHandler(changeNotifying_ItemChanged);
			}
		}

		private ListItemChangedHandler listItemChangedHandler = null;
		public event ListItemChangedHandler ListItemChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.listItemChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.listItemChangedHandler -= value;
			}
		}
		public delegate void ListItemChangedHandler(LnMessageList sender, LnMessage value);

		/// <summary>
		/// The sender is cast back to LnMessage through object. ListChanged is raised even when
		/// ListItemChanged has no subscribers.
		/// </summary>
		private void changeNotifying_ItemChanged(IChangeNotifying sender) {
			if (listItemChangedHandler != null) {
				object item = sender;
				listItemChangedHandler(this, (LnMessage)item);
			}
			fireListChanged();
		}

	}
}
