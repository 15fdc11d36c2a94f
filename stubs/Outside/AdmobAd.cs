// Stand-in for the AdMob ad service: counts the interstitial ads asked for, logs each and shows none.
public class AdmobAd
{
    private static AdmobAd instance;

    public int InterstitialRequests;

    public static AdmobAd Instance()
    {
        if (instance == null)
        {
            instance = new AdmobAd();
        }
        return instance;
    }

    public void LoadInterstitialAd()
    {
        InterstitialRequests++;
        UnityEngine.Debug.Log("Interstitial ad asked for (" + InterstitialRequests + ")");
    }
}
