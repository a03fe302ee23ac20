/*
 * Declares a MonoBehaviour whose Start method is empty, so attaching it does nothing at runtime.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using LuaInterface;

namespace cn.sharesdk.unity3d.sdkporter
{
    public class ManagePlatforms : MonoBehaviour
    {
        // Use this for initialization
        void Start() {
            
         }
    }
}
