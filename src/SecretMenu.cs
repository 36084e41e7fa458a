/*
 * Builds the secret-puzzle menu and routes taps on it to puzzles. Start loads player data and
 * creates sixteen SecretNetwork entries, each pairing a puzzle number counted from
 * SECRET_PUZZLE_START with the number of completed achievements needed to unlock it. It then
 * places one copy of the template per entry in a two-column layout, and each entry sets up its own
 * button, image and counter. Update counts a mouse release as a tap only if the pointer moved less
 * than scrollTolerance since the press. It then raycasts and hands a hit "SecretPuzzleButton" to
 * the entry whose index the button's ButtonData holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecretMenu : MonoBehaviour
{
    /// <summary>
    /// Horizontal offset of each column from the menu's anchor; dropDistance below is the vertical
    /// spacing between rows.
    /// </summary>
    public int shiftDistance;
    public int dropDistance;
    /// <summary>
    /// ObjectSetup reads index 1 for unlocked networks and index 2 for unlocked networks whose
    /// puzzle already has points.
    /// </summary>
    public Sprite[] achievementImages = new Sprite[3];

    public GameObject secretNetworkTemplate;
    /// <summary>
    /// Largest screen-space distance, in pixels, between press and release for the release to count
    /// as a tap rather than a scroll.
    /// </summary>
    public int scrollTolerance;

    GameObject menuObject;
    List<SecretNetwork> secretNetworks;

    int currentChapter;

    /// <summary>
    /// Mouse position at the last press, compared with the release position in Update.
    /// </summary>
    Vector3 downPosition;

    private void Awake()
    {
        if (GraphicsSystemControl.control != null) {
            Destroy(GraphicsSystemControl.control.gameObject);
        }
        if (BackgroundControl.control != null) {
            Destroy(BackgroundControl.control.gameObject);
        }
    }

    void Start()
    {
        PlayerData.control.Load();

        menuObject = GameObject.Find("MenuObjects");
        // Secret puzzle numbers start at this enum value, and network i uses the value plus i.
        int spsOffset = (int)Puzzles.PuzzleNavOne.SECRET_PUZZLE_START;
        
        secretNetworks = new List<SecretNetwork>();
        // The second argument is the achievement count needed to unlock; thresholds rise by 3 up
        // to 28, then by 2 up to 40.
        secretNetworks.Add(new SecretNetwork(spsOffset + 0, 1));
        secretNetworks.Add(new SecretNetwork(spsOffset + 1, 4));
        secretNetworks.Add(new SecretNetwork(spsOffset + 2, 7));
        secretNetworks.Add(new SecretNetwork(spsOffset + 3, 10));
        secretNetworks.Add(new SecretNetwork(spsOffset + 4, 13));
        secretNetworks.Add(new SecretNetwork(spsOffset + 5, 16));
        secretNetworks.Add(new SecretNetwork(spsOffset + 6, 19));
        secretNetworks.Add(new SecretNetwork(spsOffset + 7, 22));
        secretNetworks.Add(new SecretNetwork(spsOffset + 8, 25));
        secretNetworks.Add(new SecretNetwork(spsOffset + 9, 28));
        secretNetworks.Add(new SecretNetwork(spsOffset + 10, 30));
        secretNetworks.Add(new SecretNetwork(spsOffset + 11, 32));
        secretNetworks.Add(new SecretNetwork(spsOffset + 12, 34));
        secretNetworks.Add(new SecretNetwork(spsOffset + 13, 36));
        secretNetworks.Add(new SecretNetwork(spsOffset + 14, 38));
        secretNetworks.Add(new SecretNetwork(spsOffset + 15, 40));

        // Entries alternate left and right, and dropHeight only grows after a right-side
        // placement, so entries 0 and 1 share row 0, 2 and 3 share row 1, and so on; for example,
        // i = 5 lands on the right at y = -2 * dropDistance.
        bool rightSide = false;
        int dropHeight = 0;
        int completionCount = PlayerData.control.achievementData.NumCompleted();

        for (int i = 0; i < secretNetworks.Count; i++)
        {
            GameObject temp = (GameObject)Instantiate(secretNetworkTemplate, menuObject.transform.position, menuObject.transform.rotation);
            // Passing false keeps the template's local layout under the menu instead of preserving
            // the world transform it was instantiated with.
            temp.transform.SetParent(menuObject.transform, false);
            temp.transform.localScale = new Vector3(1f, 1f, 1f);

            if (rightSide)
            {
                temp.GetComponent<RectTransform>().anchoredPosition = new Vector3(shiftDistance, -1 * dropHeight * dropDistance, 0);
                dropHeight++;
            }
            else
            {
                temp.GetComponent<RectTransform>().anchoredPosition = new Vector3(-shiftDistance, -1 * dropHeight * dropDistance, 0);
            }
            rightSide = !rightSide;

            // i becomes the button's index, which Update uses to find the entry again, so list
            // order and placement order must match.
            secretNetworks[i].ObjectSetup(temp, completionCount, i, achievementImages);

        }

        // After the loop dropHeight equals the row count (8 for 16 entries), so the bottom offset
        // becomes -(8 + 1) * dropDistance, sizing the scrollable area one row past the last.
        menuObject.GetComponent<RectTransform>().offsetMin =
            new Vector2(menuObject.GetComponent<RectTransform>().offsetMin.x, -1 * (dropHeight + 1) * dropDistance);
    }
    

    // Update is called once per frame
    void Update()
    {
        bool touchDown = Input.GetMouseButtonDown(0);
        bool touchUp = Input.GetMouseButtonUp(0);

        if (touchDown)
        {
            downPosition = Input.mousePosition;
        }

        if (touchUp)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool collided = Physics.Raycast(ray, out hit, 100.0f);

            // Both a collider within 100 units and a short press-to-release distance are required,
            // so dragging to scroll the list does not open a puzzle.
            if (collided && Vector3.Distance(downPosition, Input.mousePosition) < scrollTolerance)
            {
                string collisionTag = hit.collider.tag;
                Debug.Log(collisionTag);
                if (collisionTag == "SecretPuzzleButton")
                {
                    // LoadPuzzle checks the unlock state itself, so tapping a locked button does
                    // nothing unless GameManager's levelUnlock is set.
                    secretNetworks[hit.collider.gameObject.GetComponent<ButtonData>().buttonIndex].LoadPuzzle();
                }
            }
        }
    }

    public void MenuButtion()
    {
        GameManager.control.LoadScene((int)GameManager.SceneNav.MAIN_MENU);
    }
    
    /// <summary>
    /// One secret puzzle's number and unlock threshold, plus the ButtonData it configured;
    /// ObjectSetup must run before LoadPuzzle, which reads button.
    /// </summary>
    public class SecretNetwork
    {
        int secretPuzzleOne;
        int unlockAt;
        ButtonData button;

        public SecretNetwork(int sP, int ulA)
        {
            unlockAt = ulA;
            secretPuzzleOne = sP;
        }

        public void ObjectSetup(GameObject o, int completedAchievements, int position, Sprite[] images)
        {
            
            // For example, 4 completed achievements unlock the entries with thresholds 1 and 4,
            // and the rest stay locked.
            bool unlocked = completedAchievements >= unlockAt;

            // The template must have child 0 carrying ButtonData and Image, and child 1 carrying
            // Text.
            button = o.transform.GetChild(0).gameObject.GetComponent<ButtonData>();
            button.buttonIndex = position;
            button.active = unlocked;

            Image image = o.transform.GetChild(0).gameObject.GetComponent<Image>();
            Text counter = o.transform.GetChild(1).gameObject.GetComponent<Text>();

            // Locked entries show progress such as "5/7"; both unlocked branches clear it.
            string counterTextValue = completedAchievements + "/" + unlockAt;
            float imageAlpha = 0.6f;
            float counterAlpha = 0.7f;
            // pData is zero-based while puzzle numbers start at 1, hence the -1; any positive
            // totalPoints counts as completed.
            bool completedNetwork = PlayerData.control.pData[secretPuzzleOne - 1].totalPoints > 0;

            if (unlocked)
            {
                counterAlpha = imageAlpha = 1f;

                if (completedNetwork)
                {
                    image.overrideSprite = images[2];
                    counterTextValue = string.Empty;
                }
                else
                {
                    image.overrideSprite = images[1];
                    counterTextValue = string.Empty;
                }
                
            }

            // These values set the RGB grey level with alpha fixed at 1, so locked entries render
            // tinted to 0.6 (image) and 0.7 (counter) rather than translucent.
            image.color = new Color(imageAlpha, imageAlpha, imageAlpha, 1);
            counter.color = new Color(counterAlpha, counterAlpha, counterAlpha, 1);
            counter.text = counterTextValue;

        }

        public void LoadPuzzle()
        {
            if (button.active || GameManager.control.levelUnlock)
            {
                GameManager.control.LoadPuzzle(secretPuzzleOne);
            }
        }
    }

     
    
}
