/*
 * Keeps an ordered, growable list of characters that code in this assembly creates and callers
 * fill and query by value or index. Each member forwards to one ArrayList, which stores every char
 * boxed as an object. The typed members cast elements back to char when they read them.
 */
using System;
using System.Collections;

namespace Act.DataTransfer
{
	public class CharCollection
	{
		/// <summary>
		/// AddRange puts elements in without checking their type, so the char casts in the indexer
		/// and ToArray rely on callers adding only chars.
		/// </summary>
		ArrayList _items = new ArrayList();

		/// <summary>
		/// The constructor is internal, so code outside this assembly can only use instances handed
		/// to it.
		/// </summary>
		internal CharCollection() { }

		public void AddRange(ICollection items)
    	{
    		_items.AddRange(items);
    	}

        public char[] ToArray()
        {
            // ToArray(typeof(char)) builds a new char array from the boxed elements; an empty list
            // gives an empty array.
            return (char[])_items.ToArray(typeof(char));
        }

        public bool IsReadOnly
        {
            get{return _items.IsReadOnly;}
        }

        public char this[int index]
        {
            get{return (char)_items[index];}
            set{_items[index] = value;}
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public void Insert(int index, char value)
        {
            _items.Insert(index, value);
        }

        public void Remove(char value)
        {
            // Removes only the first equal character and does nothing if none is present.
            _items.Remove(value);
        }

        public bool Contains(char value)
        {
            return _items.Contains(value);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public int IndexOf(char value)
        {
            return _items.IndexOf(value);
        }

        public int Add(char value)
        {
            // Returns the new element's index, which equals Count before the call; for example,
            // adding to a list of 3 returns 3.
            return _items.Add(value);
        }

        public bool IsFixedSize
        {
            get{return _items.IsFixedSize;}
        }

        public bool IsSynchronized
        {
            get{return _items.IsSynchronized;}
        }

        public int Count
        {
            get{return _items.Count;}
        }

        public void CopyTo(Array array, int index)
        {
            _items.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get{return _items.SyncRoot;}
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

	}
}
