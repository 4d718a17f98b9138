using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool refilled every cycle: Reset hands all items back, Acquire takes them again in order
/// (creating new ones when short), and PostReset releases the items this cycle did not take.
/// </summary>
public class ResetPool<T>
{
    // A warning is logged once the pool has made more items than this.
    public int WarningAllocations = int.MaxValue;

    Func<T> mFactory;
    Action<T> mOnAcquire;
    Action<T> mOnReset;
    Action<T> mOnRelease;
    List<T> mItems = new List<T>();
    int miUsed;
    int miUsedBeforeReset;

    public ResetPool(Func<T> factory, Action<T> onAcquire, Action<T> onReset, Action<T> onRelease)
    {
        mFactory = factory;
        mOnAcquire = onAcquire;
        mOnReset = onReset;
        mOnRelease = onRelease;
    }

    public T Acquire()
    {
        if (miUsed == mItems.Count)
        {
            mItems.Add(mFactory());
            if (mItems.Count == WarningAllocations + 1)
            {
                Debug.LogWarning("ResetPool<" + typeof(T).Name + "> has made more than " + WarningAllocations + " items");
            }
        }
        T item = mItems[miUsed++];
        if (mOnAcquire != null)
        {
            mOnAcquire(item);
        }
        return item;
    }

    public void Reset()
    {
        if (mOnReset != null)
        {
            for (int i = 0; i < miUsed; i++)
            {
                mOnReset(mItems[i]);
            }
        }
        miUsedBeforeReset = Math.Max(miUsedBeforeReset, miUsed);
        miUsed = 0;
    }

    // Releases the items that were in use before Reset and were not acquired again since.
    public void PostReset()
    {
        if (mOnRelease != null)
        {
            for (int i = miUsed; i < miUsedBeforeReset; i++)
            {
                mOnRelease(mItems[i]);
            }
        }
        miUsedBeforeReset = miUsed;
    }
}
