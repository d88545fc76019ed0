/*
 * Starts the Game scene from a menu button. It shows a looping loading message, plays the pressed
 * button's Spine animation and stores the chosen mode in GlobalSettings. It then loads the scene
 * in the background and activates it no sooner than two seconds after the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class ModeGameView : MonoBehaviour
{
    AsyncOperation scene;
    float timeInit;

    public void LoadScene(int type)
    {
        var globalMessage = ViewController.GenerateGlobalMessage();
        globalMessage.Message(new List<Message>()
        {
            new Message() {text = " Loading.", duration = 0.15f},
            new Message() {text = "  Loading..", duration = 0.15f},
            new Message() {text = "   Loading...", duration = 0.15f}
        }, true, 65).Show(true, 0, true);
        
        
        //Update de animation Current
        var currentElement = EventSystem.current.currentSelectedGameObject;
        var skeletonAnimation = currentElement.transform.GetChild(0).GetComponent<SkeletonGraphic>();
        // Without a SkeletonGraphic, the method returns before any mode is set or scene loaded,
        // and the loading message stays shown.
        if (skeletonAnimation == null)
        {
            return;
        }

        var nameAnimation = skeletonAnimation.GetComponent<SetterAnimation>();

        skeletonAnimation.AnimationState.SetAnimation(0, nameAnimation.nameAnimation, true);
        
        GlobalSettings.currentModeType = (TypePile.ModeType) type;
        //Load the scene
        scene = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Single);
        scene.allowSceneActivation = false;
        timeInit = Time.time;
        StartCoroutine(SceneLoaded(scene));
    }

    IEnumerator SceneLoaded(AsyncOperation operation)
    {
        // Unity holds async progress at 0.9 while activation is off, so this loop waits for that
        // mark.
        while (operation.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        // Pads the wait to two seconds: if loading took 0.5 s, it waits 1.5 s more.
        if (Time.time - timeInit < 2f)
        {
            yield return new WaitForSecondsRealtime(2f - (Time.time - timeInit));
        }

        operation.allowSceneActivation = true;
    }
}
