using UnityEngine;
//Direct the Frame buffer to a disk file.
//Useful for making movies of your game using Time.captureFramerate.
public class FrameCapture : MonoBehaviour {
    private string folder = "ScreenshotMovieOutput";
    private int frameRate = 25;
    public bool gameplayCapture;
    public bool puzzleCompleteCapture;
    public bool puzzleMoveCapture;
    private int sizeMultiplier = 1;
    int count = 1;
    string realFolder = "";
    //Folder for sequentially named screenshots: "ScreenshotMovieOutput" by default

    void Start () {
        // Set the playback framerate (real time will not relate to game time after this).
        Time.captureFramerate = frameRate;
        // Create the folder
        realFolder = folder;
        count = 1;
        // Picks the first unused folder name: base, then base1, base2 and so on, so earlier
        // captures are never overwritten.
        while (System.IO.Directory.Exists(realFolder)) {
            realFolder = folder + count;
            count++;
        }
        System.IO.Directory.CreateDirectory(realFolder);
    }

    //Capture Gameplay
    void Update (){
        if (gameplayCapture){
            ScreenShot();
        }
    }

    //Approve capture for a puzzle finish (game over)
    public void FinalScreenCapture(){
        if (puzzleCompleteCapture){
            ScreenShot();
        }
    }

    //Approve capture for a logged move - called by GameManager.CheckPuzzleProgress
    public void MoveScreenCapture(){
        if (puzzleMoveCapture){
            ScreenShot();
        }
    }

    //Capture single screenshot
    public void ScreenShot(){
        //Name the frame
        string fileName = string.Format("{0}/shot {1:D04}.png", realFolder, Time.frameCount);
        Application.CaptureScreenshot(fileName, sizeMultiplier);
    }

}
