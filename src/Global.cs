/// <summary>
/// 全局常量与开关
/// </summary>
public class Global
{
    #region 开关
    /// <summary>
    /// These switches are static and writable, so any code can change them at runtime. Nothing here
    /// stores them.
    /// </summary>
    public static OperatorType operatorType = OperatorType.Default;   // 运营商, SDK 查询后写入
    public static bool TDSwitch = false;           // 统计开关, 玩家数据初始化后打开
    public static bool HealthTip = false;          // 启动时显示健康游戏忠告
    public static bool BGMSwitch = true;           // 背景音乐
    public static bool OpenNextSwitch = true;      // 选关界面显示下一未开启关卡
    public static bool NewJiFeiSwitch = true;      // 新计费: 礼包用钻石购买, 钻石不足再充值
    public static bool ShowBuyDlg = true;          // 大厅弹出购买提示
    public static bool is360 = false;
    public static bool isAnZhi = false;
    public static bool isGuoPan = false;
    public static bool isLogin = false;
    public static bool isShowAbout = false;
    public static string apkVersionName = "1.0.0";
    public static float TimeScale = 1f;            // 游戏自己记录的时间缩放(暂停时为0)
    #endregion

    #region 场景、标签、层
    public const string LobbyScene = "Lobby";
    public const string FightScene = "Fight";
    public const string PlayerTag = "Player";
    public const string EnemyTag = "Enemy";
    public const string GhostTag = "Ghost";
    public const string PlayerLayer = "Player";
    public const string EnemyLayer = "Enemy";
    #endregion

    #region UI
    /// <summary>
    /// The prefab path ends in a slash, so a window name can be appended directly, as in "UI/" +
    /// name.
    /// </summary>
    public const string UIRoot = "UIRoot";
    public const string UIFixedRoot = "FixedRoot";
    public const string UINormalRoot = "NormalRoot";
    public const string UIPopupRoot = "PopupRoot";
    public const string UIPrefabPath = "UI/";
    #endregion

    #region 事件名
    /// <summary>
    /// Event names are plain strings; a sender and a receiver match only if both use the same
    /// constant.
    /// </summary>
    public const string DoubleClick = "DoubleClick";
    public const string TouchPosition = "TouchPosition";
    public const string BaPingTouch = "BaPingTouch";
    public const string JoystickMove = "JoystickMove";
    #endregion

    #region 表中的键与id
    public const string FightTimeout = "FightTimeout";     // define 表
    public const string MaxEnemyCount = "MaxEnemyCount";   // define 表
    /// <summary>
    /// DefPartId and ShenPanId hold the same value, 10002, but they are separate constants:
    /// changing one leaves the other unchanged.
    /// </summary>
    public const int DefPartId = 10002;         // 新玩家的初始英雄(审判)
    public const int JSId = 10001;              // 剑圣
    public const int ShenPanId = 10002;         // 审判
    public const int BianNId = 10004;           // 变女武
    public const int ZhaoXId = 10005;           // 招馨
    public const int ReviveBuffId1004 = 1004;   // 复活后无敌
    public const int ReviveBuffId1005 = 1005;   // 复活后攻击加成
    #endregion

    #region 上限与数值
    /// <summary>
    /// 99,999,999 fits within an int, whose maximum is 2,147,483,647. DiamondMax is ten times
    /// smaller.
    /// </summary>
    public const int GoldMax = 99999999;
    public const int DiamondMax = 9999999;
    public const int HeroMaxLevel = 60;
    public const int EnergyMax = 100;
    /// <summary>
    /// With 3 heroes in the lineup and 4 items each, at most 12 items are equipped across the
    /// lineup.
    /// </summary>
    public const int MaxPartnerCount = 3;       // 出战英雄数
    public const int PartnersEquipNum = 4;      // 每个英雄的装备数
    public const int MaxLuckNum = 60;           // 幸运值上限
    public const int ReviveGoodsNeed = 20;      // 复活所需钻石
    public const int RolatePriceOnce = 30;      // 抽奖一次钻石
    /// <summary>
    /// The multi price is 135 diamonds, against 5 × 30 = 150 for five single draws, which saves 15.
    /// </summary>
    public const int RolatePriceMulti = 135;    // 抽奖五次钻石
    public const int RolateRewardGold = 1000;   // 每次抽奖赠送金币
    public const float PlayerSpurtDistance = 6f;
    #endregion

    #region 文字
    public const string HPName = "生命";
    public const string AttackName = "攻击";
    public const string DefenseName = "防御";
    public const string CritName = "暴击";
    public const string MissFlag = "闪避";
    public const string CritFlag = "暴击";
    public const string WanFlag = "万";
    public const string DaoJu = "道具";
    public const string CaiLiao = "材料";
    public const string TuZhi = "图纸";
    /// <summary>
    /// Each color is eight hex digits in red, green, blue, alpha order with full alpha; GreenFlag
    /// is pure opaque green. The strings have no leading #.
    /// </summary>
    public const string WhiteFlag = "FFFFFFFF";
    public const string GreenFlag = "00FF00FF";
    public const string BlueFlag = "0099FFFF";
    public const string PurpleFlag = "CC00FFFF";
    public const string ChongzhiTip1 = "充值";
    public const string ChongzhiTip2 = "360币充值";
    public const string ChongzhiTip3 = "安智币充值";
    public const string NoHero = "尚未拥有该英雄";
    public const string NoHeroSelect = "请选择出战英雄";
    public const string ShangZhenTip = "还有空的出战位置，确定出战吗？";
    /// <summary>
    /// These are string.Format patterns: {0} is the diamond price and {1} the hero or buff name.
    /// </summary>
    public const string HeroBuyTip1 = "花费{0}钻石招募{1}？";
    public const string BuffBuyTip1 = "花费{0}钻石购买{1}？";
    public const string BuffOnceInBattle = "每场战斗只能使用一次";
    public const string BuffSameType = "已有同类效果";
    public const string NoEnoughEnergy = "能量不足";
    public const string NoFbSelect = "请选择关卡";
    public const string ActFbLocked = "该副本尚未开启";
    public const string ActFbNoCount = "今日挑战次数已用完";
    public const string UngetJS = "尚未获得英雄 剑圣";
    public const string HasJuexing = "剑圣已经觉醒";
    public const string LevelNotEnoughToUse = "等级不足，无法使用";
    public const string StrengthenError1 = "强化材料不足";
    public const string StrengthenError3 = "装备已达到最大等级";
    public const string StrengthenError4 = "装备等级不能超过英雄等级";
    public const string JinJieError1 = "进阶材料不足";
    #endregion
}
