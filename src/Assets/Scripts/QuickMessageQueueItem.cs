/*
 * Holds one quick message's text, font size and color, with the color stored as a four-component
 * vector.
 */
using UnityEngine;

public class QuickMessageQueueItem {
	public string sMessage;
	public int fontsize;

	public Vector4 color;
}
