namespace PrivaRex.Utility
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Permissions;

    /// <summary>
    /// Implements a serializable sliding buffer.
    /// </summary>
    /// <typeparam name="T">The buffer type.</typeparam>
    [Serializable()]
    public class SlidingBuffer<T> : IEnumerable<T>, IEnumerable, System.Runtime.Serialization.ISerializable
    {

        /// <summary>
        /// The queue.
        /// </summary>
        private Queue<T> _queue;

        /// <summary>
        /// The size.
        /// </summary>
        private int _maxCount;

        // The locker object.
        object locker = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidingBuffer&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="maxCount">The size.</param>
        public SlidingBuffer(int maxCount)
        {
            _maxCount = maxCount;
            _queue = new Queue<T>(maxCount);
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            lock (locker)
            {
                // An item already held moves to the newest place.
                if (_queue.ToList().Exists(item1 => item1.ToString().Equals(item)))
                {
                    Remove(item);
                }

                if (_queue.Count == _maxCount)
                {
                    _queue.Dequeue();
                }

                _queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(T item)
        {
            lock (locker)
            {
                _queue = new Queue<T>(_queue.Where(p => !p.Equals(item)));
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return _queue.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public SlidingBuffer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this._queue = (Queue<T>)info.GetValue("_queue", typeof(Queue<T>));
            this._maxCount = (int)info.GetValue("_maxCount", typeof(int));
        }

        /// <summary>
        /// Function which is called at the serialization proccess.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The context.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("_queue", _queue);
            info.AddValue("_maxCount", _maxCount);
        }
    }
}
