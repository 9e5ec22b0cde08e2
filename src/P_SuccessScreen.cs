using UnityEngine;

/// <summary>
/// The panel shown when a level is completed.
/// </summary>
public class P_SuccessScreen : GuiALRORIO<P_SuccessScreen>
{
}
