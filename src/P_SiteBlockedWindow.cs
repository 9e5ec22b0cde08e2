/*
 * Panel type that adds nothing beyond what GuiALRORIO provides.
 */
using UnityEngine;

public class P_SiteBlockedWindow : GuiALRORIO<P_SiteBlockedWindow> {
}
