/*
 * Keeps an ordered list of TextStyle objects that code in this assembly creates and callers fill.
 * Every member forwards to one ArrayList, and typed reads cast elements back to TextStyle.
 */
using System;
using System.Collections;

namespace Act.DataTransfer
{
	public class TextStyleCollection
	{
		/// <summary>
		/// The list stores references to the styles, not copies; AddRange does not check element
		/// types before the indexer's cast.
		/// </summary>
		ArrayList _items = new ArrayList();

		internal TextStyleCollection() { }

		public void AddRange(ICollection items)
    	{
    		_items.AddRange(items);
    	}

        public bool IsReadOnly
        {
            get{return _items.IsReadOnly;}
        }

        public TextStyle this[int index]
        {
            get{return (TextStyle)_items[index];}
            set{_items[index] = value;}
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public void Insert(int index, TextStyle value)
        {
            _items.Insert(index, value);
        }

        public void Remove(TextStyle value)
        {
            // Remove, Contains and IndexOf use Equals, which TextStyle does not override, so they
            // match only the same instance and not another style with equal fields.
            _items.Remove(value);
        }

        public bool Contains(TextStyle value)
        {
            return _items.Contains(value);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public int IndexOf(TextStyle value)
        {
            return _items.IndexOf(value);
        }

        public int Add(TextStyle value)
        {
            // Null is accepted, and a null element reads back as null through the indexer.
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
            // The ArrayList enumerator throws if the list is changed while it is in use.
            return _items.GetEnumerator();
        }

	}
}
