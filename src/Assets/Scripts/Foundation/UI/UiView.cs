/*
 * Abstract MonoBehaviour base for UI views. It registers itself with UiManager on Awake and
 * removes itself on OnDestroy. SetActive switches the GameObject and records the open state. The
 * opening hook applies the view's camera background colour and registers events, and the
 * close-finish hook deregisters them. The other hooks are empty for subclasses to fill, and the __
 * helpers forward keys to LocaleManager.Translate.
 */
using UnityEngine;

namespace MelvoVel.Foundation
{
    public abstract class UiView : MonoBehaviour, IUiEvents
    {
        public Color backgroundColor = Color.black;
        [SerializeField]
        private UiSceneView _name;
        public UiSceneView viewName
        {
            get
            {
                return _name;
            }
        }
        private bool _isOpen = false;
        public bool isOpen
        {
            get
            {
                return _isOpen;
            }
        }

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or the view never reaches
        /// UiManager.
        /// </summary>
        protected virtual void Awake()
        {
            UiManager.AddView(this);
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {

        }

        protected virtual void OnDisable()
        {

        }

        public virtual void OnRegisterEvents()
        {

        }

        public virtual void OnDeregisterEvents()
        {

        }

        public virtual void OnBackButtonPressed()
        {

        }

        public virtual void OnMouseClicked()
        {

        }

        /// <summary>
        /// isOpen follows the last value passed here, not later changes made straight to the
        /// GameObject.
        /// </summary>
        public virtual void SetActive(bool value, bool raiseEvent = true)
        {
            this.gameObject.SetActive(value);
            _isOpen = value;
        }

        public virtual void OnChangeCameraBackgroundColor()
        {
            // Camera.main is null when no enabled camera is tagged MainCamera, so the colour
            // change is skipped.
            if(Camera.main != null)
            {
                Camera.main.backgroundColor = backgroundColor;
            }
        }

        /// <summary>
        /// Overrides should call base, or the view opens without its colour and without registered
        /// events.
        /// </summary>
        public virtual void OnUiViewOpening()
        {
            OnChangeCameraBackgroundColor();
            OnRegisterEvents();
        }

        public virtual void OnUiViewOpenFinish()
        {

        }

        public virtual void OnUiViewClosing()
        {

        }

        /// <summary>
        /// This is the counterpart to the OnRegisterEvents call made while opening.
        /// </summary>
        public virtual void OnUiViewCloseFinish()
        {
            OnDeregisterEvents();
        }

        /// <summary>
        /// An override that skips base leaves UiManager holding the destroyed view.
        /// </summary>
        public virtual void OnDestroy()
        {
            UiManager.RemoveView(this);
        }

        /// <summary>
        /// Returns translated string by LocaleManager.Translate.
        /// </summary>
        public string __(string localeStringKey)
        {
            return LocaleManager.Translate(localeStringKey);
        }

        /// <summary>
        /// Return parsed and translated string by LocaleManager.Translate.
        /// </summary>
        public string __(string localeStringKey, params string[] placeHolderReplacedString)
        {
            return LocaleManager.Translate(localeStringKey, placeHolderReplacedString);
        }
    }
}
