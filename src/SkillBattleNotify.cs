/*
 * Broadcasts battle skill events through one shared, lazily created instance: callers register
 * with AddListener, and each Notify method passes the skill chain and current skill to every
 * listener in registration order.
 */
using System;
using System.Collections.Generic;

public class SkillBattleNotify
{
    /// <summary>
    /// Created on first read of Instance, but the public constructor still allows separate
    /// instances, each with its own listener list.
    /// </summary>
    private static SkillBattleNotify instance=null ;
    private List<Listener> listeners = new List<Listener>(); public SkillBattleNotify() { }

    public static SkillBattleNotify Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SkillBattleNotify();
            }
            return SkillBattleNotify.instance;
        }
    }

    public void AddListener(Listener ls)
    {
        // Contains compares with Equals, so a listener added twice stays a single entry and is
        // called once per event.
        if (!(this.listeners.Contains(ls)))
        {
            this.listeners.Add(ls);
        }
    }

    public void RemoveListener(Listener ls)
    {
        this.listeners.Remove(ls);
    }

    public void NotifySkillStart(SkillChain sc, Skill curS)
    {
        // Callbacks must not add or remove listeners, because the List enumerator then throws
        // InvalidOperationException on the next MoveNext.
        using( List<Listener>.Enumerator enumerator = this.listeners.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Listener current = enumerator.Current;
                current.OnSkillStart(sc, curS);
            }
        }
    }

    public void NotifySkillForceEnd(SkillChain sc, Skill curS)
    {
        using( List<Listener>.Enumerator enumerator = this.listeners.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Listener current = enumerator.Current;
                current.OnSkillForceEnd(sc, curS);
            }
        }
    }

    public interface Listener
    {
        void OnSkillForceEnd(SkillChain sch, Skill psk);

        void OnSkillStart(SkillChain sch, Skill psk);
    }
}
