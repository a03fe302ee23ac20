/*
 * Plays a frame-by-frame startup animation through a lazily created singleton. InitGui loads the
 * view bundle and instantiates it under UIRoot/Container_Main. If an object named StartAni already
 * exists, it returns before any textures are requested, so no animation plays. Otherwise
 * LoadTexture queues textureNum texture loads, and UpdateTexture waits for all of them. It then
 * shows one texture per frame, fades the black overlay, and calls Unload to destroy the object and
 * free the bundle and textures.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.engine.massload;

public class StartAniView
{
    public GameObject go;
    public GameObject prefab;
    private UITexture texture;
    private TweenAlpha tweenAlphaBg;
    private bool isOpen = false;
    private static StartAniView _instance;
    private List<UnityEngine.Object> assets = new List<UnityEngine.Object>();
    private List<Texture2D> textures = new List<Texture2D>();
    /// <summary>
    /// Frame count. UpdateTexture indexes textures 0..textureNum-1, so all of them must load.
    /// </summary>
    private int textureNum=77;
    private bool isLoadComplete = false;

    public static StartAniView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StartAniView();
            }
            return _instance;
        }
    }

    public void InitGui()
    {
        assets = new List<UnityEngine.Object>();
        string url = MassLoader.Instance.getAssetBundleLoaderPath("view/startani") + "view/startani.ab";
        AssetBundle ab = AssetBundle.LoadFromFile(url);
        prefab = ab.LoadAsset( "startani") as GameObject;
        assets.Add(ab);

        string objName = "StartAni";
        go = GameObject.Find(objName);
        if (go != null)
        {
            return;
        }
        go = UnityEngine.Object.Instantiate(prefab);
        go.name = "StartAni";
        go.transform.parent = GameObject.Find("UIRoot/Container_Main").transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        texture = go.transform.Find("ani").GetComponent<UITexture>();
        tweenAlphaBg = go.transform.Find("black").GetComponent<TweenAlpha>();

        LoadTexture();

        Engine.instance.StartCoroutine(UpdateTexture());
    }

    void LoadTexture()
    {

        isLoadComplete = false;
        int loadNum=0;

        string texturePath = UrlHelp.GetTextureUrl("StartAni/Nornevik_000");
        for (int i = 0; i < textureNum; i++)
        {
            // Two-digit suffix appended to the base path: i=7 gives "07" and i=12 gives "12".
            string s = i >= 10 ? ("" + i) : ("0" + i);
            LoaderItem item = LoaderItem.build(LoaderType.AssetBundle, texturePath + s, item2 =>
            {
                // Textures are added in callback order, which is the order UpdateTexture plays
                // them.
                textures.Add(item2.asset as Texture2D);
                loadNum++;
                // Only the last callback sets the flag; UpdateTexture polls it.
                if (loadNum == textureNum)
                {
                    isLoadComplete = true;
                }
            }, null, false, true, null, false, 200);
            item.loadSync = true;
            item.loadAssetSync = true;
            MassLoader.Instance.Add(item);
        }
    }

    public IEnumerator UpdateTexture()
    {

        while (!isLoadComplete)
        {
            yield return 0;
        }

        for (int i = 0; i < textureNum; i++)
        {
            texture.mainTexture = textures[i];
            texture.gameObject.SetActive(false);
            texture.gameObject.SetActive(true);
            yield return 0;
        }

        // A 0.3 s fade on the black overlay. The 0.5 s wait below lets the fade finish before
        // Unload destroys the object.
        tweenAlphaBg.duration = 0.3f;
        tweenAlphaBg.ResetToBeginning();
        tweenAlphaBg.PlayForward();

        yield return new WaitForSeconds(0.5f);

        Unload();
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    /// <summary>
    /// Unload(true) on each bundle also destroys assets loaded from it. The textures are then
    /// released individually and the list emptied.
    /// </summary>
    public void Unload()
    {
        UnityEngine.Object.Destroy(go);
        for (int i = 0; i < assets.Count; ++i)
            (assets[i] as AssetBundle).Unload(true);
        for (int i = 0; i < textures.Count; ++i)
            Resources.UnloadAsset(textures[i]);
        textures.Clear();
    }
}
