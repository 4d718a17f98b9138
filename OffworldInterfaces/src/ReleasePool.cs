using System;
using System.Collections.Generic;

/// <summary>
/// A pool whose items are handed back one by one with Release (for example by the item itself
/// when it is done).
/// </summary>
public class ReleasePool<T>
{
    Func<T> mInstantiator;
    Action<T> mOnAcquire;
    Action<T> mOnRelease;
    Stack<T> mFree = new Stack<T>();

    public ReleasePool(Func<T> instantiator, Action<T> onAcquire, Action<T> onRelease)
    {
        mInstantiator = instantiator;
        mOnAcquire = onAcquire;
        mOnRelease = onRelease;
    }

    public T Acquire()
    {
        T item = mFree.Count > 0 ? mFree.Pop() : mInstantiator();
        if (mOnAcquire != null)
        {
            mOnAcquire(item);
        }
        return item;
    }

    public void Release(T item)
    {
        if (mOnRelease != null)
        {
            mOnRelease(item);
        }
        mFree.Push(item);
    }
}
