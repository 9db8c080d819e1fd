/*
 * Sets the character's sprite and spawns its overlay panel under the shared overlay parent, moved
 * to this object's world position so HP bars and icons sit over the character.
 */
using UnityEngine;

public class CharacterScr : MonoBehaviour {
    public GameObject overlayPanelPrefab;
    public GameObject overlayPanel;

    //画像とHPバーなどを載せるパネルをキャラの位置に置く
    public void Init(Character c, GameObject overlayParent, Camera cam) {
        GetComponent<SpriteRenderer>().sprite = c.GetSprite;
        overlayPanel = Instantiate(overlayPanelPrefab);
        overlayPanel.transform.SetParent(overlayParent.transform, false);
        overlayPanel.transform.position = transform.position;
    }
}
