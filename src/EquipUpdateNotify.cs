/// <summary>
/// 装备强化与进阶通知
/// </summary>
public class EquipUpdateNotify : NotifyBase<EquipUpdateNotify, EquipUpdateNotify.Listener>
{
    public interface Listener
    {
        void OnEquipmentStrengthen(Equipment oldEquip, Equipment newEquip, PartnerInfo belong);
        void OnEquipmentJinJie(Equipment oldEquip, Equipment newEquip, PartnerInfo belong);
    }

    /// <summary>
    /// Each call wraps the matching Listener method in a lambda handed to NotifyBase.Notify;
    /// DelegateEventHandle.EquipStrengthUpdate is a separate static event carrying the same three
    /// arguments.
    /// </summary>
    public void NotifyEquipmentStrengthen(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        Notify(l => l.OnEquipmentStrengthen(oldEquip, newEquip, belong));
    }

    public void NotifyEquipmentJinJie(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        Notify(l => l.OnEquipmentJinJie(oldEquip, newEquip, belong));
    }
}
