/*
 * Types the credits text one character at a time. Update appends a character only when
 * showNextLetter is set. The Delay coroutine sets it again after the chosen wait, so only one step
 * runs at a time. Two-character markers in the message change the pacing and the key-tap sound,
 * and they are never shown. After the last character, the animator's Exit trigger fires.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CreditMenu : MonoBehaviour
{
    public float standardWaitTime;
    public float longWaitTime;

    /// <summary>
    /// Markers: *W gives the next character the long wait, *N toggles zero-wait mode, and *S
    /// toggles the key-tap sound.
    /// </summary>
    string longWaitIndicator = "*W";
    string noWaitIndicator = "*N";
    string soundIndicator = "*S";

    string creditsMessage;
    int messageIndex = 0;
    /// <summary>
    /// Starts true so the first character appears on the first frame.
    /// </summary>
    bool showNextLetter = true;

    bool noWait = false;

    Text creditTextObject;

    bool playKeyTap = false;
    AudioSource keyTap;

    void Awake()
    {
        keyTap = gameObject.GetComponent<AudioSource>();
        creditsMessage = "*NC:\\Project_sHE>*N *W *Scredits.exe*S\n*W. *W. *W.\n*NSPECIAL THANK YOU to all of our family and friends for their support.*N  \n*NGRAPHICS AND PROGRAMMING developed in-house at Brightleaf Studio.*N  \n*NAUDIO thanks to materials licensed under Creative Commons 0, thank you for your selfless contribution.*N\n\n*NThank you for playing!\nLet us know what you think: @BrightleafStudio*N *W \n\n*NC:\\Project_sHE>*N *W *Scd C:\\Project_HE*S\n\n*NC:\\Project_HE>*N *W *SrestoreHE.exe*S\n*NLoading*N *W. *W. *W.";
        creditTextObject = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        // Clearing the flag after the call stops a second character until Delay finishes.
        if(showNextLetter){
            UpdateCredits();
            if(playKeyTap)
                keyTap.Play();
            showNextLetter = false;
        }
    }

    void UpdateCredits(){
        if(messageIndex < creditsMessage.Length){
            float wait = standardWaitTime;
            if(noWait)
                wait = 0;

            // A marker is recognised only if at least one character follows it, since that
            // character is printed in the same step.
            if(messageIndex + 2 < creditsMessage.Length){
                if(creditsMessage.Substring(messageIndex, 2) == longWaitIndicator && !noWait){
                    wait = longWaitTime;
                    messageIndex = messageIndex + 2;
                }
                else if(creditsMessage.Substring(messageIndex, 2) == noWaitIndicator){
                    // *N markers come in pairs around text that should appear instantly.
                    noWait = !noWait;
                    wait = 0;
                    messageIndex = messageIndex + 2;
                }
                else if(creditsMessage.Substring(messageIndex, 2) == soundIndicator){
                    // The sound setting takes effect in Update right after this call, starting
                    // with the character printed in this step.
                    playKeyTap = !playKeyTap;
                    messageIndex = messageIndex + 2;
                }
            }

            // After a marker is skipped, the character after it is printed now. For "*Scd" the
            // index moves past "*S" and "c" is appended.
            creditTextObject.text = creditTextObject.text + creditsMessage.Substring(messageIndex, 1);
            StartCoroutine(Delay(wait));

            messageIndex++;
            // Once past the end, the outer length check makes later calls do nothing.
            if(messageIndex >= creditsMessage.Length){
                gameObject.GetComponent<Animator>().SetTrigger("Exit");
            }
        }
    }

    /// <summary>
    /// Waits, then reopens the gate that Update checks.
    /// </summary>
    IEnumerator Delay(float delayTime){
        yield return new WaitForSeconds(delayTime);

        showNextLetter = true;
    }
}
