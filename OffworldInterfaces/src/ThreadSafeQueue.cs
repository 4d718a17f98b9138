/*
 * A Queue<T> guarded by a lock on the inner queue, so one thread can Enqueue while another polls
 * TryDequeue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThreadSafeQueue<T>
{
	private Queue<T> queue = new Queue<T>();
	public void Enqueue(T item)
	{
		lock(this.queue)
		{
			this.queue.Enqueue(item);
		}
	}
	public bool TryDequeue(out T item)
	{
		item = default(T);
		if(queue.Count == 0)
			return false;
		lock(this.queue)
		{
			if(this.queue.Count > 0)
			{
				item = this.queue.Dequeue();
				return true;
			}
		}
		return false;
	}
}
