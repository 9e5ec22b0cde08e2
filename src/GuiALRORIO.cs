/*
 * Base singleton for GUI panels that, on Awake, finds or adds a PanelTween, stores it in the
 * static PT and starts it fully transparent.
 */
using UnityEngine;

    public class GuiALRORIO<T> : ALRORIOSingleton<T> where T : GuiALRORIO<T>
    {
        /// <summary>
        /// Static on a generic type, so each subclass T keeps its own PT.
        /// </summary>
        public static PanelTween PT { get; private set; }

        protected override void Awake() {
            base.Awake();
            PT = this.GetComponent<PanelTween>();

            if (PT == null) {
                var panel = this.GetComponent<UIPanel>();
                if (panel == null) {
                    Debug.LogError(this.name + " does not have a UIPanel!");
                    return;
                }
                PT = panel.gameObject.AddComponent<PanelTween>();
            }
            PT.SetAlpha(0);
        }
    }
