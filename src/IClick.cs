/*
 * Declares a press handler that takes a position and a release handler that takes none.
 */
using UnityEngine;

public interface IClick
{
    void DownClick(Vector3 position);

    void UpClick();
}
