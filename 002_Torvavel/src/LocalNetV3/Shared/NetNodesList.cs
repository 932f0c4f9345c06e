/*
 * Keeps NetNode entries in a list that data-bound views can watch. Each insert, removal,
 * replacement and clear made through the List wrapper raises ListChanged with the matching change
 * type and index. Sorting, searching, index building and adding new rows are refused with
 * NotSupportedException. The Allow flags tell bound controls that they may not add, edit or remove
 * rows themselves, while change notification is reported as supported.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Torvavel.LocalNetV3.Shared
{
	public class NetNodesList : CollectionBase,IBindingList
	{
		/// <summary>
		/// This is the backing delegate for ListChanged. It stays null until a handler is added,
		/// and fireListChanged raises nothing while it is null.
		/// </summary>
		private ListChangedEventHandler listChanged;

		public int Add(NetNode value)
		{
			return List.Add(value);
		}

		public void Insert(int index,NetNode value)
		{
			List.Insert(index,value);
		}

		public void Remove(NetNode value)
		{
			List.Remove(value);
		}

		public NetNode this[int index]
		{
			get
			{
				// OnInsert and OnSet do no type check, so a value that is not a NetNode, added
				// through the non-generic IList, reaches this cast and throws
				// InvalidCastException.
				return (NetNode)base.List[index];
			}
			set
			{
				base.List[index] = value;
			}
		}

		public bool Contains(NetNode value)
		{
			return List.Contains(value);
		}

		public Array ToArray(Type type)
		{
			// Copies InnerList into an array of the given element type; no event fires.
			return InnerList.ToArray(type);
		}

		protected override void OnClearComplete()
		{
			// Clear raises one Reset with index -1 instead of one deletion per item.
			this.fireListChanged(ListChangedType.Reset,-1);
		}

		protected override void OnInsert(int index,object value)
		{
		}

		protected override void OnInsertComplete(int index,object value)
		{
			this.fireListChanged(ListChangedType.ItemAdded,index);
		}

		protected override void OnRemoveComplete(int index,object value)
		{
			this.fireListChanged(ListChangedType.ItemDeleted,index);
		}

		protected override void OnSet(int index,object oldValue,object newValue)
		{
		}

		protected override void OnSetComplete(int index,object oldValue,object newValue)
		{
			this.fireListChanged(ListChangedType.ItemChanged,index);
		}

		private void fireListChanged(ListChangedType listChangedType,int index)
		{
			if(listChanged!=null)
			{
				this.listChanged(this,new ListChangedEventArgs(listChangedType,index));
				return;
			}
		}

		object IBindingList.AddNew()
		{
			throw new NotSupportedException();
		}

		void IBindingList.AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		void IBindingList.ApplySort(PropertyDescriptor property,ListSortDirection direction)
		{
			throw new NotSupportedException();
		}

		int IBindingList.Find(PropertyDescriptor property,object key)
		{
			throw new NotSupportedException();
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException();
		}

		bool IBindingList.AllowNew
		{
			get
			{
				return false;
			}
		}

		bool IBindingList.AllowEdit
		{
			get
			{
				return false;
			}
		}

		bool IBindingList.AllowRemove
		{
			get
			{
				return false;
			}
		}

		bool IBindingList.SupportsChangeNotification
		{
			get
			{
				return true;
			}
		}

		bool IBindingList.SupportsSearching
		{
			get
			{
				return false;
			}
		}

		bool IBindingList.SupportsSorting
		{
			get
			{
				return false;
			}
		}

		bool IBindingList.IsSorted
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		ListSortDirection IBindingList.SortDirection
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Both accessors are Synchronized, so adding and removing handlers locks on this list
		/// instance while the delegates are combined.
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				listChanged=(ListChangedEventHandler)Delegate.Combine(listChanged,value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				listChanged=(ListChangedEventHandler)Delegate.Remove(listChanged,value);
			}
		}
	}
}
