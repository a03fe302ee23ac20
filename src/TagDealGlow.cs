/*
 * Turns a glow camera on for one chosen type and moves the listed objects onto the "Glow11" layer.
 * For the other type it turns the camera off and puts each object back on its recorded layer.
 */
using UnityEngine;
using Glow11;

public class TagDealGlow : BaseTagDeal
{
    public Glow11.Glow11 glow_com;
    public DayAndNightType type = DayAndNightType.night;
    public System.Collections.Generic.List<GameObject> obj_list = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Original layers, recorded in Awake in the same order as obj_list; restoring depends on
    /// obj_list keeping that order and length.
    /// </summary>
    System.Collections.Generic.List<int> obj_layer_list = new System.Collections.Generic.List<int>();

    private void Awake()
    {
        obj_layer_list = new System.Collections.Generic.List<int>();
        for (int i = 0; i < obj_list.Count; i++)
        {
            this.obj_layer_list.Add(this.obj_list[i].layer);
        }
        if(this.glow_com != null)
        {
            this.glow_com.gameObject.SetActive(false);
        }
    }

    public override void Excute(DayAndNightType _type)
    {
        if (this.glow_com == null)
        {
            return;
        }
        // With no objects to highlight, the glow object is destroyed, so later calls stop at the
        // null check.
        if (this.obj_list.Count <= 0)
        {
            GameObject.Destroy(this.glow_com.gameObject);
            return;
        }
        var gCamera = this.glow_com.GetComponent<Camera>();
        gCamera.gameObject.SetActive(_type == this.type);
        var camera = Camera.main;
        if (camera == null || camera == gCamera)
        {
            return;
        }
        if (_type == this.type)
        {
            if (gCamera.GetComponent<SameCamera>() == null)
            {
                gCamera.gameObject.AddComponent<SameCamera>();
            }
            // Puts the glow camera two below the main camera in depth, so it renders first; for
            // example, a main depth of 0 gives -2.
            gCamera.depth = camera.depth - 2;
            for (int i = 0; i < this.obj_list.Count; i++)
            {
                this.obj_list[i].layer = LayerMask.NameToLayer("Glow11");
            }
        }
        else
        {
            for (int i = 0; i < this.obj_list.Count; i++)
            {
                this.obj_list[i].layer = obj_layer_list[i];
            }
        }
    }
}
