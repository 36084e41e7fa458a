/*
 * Slides a tutorial line into place while fading it from clear to white. This runs only while
 * GameManager has both the indicator-active and ready flags set. Top text starts 25 units above
 * its rest position and takes 1 second. Bottom text starts 25 below and takes 2. A non-empty
 * SetText restarts the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialText : MonoBehaviour
{
    public bool topText;

    Vector2 startPosition;
    Vector2 targetPosition;
    float movementLength = 25;

    Color startColor;
    Color targetColor;

    float transitionTimer = 2f;
    float timer = 0;

    Text text;
    RectTransform rectTransform;

    void Awake()
    {
        text = gameObject.GetComponent<Text>();

        rectTransform = gameObject.GetComponent<RectTransform>();

        if(topText){
            // The Inspector-placed position is the resting target, so the offset start is derived
            // from it.
            targetPosition = rectTransform.anchoredPosition;
            startPosition = new Vector2(targetPosition.x, targetPosition.y + movementLength);

            // Halves the transition, so top text arrives in 1 second against 2 for bottom text.
            transitionTimer = transitionTimer*.5f;
        }
        else{
            targetPosition = rectTransform.anchoredPosition;
            startPosition = new Vector2(targetPosition.x, targetPosition.y - movementLength);
        }

        targetColor = Color.white;
        startColor = Color.clear;
    }

    void Update()
    {
        if(GameManager.control.isIndicatorActive && GameManager.control.readyForIndicatorEvents){
            // timer runs from 0 to 1 as the lerp fraction. For bottom text at 60 fps it rises
            // about 0.0083 per frame.
            if(timer < 1){
                rectTransform.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, timer);
                text.color = Color.Lerp(startColor, targetColor, timer);

                timer += Time.deltaTime/transitionTimer;
            }
            else if(rectTransform.anchoredPosition != targetPosition){
                rectTransform.anchoredPosition = targetPosition;
                text.color = targetColor;
            }
        }
    }

    public void SetText(string t){
        text.text = t;
        // An empty string leaves the timer alone, so clearing the text does not replay the
        // animation.
        if(t.Length > 0)
            timer = 0;
    }

    public void SetColor(Color c){
        text.color = c;
    }
}
