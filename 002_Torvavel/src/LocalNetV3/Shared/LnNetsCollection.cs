using Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared
{


    /// <summary>
    /// Auto generated class.
    /// </summary>
    public class LnNetsCollection : System.Collections.CollectionBase
    {

        /// <summary>
        /// Deklaration of list changed event handler
        /// </summary>
        /// <param name="sender">sender</param>
        public delegate void ListChangedHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender);

        /// <summary>
        /// Deklaration of before clear event handler
        /// </summary>
        /// <param name="sender">sender</param>
        public delegate void BeforeClearHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender);

        /// <summary>
        /// Deklaration of after clear event handler
        /// </summary>
        /// <param name="sender">sender</param>
        public delegate void AfterClearHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender);

        /// <summary>
        /// Deklaration of on insert event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="index">Index of current element</param>
        /// <param name="value">Value of current element</param>
        public delegate void BeforeInsertHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNet value);

        /// <summary>
        /// Deklaration of after insert event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="index">Index of current element</param>
        /// <param name="value">Value of current element</param>
        public delegate void AfterInsertHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNet value);

        /// <summary>
        /// Deklaration of before remove event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="index">Index of current element</param>
        /// <param name="value">Value of current element</param>
        public delegate void BeforeRemoveHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNet value);

        /// <summary>
        /// Deklaration of after remove event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="index">Index of current element</param>
        /// <param name="value">Value of current element</param>
        public delegate void AfterRemoveHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNet value);

        /// <summary>
        /// Deklaration of before set event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="index">Index of current element</param>
        /// <param name="oldValue">Old value of current element</param>
        /// <param name="newValue">New value of current element</param>
        public delegate void BeforeSetHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNet oldValue, Torvavel.LocalNetV3.Shared.LnNet newValue);

        /// <summary>
        /// Deklaration of after set event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="index">Index of current element</param>
        /// <param name="oldValue">Old value of current element</param>
        /// <param name="newValue">New value of current element</param>
        public delegate void AfterSetHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, int index, Torvavel.LocalNetV3.Shared.LnNet oldValue, Torvavel.LocalNetV3.Shared.LnNet newValue);

        /// <summary>
        /// Deklaration of list item changed event handler
        /// </summary>
        /// <param name="sender">sender</param>
        public delegate void ListItemChangedHandler(Torvavel.LocalNetV3.Shared.LnNetsCollection sender, Torvavel.LocalNetV3.Shared.LnNet value);

        /// <summary>
        /// Add a LnNet.
        /// </summary>
        public int Add(Torvavel.LocalNetV3.Shared.LnNet value)
        {
            // CollectionBase rejects null with ArgumentNullException. Each add raises
            // BeforeInsert, AfterInsert and ListChanged. If an After handler throws, the item is
            // removed again.
            return (List.Add((object)value));
        }


        /// <summary>
        /// Add a range of LnNet objects.
        /// </summary>
        public void AddRange(Torvavel.LocalNetV3.Shared.LnNet[] values)
        {
            // A null array throws NullReferenceException. Each item fires its own events, and
            // items added before a failing item stay in the list.
            foreach (Torvavel.LocalNetV3.Shared.LnNet item in values)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Check, if an object is in the collection.
        /// </summary>
        public bool Contains(Torvavel.LocalNetV3.Shared.LnNet value)
        {
            // This compares with Equals, not reference identity, unless LnNet does not override
            // Equals.
            return (List.Contains((object)value));
        }


        /// <summary>
        /// Get the index to an element. If not found, -1 will be returned.
        /// </summary>
        public int IndexOf(Torvavel.LocalNetV3.Shared.LnNet value)
        {
            return (List.IndexOf((object)value));
        }


        /// <summary>
        /// Insert an element.
        /// </summary>
        public void Insert(int index, Torvavel.LocalNetV3.Shared.LnNet value)
        {
            List.Insert(index, (object)value);
        }


        /// <summary>
        /// Remove an element. If the element is not in list, nothing will be done.
        /// </summary>
        public void Remove(Torvavel.LocalNetV3.Shared.LnNet value)
        {
            // Only the first equal element is removed. The remove events fire only when a match
            // exists.
            List.Remove((object)value);
        }


        /// <summary>
        /// Get or set an element.
        /// </summary>
        public Torvavel.LocalNetV3.Shared.LnNet this[int index]
        {
            get { return ((Torvavel.LocalNetV3.Shared.LnNet)List[index]); }
            // Replacing an item moves its change subscription from the old value to the new one.
            // Setting the same instance leaves it subscribed once.
            set { List[index] = (object)value; }
        }


        /// <summary>
        /// Copy the complete list to an array.
        /// </summary>
        public Torvavel.LocalNetV3.Shared.LnNet[] ToArray()
        {
            // This throws InvalidCastException if any element is not an LnNet.
            return ((Torvavel.LocalNetV3.Shared.LnNet[])InnerList.ToArray(typeof(Torvavel.LocalNetV3.Shared.LnNet)));
        }


        /// <summary>
        /// Copy all elements of a special type to an array.
        /// </summary>
        public System.Array ToArray(System.Type type)
        {
            // Every element must be assignable to type, or ArrayList throws InvalidCastException.
            return (InnerList.ToArray(type));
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
            // ListChanged follows every completed change and every item-level change, and it
            // always comes after the specific After event.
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
                // Items are still present here. A throwing handler stops the clear before any
                // unsubscribe happens.
                BeforeClear.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this);
            }
            // Each item loses its subscription so that cleared nets no longer raise
            // ListItemChanged through this collection.
            foreach (Torvavel.LocalNetV3.Shared.LnNet item in this)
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
                AfterClear.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this);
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
            // A handler that throws cancels the insert before the net is stored or subscribed.
            if (BeforeInsert != null)
            {
                BeforeInsert.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNet)value);
            }
            // One subscription is made per insert. A net inserted twice reports each of its
            // changes twice.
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
            // This runs after the net is stored. If a handler throws, CollectionBase removes the
            // net again, but its subscription stays.
            if (AfterInsert != null)
            {
                AfterInsert.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNet)value);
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
            // The net is still at index here. Throwing keeps it in the list and subscribed.
            if (BeforeRemove != null)
            {
                BeforeRemove.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNet)value);
            }
            // This drops the single subscription that belongs to this occurrence.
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
            // This runs after removal, so index refers to the position the net used to occupy.
            if (AfterRemove != null)
            {
                AfterRemove.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNet)value);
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
            // A throwing BeforeSet leaves the old net in place and its subscriptions unchanged.
            if (BeforeSet != null)
            {
                BeforeSet.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNet)oldValue, (Torvavel.LocalNetV3.Shared.LnNet)newValue);
            }
            // Unsubscribe comes before subscribe, so setting the same instance keeps exactly one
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
            // If an After handler throws, CollectionBase restores the old value, but the
            // subscriptions stay switched to the new one.
            if (AfterSet != null)
            {
                AfterSet.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, index, (Torvavel.LocalNetV3.Shared.LnNet)oldValue, (Torvavel.LocalNetV3.Shared.LnNet)newValue);
            }
            fireListChanged();
            base.OnSetComplete(index, oldValue, newValue);
        }


        /// <summary>
        /// Register for the change notification of an element.
        /// </summary>
        private void registerChangeNotification(object value)
        {
            // Elements without IChangeNotifying, and null, are kept without item-change
            // notification.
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
                // Removal works with a new delegate because delegates compare equal by target and
                // method.
                changeNotifying.ItemChanged -= new ItemChangedHandler(changeNotifying_ItemChanged);
            }
        }


        /// <summary>
        /// Event subscriptor for ListItemChanged event
        /// </summary>
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event ListItemChangedHandler ListItemChanged;


        /// <summary>
        /// Only subscribed nets reach this. The sender is cast back to LnNet, and ListChanged fires
        /// whether or not ListItemChanged has subscribers.
        /// </summary>
        private void changeNotifying_ItemChanged(Torvavel.LocalNetV3.Shared.Collections.IChangeNotifying sender)
        {
            if (ListItemChanged != null)
            {
                ListItemChanged.Invoke((Torvavel.LocalNetV3.Shared.LnNetsCollection)this, (Torvavel.LocalNetV3.Shared.LnNet)(object)sender);
            }
            fireListChanged();
        }
    }
}
