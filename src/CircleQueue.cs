/*
 * Implements a fixed-capacity ring buffer. Push writes at tail and, when the buffer is full, moves
 * head along so the oldest item is overwritten. Pop reads and clears the slot at head. head, tail
 * and size are kept in step, and both indexes wrap to 0 past the end of the array.
 */
using System.Text;

// 环形队列
public class CircleQueue<T>
{
    private T[] data;
    private int head;
    private int tail;
    private int size;

    /// <summary>
    /// cap must be above 0; with 0, the first Push indexes an empty array and throws.
    /// </summary>
    public CircleQueue(int cap)
    {
        data = new T[cap];
        head = 0;
        tail = 0;
        size = 0;
    }

    public int Count
    {
        get
        {
            return size;
        }
    }

    public void Push(T val)
    {
        data[tail] = val;
        tail = NextIndex(tail);
        // With capacity 3, pushing A, B, C, D leaves data as D, B, C, with head and tail at 1 and
        // size 3, so Pop then returns B.
        if (size == data.Length)
        {
            head = tail;
        }
        else
        {
            ++size;
        }
    }

    public bool Pop(out T val)
    {
        val = default(T);
        if (size == 0)
        {
            return false;
        }
        val = data[head];
        data[head] = default(T);
        head = NextIndex(head);
        --size;
        return true;
    }

    /// <summary>
    /// On an empty queue this returns default(T), which can't be told apart from a stored default
    /// value.
    /// </summary>
    public T Pop()
    {
        T val;
        Pop(out val);
        return val;
    }

    /// <summary>
    /// The index is relative to head and wraps by modulo, with no check against size.
    /// </summary>
    public T this[int idx]
    {
        get
        {
            return data[(this.head + idx) % data.Length];
        }
    }

    private int NextIndex(int idx)
    {
        if ((idx + 1) >= data.Length)
        {
            return 0;
        }
        return idx + 1;
    }

    private int PrevIndex(int idx)
    {
        if (idx == 0)
        {
            return data.Length - 1;
        }
        return idx - 1;
    }

    /// <summary>
    /// Prints every array slot in storage order, including cleared or unused slots, not in queue
    /// order.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.ToString());
        sb.Append("{ ");
        for (int i = 0; i < data.Length; ++i)
        {
            if (i != 0)
            {
                sb.Append(", ");
            }
            T val = data[i];
            sb.Append(val);
        }
        sb.Append(" }");
        return sb.ToString();
    }

    public T TailValue
    {
        get
        {
            if (size == 0)
            {
                return default(T);
            }
            // PrevIndex steps back from tail to the last pushed slot, wrapping from 0 to the end.
            return data[PrevIndex(tail)];
        }
    }

    public T FrontValue
    {
        get
        {
            if (size == 0)
            {
                return default(T);
            }
            return data[head];
        }
    }
}
