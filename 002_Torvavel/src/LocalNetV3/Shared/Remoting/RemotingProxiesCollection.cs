/*
 * Typed list of RemotingProxy objects on top of CollectionBase that reports every change through
 * events. For each insert, remove, set or clear, CollectionBase calls a hook here. The hook raises
 * the matching Before event and adjusts subscriptions, then after the change raises the After
 * event followed by ListChanged. Items implementing IChangeNotifying are subscribed while in the
 * list, and their ItemChanged is forwarded as ListItemChanged plus ListChanged. Event accessors
 * are synchronized on the collection instance, the same object FindById locks.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using SUF = Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public class RemotingProxiesCollection : CollectionBase
	{
		#region method
		/// <summary>
		/// Goes through CollectionBase's IList, so the insert hooks and events run; returns the new
		/// index.
		/// </summary>
		public int Add(RemotingProxy value) 
		{ 
			return List.Add(value); 
		} 

		public bool Contains(RemotingProxy value) 
		{ 
			return List.Contains(value); 
		} 

		public int IndexOf(RemotingProxy value) 
		{ 
			return List.IndexOf(value); 
		} 

		public void Insert(int index, RemotingProxy value) 
		{ 
			List.Insert(index, value); 
		} 

		/// <summary>
		/// CollectionBase throws ArgumentException when the value is not in the list.
		/// </summary>
		public void Remove(RemotingProxy value) 
		{ 
			List.Remove(value); 
		}

		public RemotingProxy this[int index] 
		{ 
			get { return (RemotingProxy) List[index]; } 
			// Replacing an item runs OnSet and OnSetComplete, which move the change subscription
			// from the old proxy to the new one.
			set { List[index] = value; } 
		}

		/// <summary>
		/// Finds a proxy by locking this object
		/// </summary>
		public RemotingProxy FindById(ObjId objId)
		{
			RemotingProxy item = null;

			// Locks the same object as the synchronized event accessors; returns the first proxy
			// whose ObjId equals objId, or null.
			lock(this)
			{
				foreach(RemotingProxy i in List)
				{
					if (i.ObjId.Equals(objId))
					{
						item = i;
						break;
					}
				}
			}

			return item;
		}
		#endregion

		#region Events
		#region ListChangedHandler
		public delegate void ListChangedHandler(RemotingProxiesCollection sender);

		/// <summary>
		/// Backing delegate for the custom accessors; null until a handler is added.
		/// </summary>
		private ListChangedHandler ListChanged_;

		public event ListChangedHandler ListChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { ListChanged_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { ListChanged_ -= value; }
		}

		/// <summary>
		/// Raised after every completed change and after every item change.
		/// </summary>
		private void fireListChanged()
		{
			if (ListChanged_ != null)
			{
				ListChanged_(this);
			}
		}
		#endregion

		#region BeforeClearHandler
		public delegate void BeforeClearHandler(RemotingProxiesCollection sender);
		
		private BeforeClearHandler BeforeClear_;

		public event BeforeClearHandler BeforeClear
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { BeforeClear_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { BeforeClear_ -= value; }
		}

		/// <summary>
		/// BeforeClear still sees the items; each is then unsubscribed because CollectionBase
		/// clears without calling OnRemove per item.
		/// </summary>
		protected override void OnClear() 
		{
			if (BeforeClear_ != null)
			{
				BeforeClear_(this);
			}

			foreach(RemotingProxy proxy in this)
			{
				unregisterChangeNotification(proxy);
			}

			base.OnClear();
		}
		#endregion

		#region AfterClearHandler
		public delegate void AfterClearHandler(RemotingProxiesCollection sender);
		
		private AfterClearHandler AfterClear_;

		public event AfterClearHandler AfterClear
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { AfterClear_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { AfterClear_ -= value; }
		}
		
		protected override void OnClearComplete() 
		{
			if (AfterClear_ != null)
			{
				AfterClear_(this);
			}

			// Follows AfterClear, so listeners see the empty list.
			fireListChanged();

			base.OnClearComplete();
		}
		#endregion

		#region BeforeInsertHandler
		public delegate void BeforeInsertHandler(RemotingProxiesCollection sender, int index, RemotingProxy value);
		
		private BeforeInsertHandler BeforeInsert_;

		public event BeforeInsertHandler BeforeInsert
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { BeforeInsert_ += value; }
			
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { BeforeInsert_ -= value; }
		}

		/// <summary>
		/// Runs before the item is stored; a BeforeInsert handler that throws stops the insert
		/// before the item is subscribed.
		/// </summary>
		protected override void OnInsert(int index, object value )
		{
			if (BeforeInsert_ != null)
			{
				BeforeInsert_(this, index, (RemotingProxy)value);
			}
				
			registerChangeNotification(value);

			base.OnInsert(index, value);
		}
		#endregion

		#region AfterInsertHandler
		public delegate void AfterInsertHandler(RemotingProxiesCollection sender, int index, RemotingProxy value);
		
		private AfterInsertHandler AfterInsert_;

		public event AfterInsertHandler AfterInsert
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { AfterInsert_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { AfterInsert_ -= value; }
		}

		protected override void OnInsertComplete(int index, object value ) 
		{
			if (AfterInsert_ != null)
			{
				AfterInsert_(this, index, (RemotingProxy)value);
			}

			fireListChanged();

			base.OnInsertComplete(index, value);
		}
		#endregion

		#region BeforeRemoveHandler
		public delegate void BeforeRemoveHandler(RemotingProxiesCollection sender, int index, RemotingProxy value);
		
		private BeforeRemoveHandler BeforeRemove_;

		public event BeforeRemoveHandler BeforeRemove
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { BeforeRemove_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { BeforeRemove_ -= value; }
		}

		protected override void OnRemove(int index, object value ) 
		{
			if (BeforeRemove_ != null)
			{
				BeforeRemove_(this, index, (RemotingProxy)value);
			}

			// Unsubscribes before removal so a removed proxy no longer raises ListItemChanged.
			unregisterChangeNotification(value);

			base.OnRemove(index, value);
		}
		#endregion

		#region AfterRemoveHandler
		public delegate void AfterRemoveHandler(RemotingProxiesCollection sender, int index, RemotingProxy value);
		
		private AfterRemoveHandler AfterRemove_;

		public event AfterRemoveHandler AfterRemove
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { AfterRemove_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { AfterRemove_ -= value; }
		}

		/// <summary>
		/// AfterRemove gets the proxy after it has already left the list.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value ) 
		{
			if (AfterRemove_ != null)
			{
				AfterRemove_(this, index, (RemotingProxy)value);
			}

			fireListChanged();
			
			base.OnRemoveComplete(index, value);
		}
		#endregion

		#region BeforeSetHandler
		public delegate void BeforeSetHandler(RemotingProxiesCollection sender, int index, RemotingProxy oldValue, RemotingProxy newValue);

		private BeforeSetHandler BeforeSet_;

		public event BeforeSetHandler BeforeSet
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { BeforeSet_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { BeforeSet_ -= value; }
		}

		protected override void OnSet(int index, object oldValue, object newValue) 
		{
			if (BeforeSet_ != null)
			{
				BeforeSet_(this, index, (RemotingProxy)oldValue, (RemotingProxy)newValue);
			}

			// Old value first: setting the same proxy again leaves it with exactly one
			// subscription.
			unregisterChangeNotification(oldValue);

			registerChangeNotification(newValue);

			base.OnSet(index, oldValue, newValue);
		}
		#endregion

		#region AfterSetHandler
		public delegate void AfterSetHandler(RemotingProxiesCollection sender, int index, RemotingProxy oldValue, RemotingProxy newValue);

		private AfterSetHandler AfterSet_;

		public event AfterSetHandler AfterSet
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { AfterSet_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { AfterSet_ -= value; }
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			if (AfterSet_ != null)
			{
				AfterSet_(this, index, (RemotingProxy)oldValue, (RemotingProxy)newValue);
			}
			
			fireListChanged();

			base.OnSetComplete(index, oldValue, newValue);
		}
		#endregion

		#region register/unregister change notification
		/// <summary>
		/// Proxies not implementing IChangeNotifying are stored without a subscription and never
		/// raise ListItemChanged.
		/// </summary>
		private void registerChangeNotification(object value)
		{
			SUF.IChangeNotifying changeNotifyingProxyObject = value as SUF.IChangeNotifying;

			if (changeNotifyingProxyObject != null)
			{
				changeNotifyingProxyObject.ItemChanged += new SUF.ItemChangedHandler(changeNotifying_ItemChanged);
			}
		}

		private void unregisterChangeNotification(object value)
		{
			SUF.IChangeNotifying changeNotifyingProxyObject = value as SUF.IChangeNotifying;

			if (changeNotifyingProxyObject != null)
			{
				// A new delegate removes the earlier one because delegates compare equal by target
				// and method.
				changeNotifyingProxyObject.ItemChanged -= new SUF.ItemChangedHandler(changeNotifying_ItemChanged);
			}
		}
		#endregion

		#region ListItemChangedHandler
		public delegate void ListItemChangedHandler(RemotingProxiesCollection sender, RemotingProxy value);

		private ListItemChangedHandler ListItemChanged_;

		public event ListItemChangedHandler ListItemChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			add { ListItemChanged_ += value; }
			[System.Runtime.CompilerServices.MethodImpl(
				MethodImplOptions.Synchronized)]
			remove { ListItemChanged_ -= value; }
		}

		/// <summary>
		/// Receives ItemChanged from any subscribed proxy; the sender is cast back to RemotingProxy
		/// for ListItemChanged.
		/// </summary>
		private void changeNotifying_ItemChanged(SUF.IChangeNotifying sender)
		{
			if (ListItemChanged_ != null)
			{
				ListItemChanged_(this, (RemotingProxy)sender);
			}

			fireListChanged();
		}
		#endregion
		#endregion
	}
}
