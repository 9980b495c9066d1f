/*
 * Pulses a selected UI element's Overlay child, or its Icon child when there is no Overlay, by
 * looping a GoTween on its scale. Deselecting pauses and rewinds the tween. Update drops the tween
 * after more than 10 seconds without reselection, so the next selection builds it again.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class GUISelectionPulse : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	GoTween tweenScale;

	float timerSinceLastDeselect;
	bool isDeselected;


	// Use this for initialization
	void Start () {
		this.tweenScale = null;
		this.timerSinceLastDeselect = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (this.isDeselected == true && this.tweenScale != null) {
			this.timerSinceLastDeselect += Time.deltaTime;
			// The count only runs while deselected, and OnDeselect resets it, so only an unbroken
			// deselected spell frees the tween.
			if (timerSinceLastDeselect > 10) {
				this.tweenScale.rewind();
				Go.removeTween(this.tweenScale);

				this.timerSinceLastDeselect = 0;
				this.tweenScale = null;
			}
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		Debug.Log("Selected: " + eventData.selectedObject.name);

		this.isDeselected = false;

		GameObject goIcon = Game.getChildGameObject (eventData.selectedObject, "Overlay");
		if (goIcon == null) {
			goIcon = Game.getChildGameObject (eventData.selectedObject, "Icon");
		}

		if (goIcon != null) {
			if (this.tweenScale == null) {
				// With -1 iterations and PingPong, the scale swings between its starting value and
				// 1.2 endlessly.
				this.tweenScale = new GoTween(
					goIcon.GetComponent<RectTransform>(),
					0.5f,
					new GoTweenConfig().
						vector3Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).
						setEaseType(GoEaseType.SineInOut).
						setIterations(-1, GoLoopType.PingPong)
				);
				Go.addTween(this.tweenScale);
			}

			this.tweenScale.restart();
		}
	}

	public void OnDeselect(BaseEventData eventData)
	{
		if (this.tweenScale != null) {
			this.tweenScale.pause();
			this.tweenScale.rewind();
		}
		this.timerSinceLastDeselect = 0;
		this.isDeselected = true;
	}
}
