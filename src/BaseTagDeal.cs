/*
 * Base MonoBehaviour whose virtual Excute takes a DayAndNightType and does nothing.
 */
using UnityEngine;

public class BaseTagDeal : MonoBehaviour {

    public virtual void Excute(DayAndNightType _type)
    {

    }
}
