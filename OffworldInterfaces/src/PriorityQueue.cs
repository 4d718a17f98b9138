using System;
using System.Collections.Generic;

/// <summary>
/// A queue that hands out the item with the lowest priority number first; items of equal
/// priority leave in the order they came.
/// </summary>
public class PriorityQueue<T>
{
    System.Collections.Generic.PriorityQueue<T, (int priority, long order)> mQueue = new System.Collections.Generic.PriorityQueue<T, (int priority, long order)>();
    long mlNextOrder;

    public void Enqueue(T item, int priority)
    {
        mQueue.Enqueue(item, (priority, mlNextOrder++));
    }

    public T Dequeue()
    {
        return mQueue.Dequeue();
    }

    public T Peek()
    {
        return mQueue.Peek();
    }

    public bool IsEmpty()
    {
        return mQueue.Count == 0;
    }
}
