/*
 * Shows an ad from one of three sources picked at random by the FTAdSetting weights, and fetches
 * server settings: ad settings, a persistent ad loader, then party data.
 */
using UnityEngine;
using System.Collections;
using Lantevan.Transport;

public partial class GameEntry
{
    public GameAdShow gameAdShow;

    void ShowAD()
    {
        if (!FTAdSetting.isEnableAd)
        {
            return;
        }
        // With weights 50, 30 and 20, r in [0, 100) below 50 uses gameAdShow, below 80
        // ChartBoostUtil, else ApplovinUtil; all weights zero gives r = 0, which falls to
        // ApplovinUtil.
        float r = Random.Range(0f, FTAdSetting.ad_ftgames_per + FTAdSetting.ad_chartboost_per + FTAdSetting.ad_applovin_per);
        if (r < FTAdSetting.ad_ftgames_per)
        {
            gameAdShow.Show();
        }
        else if (r < FTAdSetting.ad_ftgames_per + FTAdSetting.ad_chartboost_per)
        {
            ChartBoostUtil.Show();
        }
        else
        {
            ApplovinUtil.Show();
        }
    }

    // The ad settings, the house ads and the Christmas flag from their servers, once a session; the flag shows the
    // Christmas objects.
    IEnumerator loadServerSettings()
    {
        // Not awaited, unlike the party load below.
        StartCoroutine(new FTAdSettingTransport().LoadCoroutine());
        GameObject adLoader = new GameObject("GameAdLoader");
        DontDestroyOnLoad(adLoader);
        adLoader.AddComponent<FTGameAdLoader>().StartExcuteLoadDefault();
        FTPartyTransport party = new FTPartyTransport();
        yield return StartCoroutine(party.LoadCoroutine());
        if (party.hasReadData)
        {
            GameSetting.GetInstance().isChris = party.isChris;
            updateData();
        }
    }
}
