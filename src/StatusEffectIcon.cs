/*
 * Holds the Image component that displays one status effect's icon.
 */
using UnityEngine;
using UnityEngine.UI;
public class StatusEffectIcon : MonoBehaviour {
    public Image img;
}
