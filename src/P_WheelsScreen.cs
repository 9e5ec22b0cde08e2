using UnityEngine;




/// <summary>
/// Empty panel class; all behaviour comes from the GuiALRORIO base specialised on this type.
/// </summary>
public class P_WheelsScreen : GuiALRORIO<P_WheelsScreen>
{
}
