using System;
using System.Collections;


namespace Torvavel.LocalNetV3.Shared.Collections {
	/// <summary>
	/// Binary heap kept in an ArrayList: the children of index i sit at 2i+1 and 2i+2, and the
	/// parent at (i-1)/2; for example the children of 1 are 3 and 4.
	/// </summary>
	public class PriorityQueue {
		public enum QueueOrder {
			/// <summary>
			/// the smallest value has highest priority
			/// </summary>
			Minimum,
			/// <summary>
			/// the largest value has highest priority
			/// </summary>
			Maximum
		};

		/// <summary>
		/// Returns true when the parent already ranks above the child, which means no swap is
		/// needed.
		/// </summary>
		private delegate bool compareFunctionDelegate(int parent, int child);
		private compareFunctionDelegate isHigherPriorityThan;
		private ArrayList list = new ArrayList();

		/// <summary>
		/// Initializes the PriorityQueue with the specified order
		/// </summary>
		public PriorityQueue(QueueOrder order) {
			switch(order) {
			case QueueOrder.Maximum:
				isHigherPriorityThan = new compareFunctionDelegate(greaterThan);
				break;
			case QueueOrder.Minimum:
				isHigherPriorityThan = new compareFunctionDelegate(lessThan);
				break;
			}
		}

		/// <summary>
		/// Adds a item to the Queue.
		/// </summary>
		/// <param name="item">Item to be added</param>
		public void Enqueue(IComparable item) {
			int node;
			lock(list.SyncRoot) {
				node = list.Add(item); // insert new node
				heapUp(node); // make heapSort Condition still hold
			}
		}

		/// <summary>
		/// Gets the top element (element with highest priority) from the Queue
		/// but doesn't remove it
		/// </summary>
		public IComparable Peek() {
			IComparable result;
			lock(list.SyncRoot) {
				if(list.Count == 0) {
					throw (new InvalidOperationException("Queue is empty."));
				}

				result = this[0]; // Top element
			}
			return (result);
		}

		/// <summary>
		/// Gets the top element (element with highest priority) from the Queue
		/// and removes it
		/// </summary>
		public IComparable Dequeue() {
			IComparable result;
			lock(list.SyncRoot) {
				if(list.Count == 0) {
					throw (new InvalidOperationException("Queue is empty."));
				}

				result = this[0]; // Top element
				remove(0);
			}
			return (result);
		}


		/// <summary>
		/// Determines wether the specified item is in the Queue
		/// </summary>
		/// <param name="item">The item to search</param>
		public bool Contains(IComparable item) {
			lock(list.SyncRoot) {
				return list.Contains(item);
			}
		}

		/// <summary>
		/// Removes a specified item from the Queue
		/// </summary>
		/// <param name="item">The item to remove</param>
		public void Remove(IComparable item) {
			int node;
			lock(list.SyncRoot) {
				node = list.IndexOf(item);
				if(node >= 0) {
					remove(node);
				}
			}
		}

		/// <summary>
		/// to be called when the items has changed in the collection
		/// make shure this function is called after any change on an item in the queue
		/// </summary>
		/// <param name="item"></param>
		public void Changed(IComparable item) {
			// After a priority change the item may need to move up or down, so both directions are
			// tried.
			int node;
			lock(list.SyncRoot) {
				node = list.IndexOf(item);
				if(node >= 0) {
					if(list.Count > 0) {
						heapify(node);
					}
				}
			}
		}

		/// <summary>
		/// Gets the number of items in the queue
		/// </summary>
		public int Count {
			// Count does not take the lock, unlike the other members.
			get { return list.Count; }
		}

		/// <summary>
		/// Clears the Queue
		/// </summary>
		public void Clear() {
			lock(list.SyncRoot) {
				list.Clear();
			}
		}

		/// <summary>
		/// Removes a node under the specified index
		/// </summary>
		/// <param name="node">The index of the item to remove</param>
		private void remove(int node) {
			// The last element fills the hole left by the removed one and is then sifted; when the
			// last element itself is removed nothing moves.
			int last;
			IComparable item;
			last = list.Count - 1;
			item = this[last];
			list.RemoveAt(last);
			if(last != node) {
				this[node] = item;
				if(list.Count > 0) {
					heapify(node);
				}
			}
		}

		/// <summary>
		/// Replaces or gets the item at the specified index
		/// </summary>
		/// <param name="index">The index of the item to replace or get</param>
		/// <value>
		/// IComparable item
		/// </value>
		private IComparable this[int index] {
			get { return (IComparable)list[index]; }
			set { list[index] = value; }
		}

		/// <summary>
		/// Arranges the underlying list to retain the QueueOrder
		/// </summary>
		/// <param name="node">The node</param>
		/// <returns>The index of the node after rearrangement</returns>
		private int heapify(int node) {
			node = heapUp(node);
			return (heapDown(node));
		}

		private int heapUp(int node) {
			int parent;
			if(node == 0) {
				return (0);
			}

			parent = (node - 1) / 2;
			// Equal priorities also count as not higher, so equal items are swapped as well; order
			// among equal items is not kept.
			if(!isHigherPriorityThan(parent, node)) {
				swap(parent, node);
				node = heapUp(parent);
			}
			return (node);
		}

		private int heapDown(int node) {
			int child;
			child = 2 * node + 1;
			if(child < list.Count) {
				if(child + 1 < list.Count) {
					// The child chosen to move up is the higher-priority one, or the right one
					// when both are equal.
					if(!isHigherPriorityThan(child, child + 1)) {
						child++;
					}
				}

				if(!isHigherPriorityThan(node, child)) {
					swap(node, child);
					node = heapDown(child);
				}
			}

			return (node);
		}

		private bool greaterThan(int parent, int child) {
			return (this[parent].CompareTo(this[child]) > 0);
		}

		private bool lessThan(int parent, int child) {
			return (this[parent].CompareTo(this[child]) < 0);
		}

		private void swap(int a, int b) {
			IComparable temp;
			temp = this[a];
			this[a] = this[b];
			this[b] = temp;
		}
	}
}
