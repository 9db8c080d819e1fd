/*
 * Exposes the object that holds status effect icons to other code.
 */
using UnityEngine;

public class OverLayPanel : MonoBehaviour {
    public GameObject statusEffectContainer;
}
