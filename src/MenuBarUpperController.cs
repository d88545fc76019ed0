using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's upper bar: the coin count, the no-ads purchase and the premium reward.
/// </summary>
public class MenuBarUpperController {

    public PremiumRewardController premiumRewardController;

    public MenuBarUpperController() {
        GameObject bar = ViewController.GetPrefab("Prefab/UI/MenuBarUpper");
        bar.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        // The coin count is shown again after each save. SavedStore is static and outlives the
        // scene, so the handler removes itself once the bar is gone.
        UIGservices gservices = bar.GetComponent<UIGservices>();
        gservices.UpdateAll();
        EventHandler updateCoins = null;
        updateCoins = (object o, EventArgs e) => {
            if (gservices == null) {
                ManagerStore.SavedStore -= updateCoins;
                return;
            }
            gservices.UpdateAll();
        };
        ManagerStore.SavedStore += updateCoins;

        // Once paid, StoreController disables this button through its ButtonAds tag.
        Button noAdsButton = bar.transform.GetChild(1).GetComponent<Button>();
        noAdsButton.interactable = ManagerStore.dataStore.isAds;
        noAdsButton.onClick.AddListener(() => {
            SoundsMenuController.MenuButton();
            Purchaser.BuyProductID(ConsumablesHelper.consumables[ConsumableType.noAds][0], ConsumableType.noAds);
        });

        premiumRewardController = new PremiumRewardController(bar.transform.GetChild(2).GetComponent<Button>());
    }
}

/// <summary>
/// The premium reward button: after five counted wins a press gives one random premium block.
/// </summary>
public class PremiumRewardController {

    public event EventHandler<RewardEvent> RewardEvent;

    private const int winsNeeded = 5;

    private Button button;
    private Text countText;

    public PremiumRewardController(Button button) {
        this.button = button;
        countText = button.transform.GetChild(0).GetComponent<Text>();
        button.onClick.AddListener(Reward);
        UpdateView();
    }

    private void UpdateView() {
        button.interactable = ManagerStore.dataStore.accountWonGames >= winsNeeded;
        countText.text = ManagerStore.dataStore.accountWonGames + "/" + winsNeeded;
    }

    private void Reward() {
        if (ManagerStore.dataStore.accountWonGames < winsNeeded) {
            return;
        }

        SoundsMenuController.MenuButton();

        // The new code is marked unseen, so the collection shows it as new.
        List<string> codes = CollectionHelper.GetRandomCode(TypeReward.Premium);
        ManagerStore.dataStore.AddPremiumCardCodes(codes);
        GlobalSettings.AddUnseenCards(codes);

        ManagerStore.dataStore.accountWonGames = 0;
        ManagerStore.dataStore.lastPremiumReward = TimeManager.instance.getTime();
        Mission.MissionHelper.AddValueMission(Mission.MissionEnum.GeneralModel_Open10Envelopes, 1);
        ManagerStore.SaveStore();

        UpdateView();

        if (RewardEvent != null) {
            RewardEvent(this, new RewardEvent());
        }
    }
}
