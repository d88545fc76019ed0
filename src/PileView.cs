/*
 * Declares a MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PileView : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
