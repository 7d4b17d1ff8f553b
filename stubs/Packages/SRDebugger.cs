// Stand-in for SRDebugger's SRDebug: the debug panel is not shown.
using UnityEngine;

public class SRDebug
{
	public static readonly SRDebug Instance = new SRDebug();
	public static void Init() { }
	public void ShowDebugPanel(bool requireEntryCode) { Debug.Log("SRDebugger: debug panel (stand-in, not shown)"); }
}
