/*
 * Keeps a stack of panel groups for back navigation and fades panels in or out with a 0.7f
 * argument. PanelsToGoBackToLater pushes a group; GoBack fades out every PanelTween in the scene,
 * fades in the most recently pushed group and pops it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


    public class GuiManager : ALRORIOSingleton<GuiManager>
    {
        public List<List<PanelTween>> LastWindows = new List<List<PanelTween>>();

        public void GoBack()
        {
            // With nothing stored, GoBack does nothing at all, not even the fade-out.
            if (LastWindows.Count <= 0) return;

            foreach (PanelTween pt in FindObjectsOfType(typeof(PanelTween)))
            {
                pt.FadePanelOut(0.7f);
            }

            // These fade-ins are issued after every panel, these included, has been told to fade
            // out.
            foreach (PanelTween pt in LastWindows[LastWindows.Count - 1])
            {
                pt.FadePanelIn(0.7f);
            }

            LastWindows.RemoveAt(LastWindows.Count - 1);
        }

        public void PanelsToGoBackToLater(params PanelTween[] panels)
        {
            LastWindows.Add(panels.ToList());
        }

        public void FadeInAShitTone(params PanelTween[] panels)
        {
            foreach (PanelTween p in panels)
            {
                p.FadePanelIn(0.7f);
            }
        }

        public void FadeOutAShitTone(params PanelTween[] panels)
        {
            foreach (PanelTween p in panels)
            {
                p.FadePanelOut(0.7f);
            }
        }

        public void FadeOutAll()
        {
            foreach (PanelTween pt in FindObjectsOfType(typeof(PanelTween)))
            {
                pt.FadePanelOut(0.7f);
            }
        }
    }
