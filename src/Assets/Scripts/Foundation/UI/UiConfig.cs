/*
 * Serializable bundle of UI settings: fade duration, fader and overlay references, the default
 * view, and editor-facing lists of scene and view names with their foldout flags.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MelvoVel.Foundation
{
    [Serializable]
    public class UiConfig
    {
        public float fadeDuration = 1f;
        /// <summary>
        /// HideInInspector only hides these fields; Unity still serializes them.
        /// </summary>
        [HideInInspector]
        public Fader fader;
        [HideInInspector]
        public Image fadeOverlay;
        public UiSceneView defaultView;
    
        [HideInInspector]
        public bool sceneNameExpanded;
        [HideInInspector]
        public bool viewNameExpanded;
        [HideInInspector]
        public List<string> sceneNames;
        [HideInInspector]
        public List<string> viewNames;
    }
}
