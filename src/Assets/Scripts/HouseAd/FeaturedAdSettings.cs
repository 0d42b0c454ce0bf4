/*
 * Serializable settings for showing featured house ads: a percentage frequency, a skip flag, a
 * load delay, fade transitions and the overlay colour and alpha. It also holds a total priority
 * that is set and read only through its two methods.
 */
using UnityEngine;

namespace MelvoVel.HouseAd
{
    [System.Serializable]
    public class FeaturedAdSettings
    {
        // Frequency = [0,100] in percentage
        public int frequency = 50;
        public bool skipSameGameplay = true;
        public int loadDelay = 0;

        public bool openTransition = true;
        public float fadeSpeed = 0.2f;
        public bool closeTransition = false;

        public Color overlayColor = Color.black;
        [Range(0, 1)]
        public float alpha = 0.5f;

        /// <summary>
        /// Private and not marked SerializeField, so Unity does not save it and it starts at zero.
        /// </summary>
        private int totalPriority = 0;

        public void SetTotalPriority(int priority)
        {
            totalPriority = priority;
        }

        public int GetTotalPriority()
        {
            return totalPriority;
        }
    }
}
