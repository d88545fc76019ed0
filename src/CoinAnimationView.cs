/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using TMPro;
using UnityEngine;

public class CoinAnimationView : MonoBehaviour
{
}
