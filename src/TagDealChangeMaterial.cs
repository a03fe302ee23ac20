/*
 * Runs on a day/night switch and swaps this object's shared material to the day or night material.
 * When the matching texture path is non-empty, the texture is loaded through LoaderHelp.LoadAB,
 * and the callback sets it as that material's main texture. The callback skips the update if the
 * renderer has been destroyed by then. Because sharedMaterial is used, the texture change reaches
 * every renderer that shares the material. Shaders on the object are reloaded after each swap.
 */
using UnityEngine;
using com.game.scene;
using com.game;
using com.engine.massload;

public class TagDealChangeMaterial : BaseTagDeal
{
    public Material dayMat;
    public string dayTexPath;
    public Material nightMat;
    public string nightTexPath;

    public override void Excute(DayAndNightType _type)
    {
        var render = this.gameObject.GetComponent<Renderer>();
        if (render != null)
        {
            switch (_type)
            {
                case DayAndNightType.day:
                    render.sharedMaterial = dayMat;
                    if (!string.IsNullOrEmpty(dayTexPath))
                    {
                        LoaderHelp.LoadAB(dayTexPath, (p) =>
                        {
                            if (render != null)
                            {
                                dayMat.mainTexture = p.asset as Texture2D;
                            }
                        }, false, true, null, false, 200);
                    }
                    break;
                case DayAndNightType.night:
                    render.sharedMaterial = nightMat;
                    if (!string.IsNullOrEmpty(nightTexPath))
                    {
                        LoaderHelp.LoadAB(nightTexPath, (p) =>
                        {
                            if (render != null)
                            {
                                nightMat.mainTexture = p.asset as Texture2D;
                            }
                        }, false, true, null, false, 200);
                    }
                    break;
                default:
                    break;
            }
            LuaFramework.Util.ReLoadShader(gameObject);
        }
    }
}
