/*
 * Fits the puzzle's node and edge objects into the PuzzleArea object and animates them in and out.
 * ScaleCenterPuzzle must run first: it shifts and shrinks this object around the node bounding
 * box, then records each object's resting pose in a Positions entry and parks the object above the
 * view. ShowPuzzle then aims every entry at its resting pose or below the view. Update eases the
 * objects there until all arrive, then tells GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CenterPuzzle : MonoBehaviour {
	/// <summary>
	/// Poses for one object's show and hide transitions, plus the SmoothDamp velocity that Update
	/// carries from frame to frame.
	/// </summary>
	protected class Positions {
		public Vector3 topPosition;
		public Vector3 bottomPosition;
		public Quaternion hiddenRotation;
		public Vector3 playPosition;
		public Quaternion playRotation;
		public Vector3 targetPosition;
		public Quaternion targetRotation;
		public Vector3 startPosition;
		public Quaternion startRotation;
		public Vector3 currentVelocity;

		public GameObject positionObject;

		public bool show;

		/// <summary>
		/// Takes the current world pose as the play pose and picks a random high start (x -5..5, y
		/// 14..16) and a low exit (same x, y -16..-14), both at the same z. It leaves the object
		/// spun to a random hidden rotation.
		/// </summary>
		public Positions (GameObject obj) {
			positionObject = obj;

			Transform trans = obj.transform;
			playPosition = new Vector3(trans.position.x, trans.position.y, trans.position.z);
			topPosition = new Vector3(Random.Range(-5f, 5f), Random.Range(14f, 16f), trans.position.z);
			bottomPosition = new Vector3(trans.position.x, -1 * Random.Range(14f, 16f), trans.position.z);
			playRotation = trans.rotation;
			trans.Rotate(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
			hiddenRotation = trans.rotation;
		}

		public void ShowObject (bool s) {
			show = s;
			if (show) {
				targetRotation = playRotation;
				targetPosition = playPosition;
			} else {
				targetRotation = hiddenRotation;
				targetPosition = bottomPosition;
			}
			startPosition = positionObject.transform.position;
			startRotation = positionObject.transform.rotation;
		}

		/// <summary>
		/// For hiding, the Random.Range bounds are four times and a quarter of smoothTime (6 and
		/// 0.375 for 1.5). The value is rolled again on each call, which Update makes every frame
		/// while the object moves.
		/// </summary>
		public float SlerpTransition (float smoothTime) {
			if (show) {
				return smoothTime;
			} else {
				float min = smoothTime * 4;
				float max = smoothTime * 0.25f;
				return Random.Range(min, max);
			}
		}
	}

	private bool showingPuzzle;

	/// <summary>
	/// Slerp progress from 0 to 1, advanced by deltaTime / rotateTransitionTime, so a turn lasts
	/// about 4.5 seconds; 1 means no rotation is running.
	/// </summary>
	private float rotateTimer = 1;
	private float rotateTransitionTime = 4.5f;
	private float slerpTranslateTransitionTime = 1.5f;

	private GameObject playerScreen;

	private GameObject[] nodes;
	private GameObject[] edges;

	private List<Positions> objectPositions;

	private bool transitionComplete = true;

	void Update () {
		if (!transitionComplete) {
			transitionComplete = true;
			for (int i = 0; i < objectPositions.Count; i++) {
				Vector3 currentPosition = objectPositions[i].positionObject.transform.position;
				float currentDistance = Vector3.Magnitude(objectPositions[i].targetPosition - currentPosition);
				// Within 0.01 units the object snaps to its target, because the completion check
				// below needs exact equality.
				if (currentDistance > 0.01f) {
					currentPosition = Vector3.SmoothDamp(objectPositions[i].positionObject.transform.position, objectPositions[i].targetPosition, ref objectPositions[i].currentVelocity, objectPositions[i].SlerpTransition(slerpTranslateTransitionTime));
					objectPositions[i].positionObject.transform.position = currentPosition;
				} else if (currentDistance != 0) {
					objectPositions[i].positionObject.transform.position = objectPositions[i].targetPosition;
				}
				if (rotateTimer < 1) {
					objectPositions[i].positionObject.transform.rotation = Quaternion.Slerp(
						objectPositions[i].startRotation,
						objectPositions[i].targetRotation,
						rotateTimer
						);
				} else if (objectPositions[i].positionObject.transform.rotation != objectPositions[i].targetRotation) {
					objectPositions[i].positionObject.transform.rotation = objectPositions[i].targetRotation;
				}
				transitionComplete = transitionComplete &&
									 objectPositions[i].positionObject.transform.position == objectPositions[i].targetPosition &&
									 objectPositions[i].positionObject.transform.rotation == objectPositions[i].targetRotation;
			}
			if (transitionComplete) {
				GameManager.control.PuzzleTransitionStopTrigger(showingPuzzle);
			}
			rotateTimer += Time.deltaTime / rotateTransitionTime;
		}
	}

	public void ScaleCenterPuzzle () {
		nodes = GameObject.FindGameObjectsWithTag("Node");
		edges = GameObject.FindGameObjectsWithTag("Edge");
		playerScreen = GameObject.Find("PuzzleArea");

		objectPositions = new List<Positions>();
		// Center and Scale read node positions before StartPosition stores them as play positions
		// and moves every object to the top.
		Center();
		Scale();
		StartPosition();
	}

	public void ShowPuzzle (bool show) {
		showingPuzzle = show;
		for (int i = 0; i < objectPositions.Count; i++) {
			objectPositions[i].ShowObject(showingPuzzle);
		}
		rotateTimer = 0;
		transitionComplete = false;
		GameManager.control.PuzzleTransitionStartTrigger(showingPuzzle);
	}

	/// <summary>
	/// Snaps every object to its target and ends a running transition; does nothing when idle.
	/// </summary>
	public void ForceComplete () {
		if (transitionComplete) {
			return;
		}
		transitionComplete = true;
		rotateTimer = 0;
		for (int i = 0; i < objectPositions.Count; i++) {
			objectPositions[i].positionObject.transform.position = objectPositions[i].targetPosition;
			objectPositions[i].positionObject.transform.rotation = objectPositions[i].targetRotation;
		}
	}

	private void Center () {
		float xMaxPos = nodes[0].transform.position.x;
		float yMaxPos = nodes[0].transform.position.y;

		float xMinPos = xMaxPos;
		float yMinPos = yMaxPos;

		for (int i = 0; i < nodes.Length; i++) {
			float tempPosX = nodes[i].transform.position.x;
			float tempPosY = nodes[i].transform.position.y;

			xMaxPos = Mathf.Max(tempPosX, xMaxPos);
			xMinPos = Mathf.Min(tempPosX, xMinPos);
			yMaxPos = Mathf.Max(tempPosY, yMaxPos);
			yMinPos = Mathf.Min(tempPosY, yMinPos);
		}

		float centerPosY = (yMaxPos + yMinPos) / 2;
		float centerPosX = (xMaxPos + xMinPos) / 2;

		Vector3 playerPos = playerScreen.transform.position;

		// Reflects the node centre through the area centre: with the area at (2, 0) and nodes
		// centred on (3, 1), this object goes to (1, -1). Needs at least one node, as nodes[0] is
		// read.
		gameObject.transform.position = new Vector3(2 * playerPos.x - centerPosX, 2 * playerPos.y - centerPosY, playerPos.z);
	}

	private void Scale () {
		float xMaxPos = nodes[0].transform.position.x;
		float yMaxPos = nodes[0].transform.position.y;

		float xMinPos = xMaxPos;
		float yMinPos = yMaxPos;

		for (int i = 0; i < nodes.Length; i++) {
			float tempPosX = nodes[i].transform.position.x;
			float tempPosY = nodes[i].transform.position.y;

			xMaxPos = Mathf.Max(tempPosX, xMaxPos);
			xMinPos = Mathf.Min(tempPosX, xMinPos);
			yMaxPos = Mathf.Max(tempPosY, yMaxPos);
			yMinPos = Mathf.Min(tempPosY, yMinPos);
		}

		float tempHeight = yMaxPos - yMinPos + 3;
		float tempWidth = xMaxPos - xMinPos + 3;
		
		float playerScreenHeight = playerScreen.transform.localScale.y;
		float playerScreenWidth = playerScreen.transform.localScale.x;

		float scaleHeight = playerScreenHeight / tempHeight;
		float scaleWidth = playerScreenWidth / tempWidth;
		
		// With 3 units of margin, a 9 by 5 node box becomes 12 by 8, and a 10 by 6 area then gives
		// min(0.75, 0.833, 1) = 0.75. The cap of 1 only lets the puzzle shrink, and the result
		// multiplies the current scale.
		float finalScale = Mathf.Min(scaleHeight, scaleWidth, 1);

		gameObject.transform.localScale *= finalScale;
	}

	/// <summary>
	/// Nodes go in first, then edges, so objectCounter indexes the entry just added; each new
	/// Positions also rotates its object.
	/// </summary>
	private void StartPosition () {
		int objectCounter = 0;
		for (int i = 0; i < nodes.Length; i++) {
			objectPositions.Add(new Positions(nodes[i]));
			nodes[i].transform.position = objectPositions[objectCounter].topPosition;
			nodes[i].GetComponent<Node>().NodeLabelLocation();
			objectCounter++;
		}
		for (int i = 0; i < edges.Length; i++) {
			objectPositions.Add(new Positions(edges[i]));
			edges[i].transform.position = objectPositions[objectCounter].topPosition;
			objectCounter++;
		}
	}
}
