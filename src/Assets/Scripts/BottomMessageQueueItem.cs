/*
 * Holds one bottom message's title, text, icon path and size, and auto-hide delay.
 */
using UnityEngine;

public class BottomMessageQueueItem {
	public string sTitle;
	public string sMessage;
	public string sResourcePathForIcon = "";
	public Vector2 iconsize;
	public float timeoutAutoHide = 4f;
}
