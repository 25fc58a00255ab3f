/*
 * Public void methods, each taking nothing, a bool or a string, that animation events or UI
 * callbacks can call to play SoundManager sounds, toggle child Animators, raise the parent Canvas
 * order, step a thermometer readout, open a popup or finish the syrup item. Only the thermometer
 * value and text are kept as state; everything else is looked up by hierarchy path or child index
 * at call time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AnimEvents : MonoBehaviour {
    #region variables
    public Text thermometerText;
    /// <summary>
    /// Starting reading; each AddValueToThemometer call adds 0.2 and nothing here resets it.
    /// </summary>
    public double thermometerValue=35.5;
    #endregion
    #region functions
    public void LoadScene()
    {
        // Loads by scene name, so a scene called Loading must be in the build settings.
        Application.LoadLevel("Loading");
    }

    public void PlayButtonClickSound(bool playButtonSound)
    {
        if (playButtonSound)
        {
            SoundManager.Instance.Play_ButtonClick();
        }
    }
    public void AddValueToThemometer()
    {
        thermometerValue += 0.2;
        // Shows the stored value rounded to one decimal: from 35.5, one call shows 35.7.
        thermometerText.text = Math.Round(thermometerValue,1).ToString();
    }
    public void PlaySound(string soundName)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.PlaySound(soundName);
        }
    }
    public void SetOrderInLayer()
    {
        // Without overrideSorting a nested Canvas uses its parent's order, so the sortingOrder of
        // 2 would have no effect.
        transform.parent.GetComponent<Canvas>().overrideSorting = true;
        transform.parent.GetComponent<Canvas>().sortingOrder = 2;
    }
    public void CarTurnOn()
    {
        transform.GetChild(0).GetComponent<Animator>().enabled = true;
    }
    public void CarTurnOff()
    {
        transform.GetChild(0).GetComponent<Animator>().enabled = false;
    }
    public void EnableNotesAnimator()
    {
        transform.Find("ButtonSound/Notes").GetComponent<Animator>().enabled=true;   
    }
    public void PlayChangeClothesSound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ChangeClothes();
        }
    }
    public void ShowThermometersPopUp()
    {
        MenuManager _menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
        // GameObject.Find returns only active objects, so the popup must be active in the
        // hierarchy when this runs.
        GameObject _popUpMenu = GameObject.Find("Canvas/PopUps/PopUpThermometers");
        _menuManager.ShowPopUpMenu(_popUpMenu);
    }
    public void PlayPlasterAndClockSound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SmallClock();
            SoundManager.Instance.Play_Plaster();
        }
    }
    public void PlayCremeSound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ItemCreme();
        }
    }
    public void PlaySpraySound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ItemSpray();
        }
    }
    public void PlayScissorsSound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ItemScissors();
        }
    }
    public void FinishSirupItem()
    {
        // Walks from the first game phase's second child to ItemSirup and marks that drag item
        // done; each step assumes its object exists.
        GameObject.Find("LevelPigDoctorManager").GetComponent<LevelPigDoctorManager>().gamePhases[0].GetChild(1).Find("ItemSirup").GetComponent<ItemDrag>().ItemDone();
    }

    #endregion
}
