/*
 * Holds inspector help text and a lock flag that a context-menu command clears.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked = false;
	public string Title;
	public string HelpText;
	public int MsgType = 0;

	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}
