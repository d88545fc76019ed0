/*
 * Holds the Spine animation name that ModeGameView plays on a pressed button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetterAnimation : MonoBehaviour
{
    [Spine.Unity.SpineAnimation]
    public string nameAnimation;
}
