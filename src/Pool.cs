using System.Collections.Generic;

namespace FenvotiaPool
{
    /// <summary>
    /// An object a Pool can hold: it makes copies of itself for the pool to grow.
    /// </summary>
    public interface IPooleableObject
    {
        IPooleableObject Generate();
        void DestroyObject();
    }

    /// <summary>
    /// Free and used objects of one kind; new ones are generated from the first when none is free.
    /// </summary>
    public class Pool<T> where T : IPooleableObject
    {
        private T first;
        private List<T> freeObjects = new List<T>();
        private List<T> usedObjects = new List<T>();

        public Pool(T first)
        {
            this.first = first;
            freeObjects.Add(first);
        }

        public void SetSize(int size)
        {
            while (freeObjects.Count + usedObjects.Count < size)
            {
                freeObjects.Add((T)first.Generate());
            }
        }

        public T Take()
        {
            if (freeObjects.Count == 0)
            {
                freeObjects.Add((T)first.Generate());
            }
            T obj = freeObjects[freeObjects.Count - 1];
            freeObjects.RemoveAt(freeObjects.Count - 1);
            usedObjects.Add(obj);
            return obj;
        }

        public void Release(T obj)
        {
            if (usedObjects.Remove(obj))
            {
                freeObjects.Add(obj);
            }
        }

        public List<T> GetUsedObjects()
        {
            return usedObjects;
        }

        public int UsedObjects()
        {
            return usedObjects.Count;
        }
    }
}
