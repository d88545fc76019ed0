/*
 * Implements IClick with empty handlers, so presses and releases do nothing.
 */
using UnityEngine;

public class Click : MonoBehaviour, IClick
{
    public void DownClick(Vector3 position)
    {
        
    }

    public void UpClick()
    {
        
    }
}
