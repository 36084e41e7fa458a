/*
 * Floats a "-1" or "+1" label down or up by verticalMovement over transitionTimer seconds while
 * fading it out, then destroys it. DisplayMove sets the start and end points and colours, and
 * Update moves between them each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveNotice : MonoBehaviour
{
	public float transitionTimer;
	public float verticalMovement;
	public Color useMoveColor;
	public Color getMoveColor;

	RectTransform rectTransform;
	Text moveText;
	Vector3 targetPosition;
	Vector3 startPosition;
	Color useMoveColorAlpha;
	Color getMoveColorAlpha;
	Color startColor;
	Color targetColor;
	float timer;

	void Awake()
	{
		rectTransform = this.gameObject.GetComponent<RectTransform>();
		moveText = this.gameObject.GetComponent<Text>();

		// Transparent copies of the two inspector colours are the fade targets.
		useMoveColorAlpha = new Color(useMoveColor.r,useMoveColor.g,useMoveColor.b,0);
		getMoveColorAlpha = new Color(getMoveColor.r,getMoveColor.g,getMoveColor.b,0);
	}

	public void DisplayMove(bool useMove)
	{
		startPosition = rectTransform.position;
		if(useMove)
		{
			startColor = useMoveColor;
			targetColor = useMoveColorAlpha;
			moveText.text = "-1";
			targetPosition = new Vector3(rectTransform.position.x,rectTransform.position.y - verticalMovement,rectTransform.position.z);
		}
		else
		{
			startColor = getMoveColor;
			targetColor = getMoveColorAlpha;
			moveText.text = "+1";
			targetPosition = new Vector3(rectTransform.position.x,rectTransform.position.y + verticalMovement,rectTransform.position.z);
		}
	}

	void Update()
	{
		// timer starts at 0 and gains deltaTime/transitionTimer each frame, so it reaches 1 after
		// transitionTimer seconds.
		if(timer < 1)
		{
			rectTransform.position = Vector3.Lerp(startPosition,targetPosition,timer);
			// Cubing timer keeps the colour strong early: at 0.5 it is one eighth of the way to
			// transparent.
			moveText.color = Color.Lerp(startColor,targetColor,timer*timer*timer);
			timer += Time.deltaTime/transitionTimer;
		}
		else
		{
			// Once the timer passes 1, the label is snapped to its end point and the object
			// destroyed.
			if(rectTransform.position != targetPosition)
			{
				rectTransform.position = targetPosition;
				Destroy(this.gameObject);
			}
		}
	}
}
