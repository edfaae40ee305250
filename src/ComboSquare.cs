/*
 * An empty component, added to the player's ComboSquare child.
 */
using UnityEngine;

public class ComboSquare : MonoBehaviour {
}
