/*
 * Holds two baked lighting snapshots for a scene, one for day and one for night, and applies
 * either one at runtime. ExportData copies the pair into a new SceneDayAndNight under the
 * "mapdata/day_and_night" object. It then matches renderers from the "map" hierarchy to the copied
 * entries by position and gathers tag components. Switch pushes the chosen snapshot's lightmaps,
 * probes, per-renderer lightmap placement, ambient light and reflection settings into Unity, then
 * runs every gathered tag component. StaticBatching reads the renderer queue and the type that
 * Switch stored, so it must come after Switch; SetLightMap and SetLightProbes fill empty slots,
 * and ReleaseLightMap unloads textures on destroy.
 */
using UnityEngine;
using UnityEngine.Rendering;

using System.Collections;
using System.Collections.Generic;

public class SceneDayAndNight : MonoBehaviour
{
    /// <summary>
    /// Pairs the day and night snapshots with a name; Switch and StaticBatching act only when that
    /// name equals SceneParser.Instance.AssetsId.
    /// </summary>
    [System.Serializable]
    public class DayDayAndNightData
    {
        public DayAndNightSceneData dayData;
        public DayAndNightSceneData nightData;
        public string name;

        /// <summary>
        /// Returns true only when both snapshots exist, their renderer lists have equal length, and
        /// the names match at every index. Pairing is purely by position, so a reordered list
        /// fails. On a length mismatch it logs either the first differing name in the shared prefix
        /// or the last shared element, and returns false either way. Example: day has 5 entries and
        /// night has 4, all four shared names equal; the loop reaches i = 3 and logs that element.
        /// </summary>
        public bool CheckData()
        {
            if (dayData == null || nightData == null)
            {
                Debug.LogError(@"data is null");
                return false;
            }
            if(dayData.rendererInfoList.Count != nightData.rendererInfoList.Count)
            {
                Debug.LogError(string.Format("两边渲染元素数目不对应,day:{0} night:{1}"
                    , dayData.rendererInfoList.Count
                    , nightData.rendererInfoList.Count));
                // Only the first min(day, night) entries exist on both sides; i + 1 makes the
                // logged position one-based.
                int count = Mathf.Min(dayData.rendererInfoList.Count, nightData.rendererInfoList.Count);
                for (int i = 0; i < count; i++)
                {
                    string dayName = dayData.rendererInfoList[i].rendererName;
                    string nightName = nightData.rendererInfoList[i].rendererName;

                    if (dayName != nightName)
                    {
                        Debug.LogError(string.Format("不对应元素,day:{0} night:{1},编号:{2}", 
                            dayName,
                            nightName,
                            i + 1));
                        break;
                    }
                    else if (i == count - 1)
                    {
                        Debug.LogError(string.Format("元素Name:{0},day:{1} night:{2}",
                            dayName,
                            dayData.rendererInfoList[i].rendererName,
                            nightData.rendererInfoList[i].rendererName));
                    }
                }
                return false;
            }
            // The counts are equal here, so indexing the night list with the day bound stays in
            // range.
            for (int i = 0; i < dayData.rendererInfoList.Count; i++)
            {
                string dayName = dayData.rendererInfoList[i].rendererName;
                string nightName = nightData.rendererInfoList[i].rendererName;
                if (dayName != nightName)
                {
                    Debug.LogError(string.Format("两边渲染元素不对应,day:{0} night:{1}", dayName, nightName));
                    return false;
                }
            }
            return true;
        }

        public void ExportDayData()
        {
            ExportData(DayAndNightType.day);
        }

        public void ExportNightData()
        {
            ExportData(DayAndNightType.night);
        }

        /// <summary>
        /// Replaces any "day_and_night" child of the root "mapdata" object, creating that root if
        /// it is absent, with a fresh node carrying a new SceneDayAndNight. The snapshots are
        /// copied through the copy constructor, so the exported component gets its own lists. The
        /// name and the starting type are set last.
        /// </summary>
        public void ExportData(DayAndNightType type)
        {
            GameObject mapdataRoot = GameObject.Find("mapdata");
            if (mapdataRoot == null)
            {
                mapdataRoot = new GameObject("mapdata");
                mapdataRoot.transform.parent = null;
            }
            Transform oldDNTr = mapdataRoot.transform.FindChild("day_and_night");
            if (oldDNTr != null)
            {
                // DestroyImmediate removes the old node at once, before a node with the same name
                // is created, so a later FindChild finds the new one.
                GameObject.DestroyImmediate(oldDNTr.gameObject);
            }
            GameObject DNNode = new GameObject("day_and_night");
            DNNode.transform.SetParent(mapdataRoot.transform);
            DNNode.transform.SetAsLastSibling();
            var sceneDN = DNNode.AddComponent<SceneDayAndNight>();

            sceneDN.data = new DayDayAndNightData();
            sceneDN.data.dayData = new DayAndNightSceneData(dayData);
            sceneDN.data.nightData = new DayAndNightSceneData(nightData);
            // Rebinding happens on the copies; it needs a "map" object in the scene and keeps the
            // copied renderer references if the counts differ.
            sceneDN.data.dayData.RefreshRender();
            sceneDN.data.nightData.RefreshRender();

            // The copy constructor does not carry tagComs over, so both lists are rebuilt here
            // from the loaded objects.
            sceneDN.data.dayData.RefreshTagComponents(DayAndNightType.day);
            sceneDN.data.nightData.RefreshTagComponents(DayAndNightType.night);

            sceneDN.data.name = this.name;
            sceneDN.type = type;
        }
    }

    /// <summary>
    /// One lighting snapshot: lightmap textures and their load paths, light probes, each renderer's
    /// baked lightmap placement, ambient and reflection settings, and the tag components to run on
    /// a switch.
    /// </summary>
    [System.Serializable]
    public class DayAndNightSceneData
    {
        public List<Texture2D> lightMapList = new List<Texture2D>();
        public List<string> lightMapPathList = new List<string>();

        public LightProbes lightProbes;
        public string lightProbesPath = string.Empty;

        [System.Serializable]
        public class RendererInfo
        {
            public Renderer renderer;
            public int lightmapIndex;
            public Vector4 lightmapOffsetScale;
            public string rendererName;

            public RendererInfo() { }

            /// <summary>
            /// Only the baked lightmap index, scale/offset and object name are captured; the
            /// renderer field stays null until RefreshRender assigns it.
            /// </summary>
            public RendererInfo(Renderer _renderer)
            {
                renderer = null;
                lightmapIndex = _renderer.lightmapIndex;
                lightmapOffsetScale = _renderer.lightmapScaleOffset;
                rendererName = _renderer.gameObject.name;
            }
        }
        public List<RendererInfo> rendererInfoList = new List<RendererInfo>();

        public AmbientMode ambientMode = AmbientMode.Custom;

        public Color ambientColor = Color.white;
        public float ambientIntensity = 1.7f;
        public SphericalHarmonicsL2 ambientProbe;

        public DefaultReflectionMode reflectionMode = DefaultReflectionMode.Custom;
        public int reflectionResolution = 128;
        public int reflectionBounces = 1;
        public float reflectionIntensity = 1.0f;

        public List<BaseTagDeal> tagComs = new List<BaseTagDeal>();

        public DayAndNightSceneData() { }

        /// <summary>
        /// Builds new lists that hold the same textures and paths, and copies each RendererInfo
        /// field by field so that edits to the copy's entries leave the source alone. A null source
        /// leaves every default in place.
        /// </summary>
        public DayAndNightSceneData( DayAndNightSceneData data)
        {
            if (data != null)
            {
                lightMapList = new List<Texture2D>(data.lightMapList);
                lightMapPathList = new List<string>(data.lightMapPathList);
                lightProbes = data.lightProbes;
                lightProbesPath = data.lightProbesPath;
                rendererInfoList = new List<RendererInfo>();
                for (int i = 0, len = data.rendererInfoList.Count; i < len; i++)
                {
                    var temp = new RendererInfo();
                    temp.renderer = data.rendererInfoList[i].renderer;
                    temp.lightmapIndex = data.rendererInfoList[i].lightmapIndex;
                    temp.lightmapOffsetScale = data.rendererInfoList[i].lightmapOffsetScale;
                    temp.rendererName = data.rendererInfoList[i].rendererName;
                    rendererInfoList.Add(temp);
                }
                ambientMode = data.ambientMode;
                ambientColor = data.ambientColor;
                ambientIntensity = data.ambientIntensity;
                ambientProbe = data.ambientProbe;
                reflectionMode = data.reflectionMode;
                reflectionResolution = data.reflectionResolution;
                reflectionBounces = data.reflectionBounces;
                reflectionIntensity = data.reflectionIntensity;
            }
        }

        /// <summary>
        /// Collects the MeshRenderers under each direct child of "map", inactive ones included, in
        /// hierarchy order, and skips children named Effect_map or effect in any letter case. The
        /// stored entries are matched by index only. If the counts differ, nothing is assigned: for
        /// example, 120 stored entries and 118 found renderers leave every renderer field as it
        /// was.
        /// </summary>
        public void RefreshRender()
        {
            //默认不搜索 effect关键字
            List<Renderer> rds = new List<Renderer>();
            // Requires an object named "map" in the scene.
            var mapRoot = GameObject.Find("map");
            for (int i = 0; i < mapRoot.transform.childCount; i++)
            {
                Transform tr = mapRoot.transform.GetChild(i);
                if (tr.name.Equals("Effect_map", System.StringComparison.CurrentCultureIgnoreCase) ||
                    tr.name.Equals("effect", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                var meshRds = tr.GetComponentsInChildren<MeshRenderer>(true);
                for (int j = 0; j < meshRds.Length; j++)
                {
                    rds.Add(meshRds[j]);
                }
            }
            if (rds.Count != rendererInfoList.Count)
            {
                return;
            }
            for (int i = 0, len = rds.Count; i < len; i++)
            {
                rendererInfoList[i].renderer = rds[i];
            }
        }

        public void RefreshTagComponents(DayAndNightType _type)
        {
            // Resources.FindObjectsOfTypeAll returns every loaded BaseTagDeal, inactive ones
            // included, so both snapshots exported together get the same list.
            tagComs = new List<BaseTagDeal>(Resources.FindObjectsOfTypeAll<BaseTagDeal>());
        }
    }

    /// <summary>
    /// The serialized day/night pair; its name gates Switch and StaticBatching.
    /// </summary>
    public DayDayAndNightData data;
    /// <summary>
    /// The last requested type, stored by Switch even when Switch then returns early;
    /// StaticBatching and OnDestroy use it.
    /// </summary>
    private DayAndNightType _type;

    public DayAndNightType type = DayAndNightType.day;

    /// <summary>
    /// Renderers queued by Switch for StaticBatching to reparent and combine.
    /// </summary>
    List<GameObject> staticBatch_objs = new List<GameObject>();

    public void SwitchDay(System.Action callBack)
    {
        Switch(DayAndNightType.day, callBack);
    }

    public void SwitchNight(System.Action callBack)
    {
        Switch(DayAndNightType.night, callBack);
    }

    /// <summary>
    /// The public type changes only after the snapshot and name checks pass. Every early return
    /// skips the callback, so callers get it only after a full apply.
    /// </summary>
    public void Switch(DayAndNightType _type, System.Action callBack)
    {
        this._type = _type;

        var tempData = GetDNData(this._type);
        if (tempData == null)
        {
            return;
        }
        if (data.name != com.game.scene.SceneParser.Instance.AssetsId)
        {
            return;
        }
        this.type = this._type;

        //lightmap
        var lightData = new LightmapData[tempData.lightMapList.Count];
        for (int i = 0; i < tempData.lightMapList.Count; i++)
        {
            lightData[i] = new LightmapData();
            lightData[i].lightmapFar = tempData.lightMapList[i];
        }
        LightmapSettings.lightmaps = lightData;
        LightmapSettings.lightProbes = tempData.lightProbes;

        //renderer info
        staticBatch_objs = new List<GameObject>();
        for (int i = 0, len = tempData.rendererInfoList.Count; i < len; i++)
        {
            var info = tempData.rendererInfoList[i];
            var realRd = info.renderer;
            // Renderers that are currently not lightmapped (index -1) are left as they are. Among
            // the rest, only those with exactly one shared material are queued for batching.
            if (realRd != null && realRd.lightmapIndex != -1)
            {
                realRd.lightmapIndex = info.lightmapIndex;

                realRd.lightmapScaleOffset = info.lightmapOffsetScale;
                if (realRd.sharedMaterials.Length == 1)
                {
                    staticBatch_objs.Add(info.renderer.gameObject);
                }
            }
        }

        //ambientlight
        RenderSettings.ambientMode = tempData.ambientMode;
        RenderSettings.ambientLight = tempData.ambientColor;
        RenderSettings.ambientIntensity = tempData.ambientIntensity;
        RenderSettings.ambientProbe = tempData.ambientProbe;

        RenderSettings.defaultReflectionMode = tempData.reflectionMode;
        RenderSettings.defaultReflectionResolution = tempData.reflectionResolution;
        RenderSettings.reflectionBounces = tempData.reflectionBounces;
        RenderSettings.reflectionIntensity = tempData.reflectionIntensity;

        //update components
        if (data.dayData != null)
        {
            for (int i = 0, len = data.dayData.tagComs.Count; i < len; i++)
            {
                var tempCom = data.dayData.tagComs[i];
                if (tempCom != null)
                {
                    tempCom.Excute(_type);
                }
            }
        }
        if (data.nightData != null)
        {
            for (int i = 0, len = data.nightData.tagComs.Count; i < len; i++)
            {
                var tempCom = data.nightData.tagComs[i];
                if (tempCom != null)
                {
                    tempCom.Excute(_type);
                }
            }
        }

        if (callBack != null)
        {
            callBack();
        }
    }

    //批处理光照贴图在静态批处理之后调用
    public void StaticBatching()
    {
        var tempData = GetDNData(_type);
        if (tempData == null)
        {
            return;
        }
        if (data.name != com.game.scene.SceneParser.Instance.AssetsId)
        {
            return;
        }
        if (staticBatch_objs.Count == 0 || staticBatch_objs[0] == null)
        {
            return;
        }
        GameObject root = new GameObject("static_batch");
        var follow = root.AddComponent<FollowTarget>();
        var rootTr = staticBatch_objs[0].transform;
        // Climbs parent links until it reaches a transform with no parent, the scene-level root.
        while (true)
        {
            if (rootTr.parent != null)
            {
                rootTr = rootTr.parent;
            }
            else
            {
                break;
            }
        }
        follow.SetTarget(rootTr, false);
        for (int i = 0, len = staticBatch_objs.Count; i < len; i++)
        {
            // SetParent keeps world placement by default, so objects do not move when they change
            // parent.
            staticBatch_objs[i].transform.SetParent(root.transform);
        }
        UnityEngine.StaticBatchingUtility.Combine(root);
    }

    /// <summary>
    /// Returns a new list, so callers can change it freely; it is empty when the type has no
    /// snapshot.
    /// </summary>
    public List<string> GetLightMapPathList(DayAndNightType _type)
    {
        List<string> listRes = new List<string>();
        var tempData = GetDNData(_type);
        if (tempData != null)
        {
            listRes = new List<string>(tempData.lightMapPathList);
        }
        return listRes;
    }

    public string GetLightProbesPath(DayAndNightType _type)
    {
        var tempData = GetDNData(_type);
        if (tempData != null)
        {
            return tempData.lightProbesPath;
        }
        return string.Empty;
    }

    /// <summary>
    /// Fills the lightmap list only while it is empty, so later calls are ignored once textures are
    /// set. Entries that are not Texture2D are stored as null because of the "as" cast.
    /// </summary>
    public void SetLightMap(DayAndNightType _type, ArrayList _arrTexture)
    {
        var tempData = GetDNData(_type);
        if (tempData == null || _arrTexture == null)
        {
            return;
        }
        if (0 < tempData.lightMapList.Count)
        {
            //如果已经缓存, 不做相应操作
            return;
        }
        tempData.lightMapList = new List<Texture2D>();
        for (int i = 0; i < _arrTexture.Count; i++) {
            tempData.lightMapList.Add(_arrTexture[i] as Texture2D);
        }
    }

    /// <summary>
    /// Stores a clone of the given object only if no probes are set yet, so only the first call
    /// takes effect. The result is null when the clone is not LightProbes.
    /// </summary>
    public void SetLightProbes(DayAndNightType _type, UnityEngine.Object _probes)
    {
        var tempData = GetDNData(_type);
        if (tempData == null)
        {
            return;
        }
        if(tempData.lightProbes != null)
        {
            return;
        }
        tempData.lightProbes = GameObject.Instantiate(_probes) as LightProbes;
    }

    /// <summary>
    /// Unloads each texture but leaves the entries in the list, so SetLightMap still sees a
    /// non-empty list afterward.
    /// </summary>
    public void ReleaseLightMap(DayAndNightType _type)
    {
        var tempData = GetDNData(_type);
        if (tempData == null)
        {
            return;
        }
        foreach (var item in tempData.lightMapList)
        {
            Resources.UnloadAsset(item);
        }
    }

    /// <summary>
    /// Returns null for any type other than day or night; it reads data, so data must be assigned
    /// first.
    /// </summary>
    DayAndNightSceneData GetDNData(DayAndNightType _type)
    {
        DayAndNightSceneData tempData = null;
        if(_type == DayAndNightType.day)
        {
            tempData = data.dayData;
        }
        else if(_type == DayAndNightType.night)
        {
            tempData = data.nightData;
        }
        return tempData;
    }

    /// <summary>
    /// Releases only the snapshot of the last requested type.
    /// </summary>
    private void OnDestroy()
    {
        ReleaseLightMap(_type);
    }
}
