/*
 * Grants heroes whose unlock condition matches a game event. Each call scans the cached hero
 * table: a hero of the fb resource type is gained when the passed fb id equals its resourceData,
 * and a hero of the mark type when the daily mark count equals it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroManager
{
    /// <summary>
    /// Created on first access to Instance; the private constructor makes Instance the only way to
    /// get one.
    /// </summary>
    static HeroManager instance;

    private HeroManager() { }

    public static HeroManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HeroManager();
            }
            return instance;
        }
    }


    /// <summary>
    /// Empty; nothing has to be set up before the event methods are called.
    /// </summary>
    public void Init()
    {
    }



    /// <summary>
    /// Several heroes can match one fb; each is gained, saved and announced through BuyHeroNotify
    /// separately.
    /// </summary>
    public void OnFbPassed(int fbId)
    {
        Dictionary<int, DataHero> allHero = DataCache.GetAllHeros();
        foreach (var pair in allHero)
        {
            if (pair.Value.resourceType == (int)HeroResourceType.Fb)
            {
                if (fbId == pair.Value.resourceData)
                {
                    GameBrain.Instance.GainHero(pair.Value.id);
                    PlayerSelf.Instance.Save();
                    DelegateEventHandle.BuyHeroNotify(pair.Value.id, true);
                }
            }
        }
    }

    public void OnDaliyMark(int count)
    {
        Dictionary<int, DataHero> allHero = DataCache.GetAllHeros();
        foreach (var pair in allHero)
        {
            if (pair.Value.resourceType == (int)HeroResourceType.Mark)
            {
                // The comparison is an exact match, so a hero needing 7 marks is granted only on
                // the call with count 7, not on later counts.
                if (count == pair.Value.resourceData)
                {
                    GameBrain.Instance.GainHero(pair.Value.id);
                    PlayerSelf.Instance.Save();
                    DelegateEventHandle.BuyHeroNotify(pair.Value.id, true);
                }
            }
        }
    }
}
