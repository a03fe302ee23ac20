/*
 * Keeps this object active only while the current type equals the configured type.
 */
using UnityEngine;

public class TagDealVisiable : BaseTagDeal
{
    public DayAndNightType type = DayAndNightType.day;

    public override void Excute(DayAndNightType _type)
    {
        gameObject.SetActive(_type == type);
    }
}
