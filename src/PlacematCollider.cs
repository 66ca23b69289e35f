/*
 * Declares an empty component type with no fields or methods.
 */
using UnityEngine;

public class PlacematCollider : MonoBehaviour {
}
