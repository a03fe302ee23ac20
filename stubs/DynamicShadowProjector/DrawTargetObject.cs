// Stands in for the Dynamic Shadow Projector plug-in's DrawTargetObject (draws a target's renderers into a shadow).
using System.Collections.Generic;
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public enum TextureAlignment { None, TargetAxisX, TargetAxisY, TargetAxisZ }
        public enum UpdateFunction { OnPreCull, LateUpdate, UpdateTransform }
        public struct ReplaceShader { }

        public Transform target;
        public Transform targetDirection;
        public bool renderChildren = true;
        public LayerMask layerMask = -1;
        public TextureAlignment textureAlignment;
        public UpdateFunction updateFunction;
        public bool followTarget = true;
        public Material shadowShader;
        public ReplaceShader[] replacementShaders;

        public bool commandBufferDirty;
        public List<Renderer> drawnRenderers = new List<Renderer>();
        public Material material;

        public void SetCommandBufferDirty()
        {
            commandBufferDirty = true;
        }

        public void UpdateCommandBuffer()
        {
            drawnRenderers.Clear();
            Renderer[] renderers = renderChildren ? target.GetComponentsInChildren<Renderer>() : target.GetComponents<Renderer>();
            foreach (Renderer r in renderers)
            {
                if ((layerMask.value & (1 << r.gameObject.layer)) != 0)
                {
                    drawnRenderers.Add(r);
                }
            }
            commandBufferDirty = false;
        }

        public void UpdateMaterial(Material mat)
        {
            material = mat;
            commandBufferDirty = true;
        }

        public void UpdateTransform()
        {
            if (followTarget)
            {
                transform.position = target.position;
            }
            if (targetDirection != null)
            {
                transform.rotation = targetDirection.rotation;
            }
        }
    }
}
