// Stands in for the Dynamic Shadow Projector plug-in's DrawTargetObject, a renderer plug-in: a plain stand-in that
// keeps the fields its binding reads and writes, and records each method call in calls.
using System.Collections.Generic;
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public enum TextureAlignment { }
        public enum UpdateFunction { }
        public struct ReplaceShader { }

        public Transform target;
        public Transform targetDirection;
        public bool renderChildren;
        public LayerMask layerMask;
        public TextureAlignment textureAlignment;
        public UpdateFunction updateFunction;
        public bool followTarget;
        public Material shadowShader;
        public ReplaceShader[] replacementShaders;

        public List<string> calls = new List<string>();

        public void SetCommandBufferDirty()
        {
            calls.Add("SetCommandBufferDirty");
        }

        public void UpdateCommandBuffer()
        {
            calls.Add("UpdateCommandBuffer");
        }

        public void UpdateMaterial(Material mat)
        {
            calls.Add("UpdateMaterial " + mat.name);
        }

        public void UpdateTransform()
        {
            calls.Add("UpdateTransform");
        }
    }
}
