/*
 * Shows the stored coin count in a UI Text, adds one coin per Increment call and asks
 * GooglePlayController to save.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGservices : MonoBehaviour
{
    public Text ValueText; //UI behavior


    public void UpdateAll()
    {
        ValueText.text = ManagerStore.dataStore.coins.ToString(); //UI behavior
    }

    public void Save()
    {
        GooglePlayController.Instance.SaveData();
    }

    public void Increment(int index)
    {
        ManagerStore.dataStore.coins++;
        ValueText.text = ManagerStore.dataStore.coins.ToString();
    }
}
