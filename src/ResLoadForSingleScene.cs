using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Collects the asset names one scene needs from the hero and monster ids placed in heroList and
/// monsterList. Only skill ids are de-duplicated, so asset names can repeat.
/// </summary>
public class ResLoadForSingleScene
{

    private static ResLoadForSingleScene instance;
    /// <summary>
    /// These two lists are inputs and must be filled before GetLists runs. The four string lists
    /// are its output.
    /// </summary>
    public List<int> heroList = new List<int>();
    public List<int> monsterList = new List<int>();
    public List<string> roleModelList = new List<string>();
    public List<string> ceffectList = new List<string>();
    public List<string> audioList = new List<string>();
    public List<string> objList = new List<string>();

    public ResLoadForSingleScene()
    {
    }

    public static ResLoadForSingleScene Instance
    {
        get
        {
            if (ResLoadForSingleScene.instance == null)
            {
                ResLoadForSingleScene.instance = new ResLoadForSingleScene();
            }
            return ResLoadForSingleScene.instance;
        }
    }

    /// <summary>
    /// GetLists only appends, so call this between scenes or the previous scene's assets stay
    /// counted.
    /// </summary>
    public void Clear()
    {
        this.heroList.Clear();
        this.monsterList.Clear();
        this.roleModelList.Clear();
        this.ceffectList.Clear();
        this.audioList.Clear();
        this.objList.Clear();
    }

    /// <summary>
    /// Counts asset names, duplicates included. The id input lists are not counted.
    /// </summary>
    public int GetPreListCount()
    {
        return this.roleModelList.Count + this.ceffectList.Count + this.audioList.Count + this.objList.Count;
    }

    public void GetLists()
    {
        List<int> list = new List<int>();
        foreach (DataHero current in DataCache.HeroList)
        {
            // Only heroes whose id was requested contribute.
            if (-1 < ResLoadForSingleScene.Instance.heroList.FindIndex((int i) => i == current.id))
            {
                // Null, empty and one-character names are skipped.
                if (current.death != null && current.death.Length > 1)
                {
                    ResLoadForSingleScene.Instance.ceffectList.Add(current.death);
                }
                if (current.model != null && current.model.Length > 1)
                {
                    ResLoadForSingleScene.Instance.roleModelList.Add(current.model);
                }
                if (current.attackAudio != null && current.attackAudio.Length > 1)
                {
                    ResLoadForSingleScene.Instance.audioList.Add(current.attackAudio);
                }
                // Skills 5, 0, 5 give the single id 5.
                this.AddInt2List(ref list, current.skill_1);
                this.AddInt2List(ref list, current.skill_2);
                this.AddInt2List(ref list, current.skill_3);
                this.AddInt2List(ref list, current.skill_4);
                this.AddInt2List(ref list, current.skill_5);
                this.AddInt2List(ref list, current.skill_6);
            }
        }
        foreach (DataMonster current2 in DataCache.MonsterList)
        {
            if (-1 < ResLoadForSingleScene.Instance.monsterList.FindIndex((int i) => i == current2.id))
            {
                if (current2.death != null && current2.death.Length > 1)
                {
                    ResLoadForSingleScene.Instance.ceffectList.Add(current2.death);
                }
                if (current2.debut != null && current2.debut.Length > 1)
                {
                    ResLoadForSingleScene.Instance.ceffectList.Add(current2.debut);
                }
                if (current2.model != null && current2.model.Length > 1)
                {
                    ResLoadForSingleScene.Instance.roleModelList.Add(current2.model);
                }
                if (current2.attackAudio != null && current2.attackAudio.Length > 1)
                {
                    ResLoadForSingleScene.Instance.audioList.Add(current2.attackAudio);
                }
                this.AddInt2List(ref list, current2.skill1);
                this.AddInt2List(ref list, current2.skill2);
                this.AddInt2List(ref list, current2.skill3);
                this.AddInt2List(ref list, current2.skill4);
                this.AddInt2List(ref list, current2.skill5);
            }
        }
        // The gathered ids are looked up as skill chains and expanded into their member skill ids.
        // Ids with no chain add nothing.
        List<int> list2 = new List<int>();
        foreach (int i in list)
        {
            DataSkillChain skillChain = DataCache.GetSkillChainById(i);
            if (skillChain != null)
            {
                this.AddInt2List(ref list2, skillChain.skill01);
                this.AddInt2List(ref list2, skillChain.skill02);
                this.AddInt2List(ref list2, skillChain.skill03);
                this.AddInt2List(ref list2, skillChain.skill04);
                this.AddInt2List(ref list2, skillChain.skill05);
                this.AddInt2List(ref list2, skillChain.skill06);
            }
        }
        // Only skills reached through a chain contribute audio and effects.
        foreach (DataSkill current3 in DataCache.SkillList)
        {
            if (list2.Contains(current3.id))
            {
                if (current3.playAudio != null && current3.playAudio.Length > 1)
                {
                    this.audioList.Add(current3.playAudio);
                }
                if (current3.beHitEffect != null && current3.beHitEffect.Length > 1)
                {
                    this.ceffectList.Add(current3.beHitEffect);
                }
                if (current3.effect3 != null && current3.effect3.Length > 1)
                {
                    this.objList.Add(current3.effect3);
                }
            }
        }
    }

    /// <summary>
    /// Ids of zero or below mean no skill. Each id is kept once.
    /// </summary>
    private void AddInt2List(ref List<int> sclist, int scId)
    {
        if (scId > 0 && !sclist.Contains(scId))
        {
            sclist.Add(scId);
        }
    }
}
