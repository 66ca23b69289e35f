/*
 * Component whose Awake is empty, so attaching it has no effect.
 */
using UnityEngine;

public class ClearPrefsEditor : MonoBehaviour {
    void Awake() {
    }
}
