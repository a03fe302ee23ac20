/*
 * Fetches config.json from the static server and keeps three of its values in static fields.
 * Request updates the loading view. It returns early when the static server is disabled, leaving
 * the fields empty. On success parseData fills the fields. On failure it shows a localized error
 * and the Reconnect dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using LitJson;
using UnityEngine;

public class ServerCfg
{
    /// <summary>
    /// Opened by StartGameView.OnOk; it stays empty until a successful request.
    /// </summary>
    public static string apkFroceUpdateUrl = string.Empty;
    public static string apkFroceUpdateTips = string.Empty;
    public static string intranetUpdateUrl = string.Empty;
    /// <summary>
    /// Raw JSON text of the last successful response.
    /// </summary>
    public static string data = string.Empty;

    public static IEnumerator Request()
    {
        switch (DebugConsts.LanguageVersion)
        {
            case (int)DebugConsts.LanguageType.Traditional:
                StartGameView.Instance.SetLoading("獲取服務器配置...", 1);
                break;
            case (int)DebugConsts.LanguageType.English:
                StartGameView.Instance.SetLoading(" Loading server setting...", 1);
                break;
            default:
                StartGameView.Instance.SetLoading("获取服务器配置...", 1);
                break;
        }
      
		// The loading message is still shown even when the request is skipped.
		if (!DebugConsts.isUseStaServer)
			yield break;
        HTTPRequest request = new HTTPRequest(new Uri(DebugConsts.StaServerUrl + "/config.json"), HTTPMethods.Get, (req, resp) =>
        {
            
        });
        request.Send();
        yield return Engine.instance.StartCoroutine(request);

        if (request.Response != null && request.Response.IsSuccess)
        {
            data = request.Response.DataAsText;

            parseData();
        }
        else
        {
            switch (DebugConsts.LanguageVersion)
            {
                case (int)DebugConsts.LanguageType.Traditional:
                    StartGameView.Instance.SetText("網絡錯誤");
                    break;
                case (int)DebugConsts.LanguageType.English:
                    StartGameView.Instance.SetText("Network Error");
                    break;
                default:
                    StartGameView.Instance.SetText("网络错误");
                    break;
            }
          
            StartGameView.Instance.Reconnect();
        }
    }

    static void parseData()
    {
        // Reads apkUpdate, apkFroceUpdateTips and intranetUpdateUrl from the top-level object and
        // logs two of them.
        JsonData jData = JsonMapper.ToObject(data);

        apkFroceUpdateUrl = jData["apkUpdate"].ToString();
        apkFroceUpdateTips = jData["apkFroceUpdateTips"].ToString();
        intranetUpdateUrl = jData["intranetUpdateUrl"].ToString();
       
        Debug.Log("apk force update url:" + apkFroceUpdateUrl);
        Debug.Log("intranetUpdateUrl:" + intranetUpdateUrl);
    }

}
