using System.Collections.Generic;

/// <summary>
/// A first-in first-out queue from which any item can also be removed.
/// </summary>
public class IPQQueue<T> : LinkedList<T>
{
    public void Enqueue(T item)
    {
        AddLast(item);
    }

    public T Dequeue()
    {
        T item = First.Value;
        RemoveFirst();
        return item;
    }
}
