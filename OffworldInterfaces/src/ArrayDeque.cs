/*
 * Items added with AddFront leave through RemoveBack in the order they were added, so the pair
 * acts as a queue on the ring buffer.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A double-ended queue on a growing ring buffer; enumeration runs from the front to the back.
/// </summary>
public class ArrayDeque<T> : IEnumerable<T>
{
    T[] mItems = new T[8];
    int miFront;
    int miCount;

    public int Count
    {
        get { return miCount; }
    }

    public void AddFront(T item)
    {
        if (miCount == mItems.Length)
        {
            T[] grown = new T[mItems.Length * 2];
            // Copying in ring order unrolls the items so they start at index 0 of the doubled
            // array.
            for (int i = 0; i < miCount; i++)
            {
                grown[i] = mItems[(miFront + i) % mItems.Length];
            }
            mItems = grown;
            miFront = 0;
        }
        // Stepping back wraps around: with 8 slots and miFront 0, the new front is (0 - 1 + 8) % 8
        // = 7.
        miFront = (miFront - 1 + mItems.Length) % mItems.Length;
        mItems[miFront] = item;
        miCount++;
    }

    public T RemoveBack()
    {
        if (miCount == 0)
        {
            throw new System.InvalidOperationException("ArrayDeque is empty");
        }
        // Example: with front 7, count 3 and length 8, the back is (7 + 3 - 1) % 8 = 1.
        int back = (miFront + miCount - 1) % mItems.Length;
        T item = mItems[back];
        // Clearing the slot drops the buffer's reference to the removed item.
        mItems[back] = default(T);
        miCount--;
        return item;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < miCount; i++)
        {
            yield return mItems[(miFront + i) % mItems.Length];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
