/*
 * Relays skill additions and updates through one lazily created shared instance: OnSkillAdd and
 * OnSkillUpdate forward their arguments unchanged to every registered listener, in the order the
 * listeners were added.
 */
using System;
using System.Collections.Generic;

public class SkillNotify
{

    private static SkillNotify instance=null ;

    private List<Listener> lstListener = new List<Listener>(); public SkillNotify() { }

    public static SkillNotify Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SkillNotify();
            }
            return SkillNotify.instance;
        }
    }

    public void AddListener(Listener ls)
    {
        // Registering an already present listener is ignored, so no listener hears the same event
        // twice.
        if (!(this.lstListener.Contains(ls)))
        {
            this.lstListener.Add(ls);
        }
    }

    public void RemoveListener(Listener ls)
    {
        // Removing a listener that was never added leaves the list unchanged.
        this.lstListener.Remove(ls);
    }

    public void OnSkillAdd(Skill skill)
    {
        // Listeners must not register or unregister inside a callback, or the List enumerator
        // throws InvalidOperationException.
        using ( List<Listener>.Enumerator enumerator = this.lstListener.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Listener current = enumerator.Current;
                current.OnSkillAdd(skill);
            }
        }
    }

    public void OnSkillUpdate(Skill oldSkill, Skill newSkill)
    {
        using( List<Listener>.Enumerator enumerator = this.lstListener.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Listener current = enumerator.Current;
                current.OnSkillUpdate(oldSkill, newSkill);
            }
        }
    }

    public interface Listener
    {
        void OnSkillAdd(Skill skill);

        void OnSkillUpdate(Skill oldSkill, Skill newSkill);
    }
}
