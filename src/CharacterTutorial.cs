/*
 * Drives a tutorial character that shows lines from textPool one at a time, fading each line out
 * and in while a talking layer on characterAnimator plays for two seconds. Start sets up input,
 * hides the animated child, then shows either one random line or the first line in order.
 * ShowCharacterTutorial brings the character in after a delay and HideCharacterTutorial plays its
 * exit; coroutines are started and stopped by name, so a new call cancels a running one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using System;

public class CharacterTutorial : MonoBehaviour {
    [SerializeField]
    public Text characterText;
    [SerializeField]
    public GameObject continueButtonHolder;
    [SerializeField]
    public Animator characterAnimator;
    [SerializeField]
    public bool randomizeText;
    [SerializeField]
    public string[] textPool;
    private GameObject animHolder;
    private Animator anim;
    /// <summary>
    /// Starts at -1 so the first First or Next call raises it to 0, the first line.
    /// </summary>
    private int textCounter = -1;

    private void Start()
    {
        StopTalking();
        GetComponent<Button>().enabled = false;
        GetComponent<Collider2D>().enabled = true;
        GetComponent<RaycastTarget>().enabled = true;
        animHolder = transform.GetChild(0).gameObject;
        anim = animHolder.GetComponent<Animator>();
        animHolder.SetActive(false);

        // Random mode shows one line and leaves the continue holder as it is; textCounter stays
        // -1.
        if (randomizeText == true)
        {
            characterText.text = textPool[UnityEngine.Random.Range(0, textPool.Length)];
        }
        else
        {
            continueButtonHolder.SetActive(false);
            First();
        }
    }
    public  void ShowCharacterTutorial(float delay)
    {
        StopCoroutine("CShowCharacterTutorial");
        StartCoroutine("CShowCharacterTutorial", delay);
    }
    private  IEnumerator CShowCharacterTutorial(float delay)
    {
        GetComponent<Collider2D>().enabled = true;
        GetComponent<RaycastTarget>().enabled = true;
        yield return new WaitForSeconds(delay);
        animHolder.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        GetComponent<Button>().enabled = true;
        StartTalking();
        Invoke("StopTalking", 2.0f);
    }
    private void First()
    {
        textCounter++;

        // Past the last line nothing changes. Reaching the last index, such as 2 in a three-line
        // pool, disables further taps and reveals the continue button instead.
        if (textCounter < textPool.Length)
        {
            if (textCounter == textPool.Length - 1)
            {
                GetComponent<Button>().interactable = false;
                continueButtonHolder.SetActive(true);
            }
            StopCoroutine("ChangeText");
            StartCoroutine("ChangeText");
        }
    }
    /// <summary>
    /// Same stepping as First, plus a click sound when SoundManager exists.
    /// </summary>
    public void Next()
    {
        textCounter++;

        if (textCounter < textPool.Length)
        {
            if (textCounter == textPool.Length - 1)
            {
                GetComponent<Button>().interactable = false;
                continueButtonHolder.SetActive(true);
            }
            StopCoroutine("ChangeText");
            StartCoroutine("ChangeText");
        }
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ButtonClick();
        }
    }
    private IEnumerator ChangeText()
    {
        // Cancels a pending StopTalking so the one scheduled at the end gives the new line a full
        // two seconds of talking.
        CancelInvoke("StopTalking");
        do
        {
            characterText.color -= new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (characterText.color.a > 0.1f);
        // Multiplying by (1,1,1,0) keeps the RGB and sets alpha to exactly 0, since the fade loop
        // stops anywhere at or below 0.1.
        characterText.color *= new Color(1, 1, 1, 0);
        yield return new WaitForEndOfFrame();

        characterText.text = textPool[textCounter];
        // Fades back in by 0.1 every 0.02 s, about nine or ten steps from 0, then snaps alpha to 1
        // below.
        do
        {
            characterText.color += new Color(0, 0, 0,0.1f);
            yield return new WaitForSeconds(0.02f);
        }
        while (characterText.color.a < 0.9f);

        characterText.color = new Color(characterText.color.r, characterText.color.g, characterText.color.b, 1);


        StartTalking();
        Invoke("StopTalking", 2.0f);
    }
    public void HideCharacterTutorial()
    {
        StopTalking();
        continueButtonHolder.SetActive(false);
        StopCoroutine("CShowCharacterTutorial");
        StopCoroutine("CHideCharacterTutorial");
        StartCoroutine("CHideCharacterTutorial");
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ButtonClick();
        }
    }
    private IEnumerator CHideCharacterTutorial()
    {
        GetComponent<Button>().enabled = false;
        GetComponent<RaycastTarget>().enabled = false;
        // Restarts the exit state from time 0 on layer 0 of the child's Animator; the one-second
        // wait below lets it play before the holder is hidden.
        anim.Play("MermaidDepart",0,0.0f);
        yield return new WaitForEndOfFrame();
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(1.0f);
        animHolder.SetActive(false);
    }
    private void StartTalking()
    {
        // Layer 1's weight is the talking switch: 1 blends it fully in, StopTalking sets it back
        // to 0.
        characterAnimator.SetLayerWeight(1, 1);
    }
    private void StopTalking()
    {
        characterAnimator.SetLayerWeight(1, 0);
    }


}
