/*
 * Enables the required Rotate component only while the current type equals the configured type,
 * and disables it otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(Rotate))]
public class TagDealRotate : BaseTagDeal
{
    private Rotate com;
    public DayAndNightType type = DayAndNightType.day;

    public override void Excute(DayAndNightType _type)
    {
        if(this.com == null)
        {
            this.com = this.gameObject.GetComponent<Rotate>();
        }
        this.com.enabled = (_type == this.type);
    }
}
