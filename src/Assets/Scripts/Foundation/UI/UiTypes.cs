/*
 * Scene and view names, a serializable pairing of the two for inspector setup, and an empty UI
 * events interface.
 */
using System;

namespace MelvoVel.Foundation
{
    public enum UiSceneName
    {
        Gameplay
    }

    public enum UiViewName
    {
        Menu
    }

    [Serializable]
    public struct UiSceneView
    {
        public UiSceneName scene;
        public UiViewName view;
    }

    public interface IUiEvents
    {
    }
}
