/*
 * Holds chat data. ChatMessageInfo wraps a received talk message with its tooltip and timing
 * fields. FriendInfo keeps a friend's recent messages in a CircularBuffer sized by ChatManager's
 * MaxMessages. CircularBuffer is a fixed-capacity ring that overwrites its oldest item once full
 * and can read items newest-first or oldest-first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Proto;

public class ChatMessageInfo
{
    public Proto_SC_TalkEx talk;
    public int messagetype;
    public Proto_SC_ToolTip tooltip;
    public int instanceId;
    public int timeRecord;
    public bool isTimeRecordMessage;
    public Proto_AttachInfo Attach(int index)
    {
        // A null attachment list or an index past its end gives null instead of throwing.
        if (talk.Attach == null || index >= talk.Attach.Count)
        {
            return null;
        }

        return talk.Attach[index];
    }
}

public class FriendInfo
{
    public Proto_PlayerInfo player;
    public CircularBuffer<ChatMessageInfo> FriendMessage = new CircularBuffer<ChatMessageInfo>(Manager<ChatManager>.Instance.MaxMessages);
}
public class CircularBuffer<T>
{
    private readonly List<T> buffer;
    private int currentIndex;
    private readonly int capacity;
    private int count;

    public int Count
    {
        get
        {
            return count;
        }
    }

    public CircularBuffer(int capacity)
    {
        this.capacity = capacity;
        // The list is pre-filled with capacity default entries so Add can assign by index.
        this.buffer = new List<T>(new T[capacity]);
        this.currentIndex = 0;
        this.count = 0;
    }

    /// <summary>
    /// Only the counters reset; old items stay in the list until new adds overwrite them.
    /// </summary>
    public void Clear()
    {
        this.currentIndex = 0;
        this.count = 0;
    }

    public void Add(T item)
    {
        this.buffer[this.currentIndex] = item;
        // Example with capacity 3: adding a, b, c, d leaves [d, b, c] with currentIndex 1 and
        // count 3.
        this.currentIndex = (this.currentIndex + 1) % this.capacity;

        if (this.count < this.capacity)
        {
            this.count++;
        }
    }

    public T Get(int index)
    {
        if (index < 0 || index >= this.capacity)
        {
            throw new System.IndexOutOfRangeException();
        }

        // Index 0 is the newest item: with [d, b, c] and currentIndex 1, Get(0) reads slot 0 (d)
        // and Get(2) reads slot 1 (b); the bound is capacity, not count, so unfilled slots return
        // default.
        int adjustedIndex = (this.currentIndex + this.capacity - 1 - index) % this.capacity;
        return this.buffer[adjustedIndex];
    }

    public IEnumerable<T> GetAllItems()
    {
        int allItemCount = this.count < this.capacity ? this.count : this.capacity;
        for (int i = 0; i < allItemCount; i++)
        {
            int index = (this.currentIndex + this.capacity - 1 - i) % this.capacity;
            yield return this.buffer[index];
        }
    }
    /// <summary>
    /// Before the ring is full, items run from slot 0 in insertion order; once full, they start at
    /// currentIndex, the oldest, so [d, b, c] yields b, c, d.
    /// </summary>
    public IEnumerable<T> GetAllItemsFromOldToNew()
    {
        int allItemCount = this.count < this.capacity ? this.count : this.capacity;
        for (int i = 0; i < allItemCount; i++)
        {
            if (this.count < this.capacity)
            {
                yield return this.buffer[i];
            }
            else
            {
                int index = (this.currentIndex + i) % this.capacity;
                yield return this.buffer[index];
            }
        }
    }
}
