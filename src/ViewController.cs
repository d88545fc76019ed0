/*
 * Static helpers that load assets from Resources: GetPrefab instantiates a prefab by path,
 * GetSprite loads a sprite, and the message helpers instantiate a message prefab and return its
 * GlobalMessage.
 */
using UnityEngine;

public class ViewController : MonoBehaviour {
    public static GameObject GetPrefab(string path) {
        return Instantiate(Resources.Load(path) as GameObject);
    }

    public static Sprite GetSprite(string path) {
        return Resources.Load<Sprite>(path);
    }
    public static GlobalMessage GenerateGlobalMessage() {
        return GetPrefab("Prefab/UI/Message/Message").GetComponent<GlobalMessage>();
    }

    public static GlobalMessage GenerateGlobalMessageUpper() {
        return GetPrefab("Prefab/UI/Message/MessageUpper").GetComponent<GlobalMessage>();
    }
}
