/*
 * Loads a chapter's script text into bundles of messages, each tagged with a puzzle number, a
 * state and a focus point, and posts them into the dialog panel this component sits on.
 * LoadChapterDialog parses the text, first adding single-line reaction bundles, then PastDialog
 * reposts the bundles for earlier puzzles in grey. BundleFinder starts a matching bundle, and each
 * later NextDialog call moves it one message forward, swapping a tap-prompt placeholder for the
 * real message while growing or shrinking the panel height. activeMessage holds the index of the
 * running bundle, or -1 when none is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DialogManager : MonoBehaviour
{
	public GameObject sheDialogBox;
	public GameObject heDialogBox;
	public GameObject alphanetDialogBox;
	public GameObject playerDialogBox;
	public GameObject tempDialogBox;

	public string[] text;
	public int activeMessage;
	public int lastReactionPost;
	public int numReactionPosts;
	List <DialogBundle> dialogSet;

	public void LoadChapterDialog()
	{
		// Once dialogSet exists, later calls return at once unless the graph flags a chapter
		// intro, which makes the whole set rebuild.
		if(dialogSet != null && !PuzzleManager.control.graph.chapterIntro)
			return;

		// Only gets converted once
		int[] puzzlePositions = GameManager.control.PuzzlePositions(GameManager.control.currentPuzzle);
		// Index 3 of the puzzle positions picks the chapter file; any value outside 1 to 6 leaves
		// text as it was.
		switch(puzzlePositions[3])
		{
			case 1:
				// Lines are split on '\n' only, so a trailing '\r' can remain, which is why the
				// tag checks below compare trimmed lines.
				text = (Resources.Load("Chapter 1") as TextAsset).text.Split('\n');
				break;
			case 2:
				text = (Resources.Load("Chapter 2") as TextAsset).text.Split('\n');
				break;
			case 3:
				text = (Resources.Load("Chapter 3") as TextAsset).text.Split('\n');
				break;
			case 4:
				text = (Resources.Load("Chapter 4") as TextAsset).text.Split('\n');
				break;
			case 5:
				text = (Resources.Load("Chapter 5") as TextAsset).text.Split('\n');
				break;
			case 6:
				text = (Resources.Load("Chapter 6") as TextAsset).text.Split('\n');
				break;
		}

		// -1 marks that no bundle is running, so NextDialog returns true at once.
		activeMessage = -1;
		// Reaction bundles go in first, so they hold indices 0 to 5 in this order, the index
		// ReactionPost reads; their puzzle number -1 keeps PastDialog from posting them.
		dialogSet = new List <DialogBundle>();

		// Build the reaction set
		SampleDialog("This node is blocked!",1,-1,-1,-1);
		SampleDialog("You need to undo a move first.",1,-1,-1,-1);
		SampleDialog("That's not what I said to do...",1,-1,-1,-1);
		SampleDialog("Sorry, the main menu is currently deactivated",1,-1,-1,-1);
		SampleDialog("Connections Missing!",1,-1,-1,-1);
		SampleDialog("\nEdges Found!",1,-1,-1,-1);

		// Load the chapter dialog
		List <string> tempText = new List<string>();
		List <int> tempPositions = new List<int>();
		int tempSection = 0;
		int tempFocus = -1;
		int tempFocusFlag = 0;
		// Set by a speaker tag line; the very next line is then taken whole as that speaker's
		// message, whatever it contains.
		bool nextText = false;

		// Offset for chapter position in a six chapter game
		int sixChapterOffset = (GameManager.control.puzzlesPerSeciton * GameManager.control.sectionsPerChapter) * (puzzlePositions[3] - 1);

		// Each line is a section header, a speaker tag, or the message right after a tag; any
		// other line is ignored.
		foreach(string line in text)
		{
			if(nextText)
			{
				tempText.Add(line);
				nextText = false;
				continue;
			}

			if(line.Contains("#Section "))
			{
				// A header flushes the section collected so far; the first flushed bundle gets
				// state 0 and every later one state 1. Its puzzle number is section*6+1 plus the
				// chapter offset, so section 2 in the first chapter gives 13.
				if(tempText.Count > 0)
				{
					SampleDialog(tempText,tempPositions,tempSection*6 + 1 + sixChapterOffset ,tempFocusFlag,tempFocus);
					tempFocusFlag = 1;
				}

				// The text after the first nine characters, the length of "#Section ", becomes the
				// section number for the next flush; a failed parse sets it to 0.
				int.TryParse(line.Substring(9),out tempSection);
				// A digit as the line's first character becomes this section's focus point;
				// otherwise it is -1.
				if(!int.TryParse(line.Substring(0,1),out tempFocus))
					tempFocus = -1;
				tempText.Clear();
				tempPositions.Clear();
			}
			else if(line.Trim().Equals("17-R"))
			{
				// Each tag adds one speaker code, so tempPositions stays as long as tempText: 0
				// for 17-R, 1 for sHE, 2 for AlphaNet, 3 for HE.
				nextText = true;
				tempPositions.Add(0);
			}
			else if(line.Trim().Equals("sHE"))
			{
				nextText = true;
				tempPositions.Add(1);
			}
			else if(line.Trim().Equals("AlphaNet"))
			{
				nextText = true;
				tempPositions.Add(2);
			}
			else if(line.Trim().Equals("HE"))
			{
				nextText = true;
				tempPositions.Add(3);
			}
		}

		// The last section gets state 3 and no +1, so section 2 in the first chapter lands on
		// puzzle 12; BundleFinder lowers the puzzle number by one for state 3, so asking for
		// puzzle 13 finds it.
		if(tempText.Count>0)
			SampleDialog(tempText,tempPositions,tempSection*6 + sixChapterOffset ,3,tempFocus);

		PastDialog();
	}

	public void SampleDialog(string message, int speaker, int puzzleNumber, int state, int focusPoint)
	{
		// Wraps one message in one-element lists so it goes through the same bundle builder.
		List <string> m = new List<string>();
		List <int> s = new List<int>();
		m.Add(message);
		s.Add(speaker);
		SampleDialog(m,s,puzzleNumber,state,focusPoint);
	}

	public void SampleDialog(List<string> messages, List<int> speakers, int puzzleNumber, int state, int focusPoint)
	{
		List <Dialog> dialogList = new List<Dialog>();

		// speakers needs at least as many entries as messages.
		for(int i=0;i<messages.Count;i++)
		{
			// This default covers any speaker code outside 0 to 3: the player box, but laid out as
			// not a player message.
			Dialog newDialog = new Dialog(playerDialogBox,messages[i],false,this.gameObject,tempDialogBox);
			if(speakers[i]==0)
			{
				// Only code 0 sets playerMessage, which right-aligns the text and picks the player
				// prompt wording.
				newDialog = new Dialog(playerDialogBox,messages[i],true,this.gameObject,tempDialogBox);
			}
			else if(speakers[i]==1)
			{
				newDialog = new Dialog(sheDialogBox,messages[i],false,this.gameObject,tempDialogBox);
			}
			else if(speakers[i]==2)
			{
				newDialog = new Dialog(alphanetDialogBox,messages[i],false,this.gameObject,tempDialogBox);
			}
			else if(speakers[i]==3)
			{
				newDialog = new Dialog(heDialogBox,messages[i],false,this.gameObject,tempDialogBox);
			}
			dialogList.Add(newDialog);
		}
		DialogBundle newBundle = new DialogBundle(dialogList,puzzleNumber,state,focusPoint);

		// The bundle's index in dialogSet is the message code used by StartDialog, NextDialog and
		// ReactionPost.
		dialogSet.Add(newBundle);
	}
		
	// Posts all dialog in the retrieved set is in the past
	void PastDialog()
	{
		// Remove intro prefab if already shown
		if(PuzzleManager.control.graph.chapterIntro || PuzzleManager.control.graph.completedChapterIntro)
		{
			// Destroy takes effect at the end of the frame, so childCount stays fixed while this
			// loop runs.
			for(int i=0;i<this.gameObject.transform.childCount;i++)
				Destroy(this.gameObject.transform.GetChild(i).gameObject);
			// Height 0 makes AdjustDialogBoxLayout place the next message at the top again.
			this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(this.gameObject.GetComponent<RectTransform>().rect.width,0);
		}

		// Post all old messages to the the dialog box
		int currentPuzzle = GameManager.control.currentPuzzle;
		for(int i=0;i<dialogSet.Count;i++)
		{
			// Bundles for earlier puzzles are reposted, and the current puzzle's too once its
			// chapter intro is done; -1 excludes reactions.
			if((dialogSet[i].puzzleNumber < currentPuzzle && dialogSet[i].puzzleNumber != -1) || 
				(dialogSet[i].puzzleNumber == currentPuzzle && PuzzleManager.control.graph.completedChapterIntro))
			{
				// DirectPost(false,true) posts each message as already read, so it shows grey.
				for(int j=0;j<dialogSet[i].dialog.Count;j++)
					dialogSet[i].dialog[j].DirectPost(false,true);
			}
		}
	}

	// A special dialog post which only accepts dialogue on the reaction list and will be short lived
	public void ReactionPost(int i)
	{
		ReactionPost(i,string.Empty);
	}

	public void ReactionPost(int i, string frontAdder)
	{
		// No reaction shows while the indicator is active.
		if(GameManager.control.isIndicatorActive)
			return;

		// Keeping the dialog on screen
		bool quickDialogPost = (lastReactionPost == i);
		bool useLongTimer = (i == (int)GameManager.DialogReaction.FAIL);
		// frontAdder goes before the bundle's first message; i must index a bundle, one of the
		// reactions by load order.
		GraphicsSystemControl.control.uiManager.ReactionDialog(frontAdder + dialogSet[i].dialog[0].message, useLongTimer, quickDialogPost);
		lastReactionPost = i;
	}

	/// <summary>
	/// Every bundle matching both puzzle number and state is started, and the focus point of the
	/// last match is returned, or -1 if none matched.
	/// </summary>
	public int BundleFinder(int puzzleNumber, int state)
	{
		int focusPoint = -1;
		// Adjust the chapter for completed chapters
		if(state==3)
			puzzleNumber--;
		for(int i=0;i<dialogSet.Count;i++)
		{
			bool puzzleMatch = dialogSet[i].puzzleNumber == puzzleNumber;
			bool stateMatch = dialogSet[i].state == state;
			if(puzzleMatch && stateMatch)
			{
				// The running chain is pushed to its end first, so its remaining messages are
				// posted before the new bundle starts.
				DialogBacklogClear();
				activeMessage = i;
				StartDialog(activeMessage);
				focusPoint = dialogSet[i].focusPoint;
				GraphicsSystemControl.control.specialFXController.NewStoryDialog();
			}
		}

		return focusPoint;
	}

	// For non-readers I need to clear the backlog before moving on
	void DialogBacklogClear()
	{
		while(!NextDialog(false));
	}

	/// <summary>
	/// Starting a bundle above numReactionPosts closes the bundle just before it; with playerRead
	/// false, OldDialog greys it only if its last message was posted as read.
	/// </summary>
	public void StartDialog(int newMessageCode)
	{
		if(dialogSet.Count <= 0)
			return;

		// Close the previous set of messages
		if(newMessageCode > numReactionPosts)
			dialogSet[newMessageCode-1].OldDialog(false);
		
		PostDialog(newMessageCode,false);
	}

	/// <summary>
	/// Returns true when no bundle is running, or when the running one has just posted its last
	/// message.
	/// </summary>
	public bool NextDialog(bool userCausedNext)
	{
		// Return true if already complete
		if(activeMessage == -1)
			return true;
		
		// Mark all old chains as old when possible
		if(activeMessage > numReactionPosts)
			for(int i=numReactionPosts;i<activeMessage;i++)
				dialogSet[i].OldDialog(userCausedNext);
		
		// Before this, every bundle from numReactionPosts up to the running one goes through
		// OldDialog.
		return PostDialog(activeMessage,userCausedNext);
	}

	// Returns a true/false depending on whether more chain is left
	bool PostDialog(int messageCode, bool playerRead)
	{
		// Any story post ends a run of repeated reactions.
		lastReactionPost = -1;
		dialogSet[messageCode].BundlePost(playerRead);

		// After the last message, activeMessage goes back to -1 and the dialog area effect turns
		// off; otherwise it stays on.
		if(!dialogSet[messageCode].pendingMessages)
		{
			activeMessage = -1;
			GraphicsSystemControl.control.specialFXController.DialogArea(false);
			return true;
		}

		GraphicsSystemControl.control.specialFXController.DialogArea(true);
		return false;
	}


	/// <summary>
	/// One chain of messages with a cursor, requestedMessage, starting at 0. For three messages,
	/// the first BundlePost posts message 0 and a placeholder for 1; the second greys 0 if read,
	/// reveals 1 and readies 2; the third reveals 2, clears pendingMessages and resets the cursor
	/// to 0.
	/// </summary>
	public class DialogBundle
	{
		public List <Dialog> dialog;
		public int requestedMessage;
		public int puzzleNumber;
		public int state;
		public int focusPoint;
		public bool pendingMessages;
		public bool readAll;

		public DialogBundle(List <Dialog> d, int pN, int s, int fP)
		{
			dialog = d;
			puzzleNumber = pN;
			state = s;
			focusPoint = fP;
		}

		public void BundlePost(bool playerRead)
		{
			// Mark current message as old
			if(requestedMessage-1 >= 0)
				dialog[requestedMessage-1].SetOld(playerRead);
			// Only the first message is posted directly; later ones replace the placeholder left
			// by the previous call.
			if(requestedMessage == 0)
				dialog[requestedMessage].DirectPost(true,false);
			else
				dialog[requestedMessage].RevealPost();
			
			// Get next message ready
			if(requestedMessage+1 < dialog.Count)
			{
				dialog[requestedMessage+1].ReadyPost();
				// Move up to next dialog (up the chain)
				pendingMessages = true;
				requestedMessage += 1;
			}
			else
			{
				pendingMessages = false;
				// readAll records whether the final step came from the player, which OldDialog
				// checks.
				readAll = playerRead;
				requestedMessage = 0;
			}
		}

		/// <summary>
		/// Past the guard, playerRead or readAll is true, so every message is greyed; SetOld skips
		/// those already grey.
		/// </summary>
		public void OldDialog(bool playerRead)
		{
			// If the user is skipping this entire set then they are a reader
			if(!playerRead && !readAll)
				return;
			
			for(int i=0;i<dialog.Count;i++)
				dialog[i].SetOld(playerRead || readAll);
		}
	}


	/// <summary>
	/// One message. gameObject is the panel it is posted into, and newMessage is the last UI object
	/// made for it, either the placeholder or the message itself.
	/// </summary>
	public class Dialog
	{
		public GameObject dialogBox;
		public GameObject newMessage;
		public GameObject gameObject;
		public GameObject tempObject;
		public Transform transform;

		public string message;
		public bool playerMessage;

		Color showColor;
		bool oldMessage;

		string tempPlayerMessage = "Tap to send next message";
		string tempOtherMessage = "Tap to see next message";

		public Dialog(GameObject o, string m, bool pm, GameObject go, GameObject tempO)
		{
			dialogBox = o;
			message = m;
			playerMessage = pm;
			tempObject = tempO;
			gameObject = go;
			transform = gameObject.transform;
			showColor = Color.white;
		}

		// When a new dialog is coming up, no need to call revealpost
		public void DirectPost(bool newDialog, bool playerRead)
		{
			// A fresh copy of the speaker's box is made under the panel each time this runs.
			ObjectCreate(dialogBox);
			oldMessage = false;
			Text textPrefab = newMessage.GetComponentInChildren<Text>();
			Image dialogPrefab = newMessage.GetComponentInChildren<Image>();
			textPrefab.text = message;
			textPrefab.fontStyle = FontStyle.Normal;
			textPrefab.color = showColor;
			dialogPrefab.color = Color.white;

			// Grows the panel by this message's height; alignment is set only when the text fits
			// the prefab's own height.
			bool completed = AdjustDialogBoxLayout(false);
			if(completed)
			{
				// Alignment of text in the prefab
				if(playerMessage)
					textPrefab.alignment = TextAnchor.MiddleRight;
				else
					textPrefab.alignment = TextAnchor.MiddleLeft;
			}
			// A new message stays white; an old one turns grey only when playerRead is true.
			if(newDialog)
				textPrefab.color = Color.white;
			else
				SetOld(playerRead);
		}
			
		public void SetOld(bool markOld)
		{
			// Greying happens at most once, and never when markOld is false.
			if(oldMessage || !markOld)
				return;
			
			oldMessage = true;
			Text textPrefab = newMessage.GetComponentInChildren<Text>();
			textPrefab.color = Color.gray;
		}

		public void ReadyPost()
		{
			// The placeholder becomes newMessage, so the next RevealPost measures and removes it.
			ObjectCreate(tempObject);
			Text textPrefab = newMessage.GetComponentInChildren<Text>();

			// Tap next part
			if(playerMessage)
				textPrefab.text = tempPlayerMessage;
			else
				textPrefab.text = tempOtherMessage;
			textPrefab.fontStyle = FontStyle.BoldAndItalic;

			AdjustDialogBoxLayout(false);
		}

		public void RevealPost()
		{
			// Order matters: the panel shrinks by the placeholder's height while newMessage still
			// points at it, then the real message is made and grows the panel from that same spot.
			AdjustDialogBoxLayout(true);
			Destroy(newMessage.gameObject);
			
			DirectPost(true,true);
		}

		void ObjectCreate(GameObject newObject)
		{
			// SetParent with false keeps the prefab's local values, and scale is reset to 1 under
			// the panel.
			newMessage = Instantiate(newObject,this.transform.position,this.transform.rotation) as GameObject;
			newMessage.transform.SetParent (this.transform,false);
			
			RectTransform newMessageTransform = newMessage.GetComponent<RectTransform>();
			newMessageTransform.localScale = new Vector3(1,1,1);
		}
		
		// Add or remove dialog box height
		bool AdjustDialogBoxLayout(bool remove)
		{
			RectTransform newMessageReference = newMessage.GetComponent<RectTransform>();
			RectTransform dialogBoxReference = gameObject.GetComponent<RectTransform>();
			float newMessageHeight = 0;
			float messageBuffer = 10;

			// Height is the larger of the text's preferred height and the box's rect height, plus
			// 10.
			newMessageHeight = Mathf.Max(newMessageReference.transform.GetChild(0).GetComponent<Text>().preferredHeight, newMessageReference.rect.height) + messageBuffer;
			// The object goes at the panel's current bottom before the panel is resized.
			newMessageReference.anchoredPosition = new Vector3(0,-1*dialogBoxReference.rect.height,0);

			if(remove)
				dialogBoxReference.sizeDelta = new Vector2(dialogBoxReference.rect.width,dialogBoxReference.rect.height - newMessageHeight);
			else
				dialogBoxReference.sizeDelta = new Vector2(dialogBoxReference.rect.width,dialogBoxReference.rect.height + newMessageHeight);

			// True when the text fits: with a 40-high box, preferred height 30 gives 50, equal to
			// 40+10, so true; preferred 55 gives 65, so false.
			return newMessageHeight == newMessageReference.rect.height + messageBuffer;
		}
	}
}
