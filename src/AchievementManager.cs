/*
 * Shows stacked achievement banners that slide in, stay for a while and slide out, and fills in
 * the end-of-puzzle golden node or better-solution notice. DisplayAchievement builds a banner from
 * the template under the list object and queues it as an AchObject. Update then moves each banner
 * toward its target, counts how long it has been shown and sends it back out once that time is
 * used up. When the last banner in the list has hidden, the AchNotice animator flag is cleared and
 * the list is emptied. Awake keeps one persistent instance in control.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
	public static AchievementManager control;
	public GameObject achievementTemplate;
	public int achievementGap;
	public float achievementDisplayTime;
	/// <summary>
	/// DisplayAchievement uses imageIndex directly as an index here, so it must be within the
	/// array's length.
	/// </summary>
	public Sprite[] achievementImages = new Sprite[10];		//overrideSprite order determines "imageIndex"
	public float slerpTranslateTransitionTime = 1.0f;
	private Animator achievementAnimator;
	private Text[] achievementTextGroup;
	private GameObject achievementList;
	private int achievementsShowing;
	private List<AchObject> achObj;

	/// <summary>
	/// Holds one banner's positions and motion state; AnimateAchObject only sets a target and
	/// flags, and Update does the moving.
	/// </summary>
	public class AchObject{
		public Vector3 targetPosition;
		public Vector3 showPosition;
		public Vector3 hidePosition;
		public RectTransform transform;
		public Vector3 currentVelocity;
		public bool translate;
		public float displayTime;
		public bool show;
		public GameObject achGameObject;

		/// <summary>
		/// Expects the template's children in this order: 0 image, 1 title, 2 description, 3 star.
		/// The banner starts at its hide position.
		/// </summary>
		public AchObject(GameObject o, Sprite sImage, string sText, string sDescription, float yShow, float yHide){
			achGameObject = o;
			transform = o.GetComponent<RectTransform>();
			showPosition = new Vector3(0f, yShow, 0);
			hidePosition = new Vector3(0f, yHide, 0);
			transform.anchoredPosition = hidePosition;

			//Golden Node Star
			o.transform.GetChild(3).gameObject.SetActive(false);

			Image s = o.transform.GetChild(0).gameObject.GetComponent<Image>();
			Text t = o.transform.GetChild(1).gameObject.GetComponent<Text>();
			Text d = o.transform.GetChild(2).gameObject.GetComponent<Text>();
			s.overrideSprite = sImage;
			t.text = sText;
			d.text = sDescription;
		}

		/// <summary>
		/// True targets the show position and false the hide position; setting translate makes
		/// Update start moving the banner.
		/// </summary>
		public void AnimateAchObject(bool s){
			if (s){
				targetPosition = showPosition;
			}	else {
				targetPosition = hidePosition;
			}
			translate = true;
			show = s;
		}
	}

	void Awake(){
		//Initialization process
		achievementAnimator = GetComponent<Animator>();
		//Text - Children
		achievementTextGroup = new Text[3];
		achievementTextGroup[0] = GameObject.Find("FoundText").GetComponent<Text>();
		achievementTextGroup[1] = GameObject.Find("SectionText").GetComponent<Text>();
		achievementTextGroup[2] = GameObject.Find("DetailText").GetComponent<Text>();
		//Achievement List
		achievementList = GameObject.Find("AchievementItems");
		achObj = new List<AchObject>();

		//Set up level control
		if (control == null){
			DontDestroyOnLoad(gameObject);	//Do not destroy this object when we load a new scene
			control = this;
		} else if (control != this){
			Destroy(gameObject);	//Only one instance allowed
		}
	}

	void Update(){
		bool mouseClickDown = Input.GetMouseButtonDown(0);
		for (int i=0; i<achObj.Count; i++){
			if (mouseClickDown){
				// A click sets every banner to the hide threshold, and Update skips its other work
				// on that frame. One more shown frame pushes the time past the strict threshold,
				// so shown banners start hiding within about two frames.
				achObj[i].displayTime = achievementDisplayTime*achObj.Count;
				continue;
			}
			if (achObj[i].translate){
				Vector3 currentPosition = achObj[i].transform.anchoredPosition;
				float currentDistance = Vector3.Magnitude(achObj[i].targetPosition - currentPosition);
				// SmoothDamp uses slerpTranslateTransitionTime as its smooth time. Within 0.1
				// units the banner snaps to its target and stops moving.
				if (currentDistance > 0.1f){
					currentPosition = Vector3.SmoothDamp(achObj[i].transform.anchoredPosition, achObj[i].targetPosition, 
						ref achObj[i].currentVelocity, slerpTranslateTransitionTime);
					achObj[i].transform.anchoredPosition = currentPosition;
				} else if (currentDistance != 0.0f){
					achObj[i].transform.anchoredPosition = achObj[i].targetPosition;
					achObj[i].translate = false;
					//Destroy object added by the list slide transition
					if (!achObj[i].show){
						Destroy (achObj[i].achGameObject);
					}
					// Banners that hid earlier are destroyed but stay in the list. Only the last
					// one hiding clears the animator flag and the list.
					if (!achObj[i].show && i == achObj.Count - 1){
						achievementAnimator.SetBool("AchNotice", false);
						if (i+1 == achObj.Count){
							achObj.Clear();
						}
					}
				}
			} else if (achObj[i].displayTime > achievementDisplayTime*achObj.Count && achObj[i].show){
				achObj[i].AnimateAchObject(false);
			} else if (achObj[i].show){
				achObj[i].displayTime += Time.deltaTime;
			}
		}
	}

	public void DisplayAchievement(int imageIndex, string sTitle, string sDescription){
		//Set Animator
		achievementAnimator.SetBool("AchNotice", true);

		GameObject o = (GameObject) Instantiate(achievementTemplate, achievementList.transform.position, achievementList.transform.rotation);
		o.transform.SetParent(achievementList.transform, false);
		o.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		//Set Transform offscreen top
		float yShow = -1*achObj.Count*achievementGap - 100;
		//Cannot retrieve RectTransform.Height, so use default (highest + practical dimension) = 500
		float yHide = 500;
		// Each new banner sits one gap lower: with achievementGap 120 and 2 banners already
		// listed, yShow = -2*120 - 100 = -340.
		achObj.Add(new AchObject(o, achievementImages[imageIndex], sTitle, sDescription, yShow, yHide));
		achObj[achObj.Count - 1].AnimateAchObject(true);
	}

	public void PuzzleEndAchievement(bool goldenNodePuzzle, int movesLeft){
		// A golden node counts only when moves remain. More than one move left also logs a
		// MinSolutionError.
		bool goldenNodeFind = goldenNodePuzzle && movesLeft > 0;
		int[] puzzlePositions = GameManager.control.PuzzlePositions(GameManager.control.currentPuzzle);
		if (goldenNodeFind){
			// pData is zero-based while currentPuzzle counts from 1. PuzzlePositions index 1 is
			// the section within the chapter.
			PlayerData.control.pData [GameManager.control.currentPuzzle - 1].goldenNode = goldenNodeFind;
			achievementTextGroup [0].text = "Golden Node Found!";
			achievementTextGroup [1].text = "Section " + puzzlePositions [1];
			achievementTextGroup [2].text = "You solved the network in fewer moves than expected!" +
					"\n\nEvery section (6 networks) has one hidden Golden Node. Find them all to unlock secret levels!";
			achievementAnimator.SetTrigger("GNFound");
			GraphicsSystemControl.control.specialFXController.HackingVolume (false);
			//Record better achievement
			if (movesLeft > 1){
				//Analytics for incorrect Solution Error
				AnalyticsControl.control.MinSolutionError(Puzzles.PuzzleName(GameManager.control.currentPuzzle), movesLeft);
			}
		} else if (movesLeft > 0){
			//Analytics for incorrect Solution Error
			AnalyticsControl.control.MinSolutionError(Puzzles.PuzzleName(GameManager.control.currentPuzzle), movesLeft);

			//Message displayed
			achievementTextGroup [0].text = "CONGRATULATIONS!";
			achievementTextGroup [1].text = "Oops, our bad!";
			achievementTextGroup [2].text = "You have found an UNINTENDED better solution!\nYou are SUPER good at these puzzles!";
			achievementAnimator.SetTrigger("BetterSolution");
			GraphicsSystemControl.control.specialFXController.HackingVolume (false);
		}
	}

	//Special visual call to Hacking Animation States
	public void AchievementReviewDone(){
		achievementAnimator.SetTrigger("ReviewDone");
		GraphicsSystemControl.control.specialFXController.HackingVolume (true);
	}

	public bool SectionsGoldenNode(){
		int cPuzzle = GameManager.control.currentPuzzle;
		// Checks the puzzlesPerSeciton pData entries just before cPuzzle. With cPuzzle 12 and 6
		// per section, that is indices 6 to 11, which are puzzles 7 to 12.
		int minPuzzle = cPuzzle - GameManager.control.puzzlesPerSeciton;
		for (int i=minPuzzle; i<cPuzzle; i++){
			if (PlayerData.control.pData[i].goldenNode){
				return true;
			}
		}
		return false;
	}
}
