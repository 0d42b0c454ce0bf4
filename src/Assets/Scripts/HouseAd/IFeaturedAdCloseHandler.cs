/*
 * Declares one parameterless void callback, OnCloseFeaturedAdUi, that implementing classes must
 * provide.
 */
namespace MelvoVel.HouseAd
{
    public interface IFeaturedAdCloseHandler
    {
        void OnCloseFeaturedAdUi();
    }
}
