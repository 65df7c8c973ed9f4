// The host plays Unity's part for the game (Unity can't run here): it sets the paths, packs the
// tables as the editor would, loads the first scene with that scene's own scripts, and runs frames
// on the engine stand-in's frame clock. The tests boot the game through this same class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameHost
{
    public const string FirstScene = "Start";
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// What Unity's scenes would hold that nothing in the code creates: per scene, the objects and
    /// their scripts ("Name" is an object carrying the script of that name, "Name:A,B" an object
    /// carrying A and B).
    /// </summary>
    public static readonly Dictionary<string, string[]> SceneScripts = new Dictionary<string, string[]>
    {
        { FirstScene, new[] { "GameSystem", "Scene0Test", "Output" } },
        { Global.LobbyScene, new[] { "UILobby", "UIManager", "SystemTip", "WorldTips", "UIOnlineSumTime" } },
        { Global.FightScene, new[] { "UIManager", "SystemTip", "Main Camera:Camera,FollowTarget,CameraShake" } },
    };

    /// <summary>
    /// What the prefabs hold that the code depends on and no placeholder rule gives (DESIGN.md,
    /// "Placeholders"), keyed "Type.field": the length of an array or list that the code indexes or
    /// counts on, or its elements' paths; the path of the object that a field points at; a value by
    /// object name; for a field that the code fills itself from children, those children's paths.
    /// </summary>
    public static readonly Dictionary<string, string> PrefabLayout = new Dictionary<string, string>
    {
        { "UIVip.m_StateSprites", "3" },
        { "UIAccomplishment.toggles", "Toggle1,Toggle2,Toggle3" },
        { "UIAccomplishment.contents", "List1/Content,List2/Content,List3/Content" },
        { "UIBag.mTabs", "3" },
        { "JiuGuanItem.flagSprites", "2" },
        { "RoleAttrAndSkill.mSkillGrids", "5" },
        { "RoleEquipBase.mEquipGrids", "4" },
        { "EquipGrid.mBelongTo", "mEquipScript" },
        { "CailiaoSelectDlg.mBelongTo", "mTabPanel" },
        { "RoleEquipStrengthNew.mCLGrids", "4" },
        { "RoleEquipJinJie.mEquipIconSrc", "mEquipIconSrc,mEquipIconSrc/effect" },
        { "RoleEquipJinJie.mCailiaoIcon", "mCailiaoIcon,mCailiaoIcon/effect" },
        { "RoleEquipJinJie.mEquipIconDes", "mEquipIconDes,mEquipIconDes/effect" },
        { "RoleEquipJinJie.mEquipJinJieFullSpt", "mTabPanel/mEquipJinJieFullSpt" },
        { "RoleSkillUpgrade.mSkillUpItems", "5" },
        { "UIRecharge.mTabItems", "2" },
        { "UIRecharge.mGoldIcons", "5" },
        { "UIRecharge.mDiamondIcons", "5" },
        { "UILottery.roulettes", string.Join(",", Enumerable.Range(1, 14).Select(i => "Item_" + i)) },
        { "UILottery.uiLotteryRewardBoxes", "Box1,Box2,Box3,Box4" },
        { "UILotteryRewardBox.mBoxId", "Box1=1,Box2=2,Box3=3,Box4=4" },
        { "UI7DaysMark.mDayItems", "7" },
        { "SDaysItem.mTitleSprites", "7" },
        { "SDaysItem.mGainStateSprites", "3" },
        { "SDaysItem.mGainStateBgSprites", "3" },
        { "UIMarkPop.m_TitleSprites", "7" },
        { "UIRechargeActivity.mActivityList", "JSJueXing,BuffGift,EquipGift" },
        { "RechargeActivityItem.mType", "JSJueXing=JSJueXing,BuffGift=BuffGift,EquipGift=EquipGift" },
        { "FunctionBottom.enters", "mRoleBtn,mStrengthBtn,mSkillBtn,mJinJieBtn,mAccomplishmentBtn" },
        { "FunctionBottom.locations", "5" },
        { "FuncEnter.mFunctionType", "mRoleBtn=Role,mStrengthBtn=EquipStrength,mSkillBtn=Skill,mJinJieBtn=EquipJinjie,mAccomplishmentBtn=Accomplishment" },
        { "FunctionTopLeft.m_ShishiEquipBtn", "JSEquipBtn" },
        { "FunctionTopLeft.m_BianNvBtn", "BianNvBtn" },
        { "FunctionTopLeft.m_ZhaoXinBtn", "ZhaoXinBtn" },
        { "FunctionTopLeft.m_OneYuanBtn", "OneBtn" },
        { "FunctionTopLeft.m_BuffBtn", "BuffBtn" },
        { "FunctionTopLeft.m_XianshiBtn", "XianShiBtn" },
        { "FunctionTopLeft.m_ChaoZhiBtn", "ChaoZhiBtn" },
        { "FunctionTopLeft.m_OnlineBtn", "onlineGiftBtn" },
        { "FunctionTopLeft.m_FirstRechargeBtn", "FirstRecharge" },
        // Stage select and lineup: a sprite per chapter (the tables hold chapter 0), degrees 0..2, three
        // stars, at most two drops a stage; the lineup panel sits under its window and starts the fight there.
        { "UIFBSelect.mChapterSprites", "1" },
        { "UIFBSelect.m_Stars", "3" },
        { "UIFBSelect.m_StarConditions", "3" },
        { "UIFBSelect.mDropGrids", "2" },
        { "SelectItem.mDegreeSprites", "3" },
        { "SelectItem.mStars", "3" },
        { "SelectItem.mStarSprites", "2" },
        { "ChuzhanItemNew.mSprites", "3" },
        { "HeroSelect.m_Parent", ".." },
        { "ActFbModeSelItem.m_Sprites", "3" },
        { "UIActFbSel.m_TitleSprite", "3" },
        { "UIActFbSel.m_DropGrids", "2" },
        // Battle screen: a button per EnumUKeyMap key, a head per lineup slot, the three battle props, a bar
        // per boss hp line (three), three stars, the items a stage's monsters drop (at most two kinds).
        { "BattleUISkill.mSkillBtns", "6" },
        { "ChoosenBar.mChoosenHead", "3" },
        { "BuffPanel.mBuffItems", "3" },
        { "ProgressForBoss.mLineSprites", "3" },
        { "UIBattle.mVictoryDlgNew", "Victory3Stars" },
        { "UIWinStar.fireList", "3" },
        { "UIWinStar.starList", "3" },
        { "UIVictory3Stars.m_Stars", "3" },
        { "UIVictory3Stars.m_StarConditions", "3" },
        { "UIVictory3Stars.m_HeroDisplays", "3" },
        { "UIVictory3Stars.m_Grids", "2" },
    };

    /// <summary>
    /// Starts the game as Unity would open its first scene. Packs res.db and res1.db from the
    /// tables when they are missing (the editor's DataSource.zipAllData).
    /// </summary>
    public static void Boot()
    {
        FrameClock.Reset();
        foreach (var item in PrefabLayout)
        {
            Placeholders.Layout[item.Key] = item.Value;
        }
        if (!File.Exists(Application.streamingAssetsPath + "/res.db"))
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            DataSource.zipAllData();
        }
        FrameClock.Scenes.Clear();
        FrameClock.Scenes.AddRange(SceneScripts.Keys);
        FrameClock.SceneLoaded -= PlaceSceneScripts;
        FrameClock.SceneLoaded += PlaceSceneScripts;
        Application.LoadLevel(FirstScene);
    }

    static void PlaceSceneScripts(string scene, int index)
    {
        string[] entries;
        if (!SceneScripts.TryGetValue(scene, out entries))
        {
            return;
        }
        foreach (string entry in entries)
        {
            string[] parts = entry.Split(':');
            GameObject go = GameObject.Find(parts[0]);
            foreach (string script in (parts.Length > 1 ? parts[1] : parts[0]).Split(','))
            {
                Type type = FindType(script);
                if (type == typeof(Camera))
                {
                    go.tag = "MainCamera";
                }
                go.AddComponent(type);
            }
        }
    }

    static Type FindType(string name)
    {
        return typeof(GameSystem).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
    }

    /// <summary>
    /// Runs frames until the condition holds or the limit is reached; true when it holds.
    /// </summary>
    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return true;
            }
            FrameClock.Step(FrameTime);
        }
        return done();
    }

    public static bool InLobby()
    {
        Client client = GameSystem.Instance == null ? null : GameSystem.Instance.mClient;
        return client != null && client.mCurrentGameMode is LobbyMode && UILobby.Instance != null;
    }

    /// <summary>
    /// Enters a stage's battle as the stage window's start button does.
    /// </summary>
    public static void EnterStage(int id)
    {
        ToolUtility.ChangeScene(id, Global.FightScene, "Loading");
    }

    /// <summary>
    /// The battle is over once the mode has ended it (victory or timeout) or its heroes are all dead.
    /// </summary>
    public static bool BattleOver()
    {
        Client client = GameSystem.Instance.mClient;
        BattleMode battle = client.mCurrentGameMode as BattleMode;
        return battle != null && battle.GetGameScene() != null
            && (battle.mState == BattleMode.State.End
                || client.mRoleManager.GetAllPartnersInBattle().Count > 0 && client.mRoleManager.GetPartnerAliveCount() <= 0);
    }
}
