/*
 * Keeps one lazily created, shared queue of integer event ids with no duplicates; Add appends new
 * ids and Dequeue takes them out oldest first.
 */
using System.Collections.Generic;
using System;

public class LobbyDelayHandle
{
    private static LobbyDelayHandle instance;

    private List<int> eventList = new List<int>();
    public int VictoryCountIn10004;

    public static LobbyDelayHandle Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LobbyDelayHandle();
            }
            return instance;
        }
    }

    public void Clear()
    {
        eventList.Clear();
    }

    public void Add(int eventId)
    {
        // Ids already present are ignored, so adding 5 twice and then dequeuing yields 5 only
        // once.
        if (!eventList.Contains(eventId))
        {
            eventList.Add(eventId);
        }
    }

    public int Count()
    {
        return eventList.Count;
    }

   
    public int Dequeue()
    {
        // Returns 0 when the list is empty, so a stored id of 0 looks the same as an empty list.
        int id = 0;
        if (eventList.Count > 0)
        {
            id = eventList[0];
            // Remove deletes the first match, which is index 0 because ids are unique.
            eventList.Remove(id);
        }
        return id;
    }
}
