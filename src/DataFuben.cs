/// <summary>
/// 副本表 fuben 的一行
/// </summary>
public class DataFuben
{
    public int id;
    public string name;
    public string des;
    public string icon;
    public string model;           // 地图
    public string bgm;
    public int fbType;             // 0 主线 其他为 FBType
    public int chapter;            // 主线章节, 从0开始; -1 为不在章节内
    public int degree;
    public int difficulty;
    public bool shiwan;            // 试玩关
    public int time;               // 限时(秒)
    public int star2;              // 二星: 通关时间不超过
    public int star3;              // 三星: 死亡次数不超过
    public int firstBlood;         // 首胜钻石
    public string dropItems;       // "id,数量;id,数量"
    public int nextId;
    public int unlockId;           // 活动副本: 通关此关后解锁
    public string unlockDes;
    public int startDrama;
    public int endDrama;
    public int group1;             // 怪物组
    public int group2;
    public int group3;
    public int group4;
    public int group5;
    public int pos1;               // 怪物组触发位置
    public int pos2;
    public int pos3;
    public int pos4;
    public int pos5;
}
