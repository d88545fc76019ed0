/*
 * Plays a coin reward animation. A coin prefab is placed at the start point under a new move panel
 * and plays its Spine animation once. When that animation completes, a coroutine slides the coin
 * to the target in 0.4 seconds of unscaled time, then destroys the panel and runs the callback.
 * The two entry points only choose the target: either the first child of a coin panel or an object
 * tagged TargetCoin - Animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CoinHelper
{
    public static void CreateCoinWithPanel(Vector3 from, Action callback = null, ModeView mode = ModeView.Left)
    {
        // Reuses a coin panel already in the scene; otherwise it creates the left or right
        // variant. Either way, the target is that panel's first child.
        PanelCoinAnimationView panelAnimation = UnityEngine.Object.FindObjectOfType<PanelCoinAnimationView>();
        if(panelAnimation == null)
        {
            GameObject panel = mode == ModeView.Left ? ViewController.GetPrefab("Prefab/UI/UI Panel Coin Animation - Left") : ViewController.GetPrefab("Prefab/UI/UI Panel Coin Animation - Right");
            panel.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            panel.GetComponent<PanelCoinAnimationView>().Show();
            CreateCoin(from, panel.transform.GetChild(0).position, callback);
        }
        else
        {
            panelAnimation.Show();
            CreateCoin(from, panelAnimation.transform.GetChild(0).position, callback);
        }
    }

    public static void CreateCoin_SceneMenu(Vector3 from, Action callback = null)
    {
        var targetCoin = GameObject.FindGameObjectWithTag("TargetCoin - Animation");
        Vector3 to = targetCoin.transform.position;
        CreateCoin(from, to, callback);
    }


    public static void CreateCoin(Vector3 from, Vector3 to, Action callback = null)
    {
        GameObject panel = ViewController.GetPrefab("Prefab/UI/UI Coin Animation Move");
        panel.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        CoinAnimationView view = panel.GetComponent<CoinAnimationView>();

        SoundsMenuController.MenuButton();

        GameObject coin = ViewController.GetPrefab("Prefab/UI/Coin");
        coin.transform.position = from;
        // Because the coin is parented to the panel, destroying the panel at the end also removes
        // the coin.
        coin.transform.parent = panel.transform;
        var coinView = coin.GetComponent<Spine.Unity.SkeletonAnimation>();
        coinView.state.SetAnimation(0, "animation", false);
        coinView.state.Complete += (e) => {
            view.StartCoroutine(Animation(coin, to, ()=> {
                UnityEngine.Object.Destroy(panel);
                if (callback != null)
                    callback();
            }));
        };

    }

    private static IEnumerator Animation(GameObject coin, Vector3 to, Action callback)
    {
        float endTime = .4f;
        Vector3 startPosition = coin.transform.position;
        // Unscaled time keeps the move running while the time scale is zero. At i = 0.2 the coin
        // is halfway. The loop exits before the fraction reaches 1, so the coin can stop just
        // short of the target.
        for (float i = 0; i < endTime; i += Time.unscaledDeltaTime)
        {
            coin.transform.position = Vector3.Lerp(startPosition, to, i/endTime);
            yield return null;
        }
        callback();
    }

}
