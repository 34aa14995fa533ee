/*
 * A pool of plain objects: GetItem hands out a released item, or a new one from the factory when
 * none is left; ReleaseItem takes an item back for reuse. The pool starts with initialSize items
 * made up front.
 */
using System;
using System.Collections.Generic;

namespace TelraNor.Pooling
{
    public class ObjectPool<T>
    {
        private readonly Func<T> _factory;
        private readonly Stack<T> _items;

        public ObjectPool(Func<T> factory, int initialSize)
        {
            _factory = factory;
            _items = new Stack<T>(Math.Max(initialSize, 0));
            for (int i = 0; i < initialSize; i++)
            {
                _items.Push(_factory());
            }
        }

        public T GetItem()
        {
            return _items.Count > 0 ? _items.Pop() : _factory();
        }

        public void ReleaseItem(T item)
        {
            _items.Push(item);
        }
    }
}
