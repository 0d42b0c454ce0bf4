/*
 * Serializable thresholds and switches that SchemeManager reads to decide when wow, rate,
 * interstitial and revive schemes fire; the field initializers give defaults that serialized
 * values can override.
 */
using UnityEngine;

namespace MelvoVel.Ads
{
    [System.Serializable]
    public class SchemeSettings
    {
        public bool debugMode;
        public int wowThreshold = 40;
        public int rateThreshold = 30;
        public int noInterruptThreshold = 70;
        public int interstitialGamplayThreshold = 3;
        public int interstitialGamplayElapsedThreshold = 30;
        public int interstitialMaxGamplayElapsedThreshold = 60;
        public int periodicReviveMinScore = 10;
        public int expertReviveMinScore = 30;
        public int expertBestScorePercent = 80;
        public int minBalance = 25;
        public bool useCoinRevival = true;
    }
}
