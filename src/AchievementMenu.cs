/*
 * Builds the scrolling achievement list from PlayerData. Start creates one row per achievement
 * from a template and stacks the rows downward. It picks each row's sprite, marks the achievement
 * seen, then sizes the content rect to fit all rows. AchievementObject wraps a row's child widgets
 * and restyles them from the live achievement data. RefreshAchObject lets other scripts restyle
 * one row by key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementMenu : MonoBehaviour
{
    public int achievementGap;

    /// <summary>
    /// Index 10 holds the sprite shown for unseen achievements, so every achievement's imageIndex
    /// must fall in 0..10.
    /// </summary>
    public Sprite[] achievementImages = new Sprite[11];

    public GameObject achievementTemplate;
    GameObject menuObject;

    List<AchievementObject> achObjects;

    int currentChapter;

    /// <summary>
    /// Destroys the gameplay graphics and background singletons if they are still alive on entering
    /// this menu.
    /// </summary>
    void Awake()
    {
        if(GraphicsSystemControl.control != null){
            Destroy(GraphicsSystemControl.control.gameObject);
        }

        if(BackgroundControl.control != null){
            Destroy(BackgroundControl.control.gameObject);
        }
    }

    void Start()
    {
        // Entire Menu
        PlayerData.control.Load();

        achObjects = new List<AchievementObject>();

        menuObject = GameObject.Find("MenuObjects");

        // Rows are added to achObjects in the same order as the achievements list, so a row's list
        // position equals its achievement index.
        for(int i = 0; i < PlayerData.control.achievementData.achievements.Count; i++){
            GameObject achieve = (GameObject)Instantiate(achievementTemplate, menuObject.transform.position, menuObject.transform.rotation);
            achieve.transform.SetParent(menuObject.transform, false);
            achieve.transform.localScale = new Vector3(1,1,1);
            // Rows step down by achievementGap with a 20-unit top margin; with a gap of 100, row 2
            // sits at y = -220.
            achieve.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -i*achievementGap - 20, 0);

            int index = PlayerData.control.achievementData.achievements[i].imageIndex;
            if(PlayerData.control.achievementData.achievements[i].Unseen())
                index = 10;
                
            // The constructor styles the row before MarkSeen runs below, so an achievement unseen
            // until now gets the full-brightness look on this visit.
            AchievementObject a = new AchievementObject(achieve, i, achievementImages[index]);
            achObjects.Add(a);

            PlayerData.control.achievementData.achievements[i].MarkSeen();
        }

        // Sets the bottom offset to -(count × gap), e.g. 11 achievements with a gap of 100 give
        // -1100, so the content rect reaches below the last row.
        menuObject.GetComponent<RectTransform>().offsetMin = new Vector2(menuObject.GetComponent<RectTransform>().offsetMin.x, -1*(PlayerData.control.achievementData.achievements.Count * achievementGap));
    }

    /// <summary>
    /// Depends on achObjects matching achievement order, as built in Start.
    /// </summary>
    public void RefreshAchObject(PlayerData.AchievementData.KEY key){
        int achIndex = PlayerData.control.achievementData.AchievementIndex(key);
        achObjects[achIndex].Update();
    }

    public void MenuButtion(){
        GameManager.control.LoadScene((int)GameManager.SceneNav.MAIN_MENU);
    }

    /// <summary>
    /// Wraps one row and restyles it from the achievement at achIndex.
    /// </summary>
    public class AchievementObject{
        Button button;
        Image image;
        Text title;
        Text description;

        int achIndex;

        /// <summary>
        /// Expects the row's children in this order: image, title, description, and a fourth child
        /// that is hidden at creation.
        /// </summary>
        public AchievementObject(GameObject o, int aI, Sprite s){
            image = o.transform.GetChild(0).gameObject.GetComponent<Image>();
            title = o.transform.GetChild(1).gameObject.GetComponent<Text>();
            description = o.transform.GetChild(2).gameObject.GetComponent<Text>();
            button = o.GetComponent<Button>();
            achIndex = aI;

            o.transform.GetChild(3).gameObject.SetActive(false);

            image.overrideSprite = s;

            Update();
        }

        /// <summary>
        /// Unseen is checked before complete. Unseen rows get alpha 1 and shade 1, completed rows
        /// get 0.5 and 0.4, and all others get 0.7 and 0.7.
        /// </summary>
        public void Update(){
            float titleShade = 0.7f;
            float bckgrndAlpha = 0.7f;
            if(PlayerData.control.achievementData.achievements[achIndex].Unseen()){
                bckgrndAlpha = 1;
                titleShade = 1;
            }
            else if(PlayerData.control.achievementData.achievements[achIndex].complete){
                bckgrndAlpha = 0.5f;
                titleShade = 0.4f;
            }

            image.color = new Color(1, 1, 1, bckgrndAlpha);
            title.color = new Color(titleShade, titleShade, titleShade, 1);
            title.text = PlayerData.control.achievementData.achievements[achIndex].title;

            description.color = new Color(titleShade, titleShade, titleShade, 1);
            // Progress text is appended straight after the description with no separator.
            description.text = PlayerData.control.achievementData.achievements[achIndex].description + PlayerData.control.achievementData.achievements[achIndex].GetProgress();

            // Only the social-key achievement, and only while incomplete, can be clicked, which is
            // how the code panel is reached.
            if(PlayerData.control.achievementData.achievements[achIndex].key == PlayerData.AchievementData.KEY.SOCIAL_KEY && !PlayerData.control.achievementData.achievements[achIndex].complete){
                button.interactable = true;
            }
            else{
                button.interactable = false;
            }
        }
    }
}
