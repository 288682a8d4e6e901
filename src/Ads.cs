/*
 * Shows a rewarded video ad and passes its result to the Controller on the "Barra" object. A
 * finished ad calls OnRiprova and lowers the static contatoreADS counter; a skipped or failed ad
 * calls GameoverOnskipADS and clears onGameoverActive.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    private Controller contr;
    public void ShowRewardedAd()
    {
        // contr is set here, before the ad starts, because HandleShowResult relies on it; if no ad
        // is ready, nothing is shown and no callback runs.
        contr = GameObject.Find("Barra").GetComponent<Controller>();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                contr.OnRiprova();
                Controller.contatoreADS--;
                break;
            case ShowResult.Skipped:
                contr.GameoverOnskipADS();
                contr.onGameoverActive = false;
                break;
            case ShowResult.Failed:
                contr.GameoverOnskipADS();
                contr.onGameoverActive = false;
                break;
        }
    }
}
