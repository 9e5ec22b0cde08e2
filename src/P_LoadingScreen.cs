using UnityEngine;

/// <summary>
/// Adds only a Shutter reference to what GuiALRORIO provides.
/// </summary>
public class P_LoadingScreen : GuiALRORIO<P_LoadingScreen> {

    public GameObject Shutter;
}
