/*
 * Exposes the first initialised instance statically, along with the main camera and the NGUI-layer
 * camera. Init may run more than once, and each call refreshes both cameras.
 */
using UnityEngine;

public class CameraMgr : MonoBehaviour
{
    public static CameraMgr Instance;

    public Camera MainCamera;
    public Camera UICamera;

    public void Init()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        MainCamera = Camera.main;
        UICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
    }

    void Start()
    {
        Init();
    }
}
