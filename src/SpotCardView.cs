/*
 * Exposes its SpotCard model through ICommunication's GetModel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpotCardView : MonoBehaviour, ICommunication
{
    public SpotCard spotCard { get; set; }

    public object GetModel()
    {
        return spotCard;
    }
}
