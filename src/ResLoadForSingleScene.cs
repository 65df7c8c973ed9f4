/*
 * Builds, for one scene, the lists of asset names to preload. Callers put hero and monster ids
 * into heroList and monsterList on the shared instance, then call GetLists. GetLists reads the
 * cached hero and monster data for those ids and collects their effects, models and attack audio.
 * It then follows their skill-chain ids to skill entries and adds each skill's audio, hit effect
 * and effect3 names. GetPreListCount totals the four name lists, and Clear empties all six lists
 * before the next scene; without Clear, a second GetLists appends again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ResLoadForSingleScene
{

    private static ResLoadForSingleScene instance;
    public List<int> heroList = new List<int>();
    public List<int> monsterList = new List<int>();
    public List<string> roleModelList = new List<string>();
    public List<string> ceffectList = new List<string>();
    public List<string> audioList = new List<string>();
    public List<string> objList = new List<string>();

    public ResLoadForSingleScene()
    {
    }

    /// <summary>
    /// The instance is created on first access. The constructor is public, and GetLists reads ids
    /// and writes hero and monster names through this shared instance, but it writes skill names to
    /// whichever object it is called on.
    /// </summary>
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
    /// Only the four name lists are counted, not the id lists; for example, 3 models, 5 effects, 4
    /// audio names and 1 object give 13.
    /// </summary>
    public int GetPreListCount()
    {
        return this.roleModelList.Count + this.ceffectList.Count + this.audioList.Count + this.objList.Count;
    }

    public void GetLists()
    {
        // Gathers unique positive skill-chain ids from heroes and monsters together, so a chain
        // used by several units is looked up once.
        List<int> chainIds = new List<int>();
        foreach (DataHero hero in DataCache.HeroList)
        {
            // A FindIndex result of -1 means the hero id was not requested, so that hero is
            // skipped.
            if (-1 < ResLoadForSingleScene.Instance.heroList.FindIndex((int i) => i == hero.id))
            {
                // Names shorter than two characters are skipped, and the same check is used for
                // every name below. The names are not checked for duplicates, so two units sharing
                // a model add it twice.
                if (hero.death != null && hero.death.Length > 1)
                {
                    ResLoadForSingleScene.Instance.ceffectList.Add(hero.death);
                }
                if (hero.model != null && hero.model.Length > 1)
                {
                    ResLoadForSingleScene.Instance.roleModelList.Add(hero.model);
                }
                if (hero.attackAudio != null && hero.attackAudio.Length > 1)
                {
                    ResLoadForSingleScene.Instance.audioList.Add(hero.attackAudio);
                }
                this.AddInt2List(ref chainIds, hero.skill_1);
                this.AddInt2List(ref chainIds, hero.skill_2);
                this.AddInt2List(ref chainIds, hero.skill_3);
                this.AddInt2List(ref chainIds, hero.skill_4);
                this.AddInt2List(ref chainIds, hero.skill_5);
                this.AddInt2List(ref chainIds, hero.skill_6);
            }
        }
        foreach (DataMonster monster in DataCache.MonsterList)
        {
            // Unlike heroes, monsters also add a debut effect to ceffectList.
            if (-1 < ResLoadForSingleScene.Instance.monsterList.FindIndex((int i) => i == monster.id))
            {
                if (monster.death != null && monster.death.Length > 1)
                {
                    ResLoadForSingleScene.Instance.ceffectList.Add(monster.death);
                }
                if (monster.debut != null && monster.debut.Length > 1)
                {
                    ResLoadForSingleScene.Instance.ceffectList.Add(monster.debut);
                }
                if (monster.model != null && monster.model.Length > 1)
                {
                    ResLoadForSingleScene.Instance.roleModelList.Add(monster.model);
                }
                if (monster.attackAudio != null && monster.attackAudio.Length > 1)
                {
                    ResLoadForSingleScene.Instance.audioList.Add(monster.attackAudio);
                }
                this.AddInt2List(ref chainIds, monster.skill1);
                this.AddInt2List(ref chainIds, monster.skill2);
                this.AddInt2List(ref chainIds, monster.skill3);
                this.AddInt2List(ref chainIds, monster.skill4);
                this.AddInt2List(ref chainIds, monster.skill5);
            }
        }
        // Second stage: each chain expands to at most six skill ids, again without duplicates or
        // non-positive values.
        List<int> skillIds = new List<int>();
        foreach (int i in chainIds)
        {
            DataSkillChain skillChain = DataCache.GetSkillChainById(i);
            // Chain ids that have no cache entry add nothing.
            if (skillChain != null)
            {
                this.AddInt2List(ref skillIds, skillChain.skill01);
                this.AddInt2List(ref skillIds, skillChain.skill02);
                this.AddInt2List(ref skillIds, skillChain.skill03);
                this.AddInt2List(ref skillIds, skillChain.skill04);
                this.AddInt2List(ref skillIds, skillChain.skill05);
                this.AddInt2List(ref skillIds, skillChain.skill06);
            }
        }
        // Only skills reached through a chain are collected. Skills listed directly on a hero or
        // monster are treated as chain ids, not skill ids.
        foreach (DataSkill skill in DataCache.SkillList)
        {
            if (skillIds.Contains(skill.id))
            {
                if (skill.playAudio != null && skill.playAudio.Length > 1)
                {
                    this.audioList.Add(skill.playAudio);
                }
                if (skill.beHitEffect != null && skill.beHitEffect.Length > 1)
                {
                    this.ceffectList.Add(skill.beHitEffect);
                }
                if (skill.effect3 != null && skill.effect3.Length > 1)
                {
                    this.objList.Add(skill.effect3);
                }
            }
        }
    }

    /// <summary>
    /// Adds the id only if it is positive and not yet present; for example, with [4], the ids 4, 0
    /// and 7 leave [4, 7].
    /// </summary>
    private void AddInt2List(ref List<int> sclist, int scId)
    {
        if (scId > 0 && !sclist.Contains(scId))
        {
            sclist.Add(scId);
        }
    }
}
