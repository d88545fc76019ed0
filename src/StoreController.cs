/*
 * Applies a completed purchase: noAds disables the "ButtonAds" button and clears
 * ManagerStore.dataStore.isAds, consumibleMoney adds itemBuy.money to coins, and the store is
 * saved in every case.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.Purchasing;
public static class StoreController
{
    public static void AddNewBuy(ItemBuy itemBuy, ConsumableType type)
    {
        switch(type)
        {
            case ConsumableType.noAds:
                GameObject.FindGameObjectWithTag("ButtonAds").GetComponent<Button>().interactable = false;                
                ManagerStore.dataStore.isAds = false;
                break;
            case ConsumableType.consumibleMoney:
                ManagerStore.dataStore.coins += itemBuy.money;
                break;
        }

        ManagerStore.SaveStore();
    }
}
