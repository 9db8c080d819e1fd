/*
 * On start, fills the Text component on the same object with the localized string for id.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour {
    public string id;
    public int enFontSize;

    void Start() {
        var textUi = GetComponent<Text>();
        if (textUi == null) {
            return;
        }
        textUi.text = LocalizeMgr.instance.Get(id);
        // Zero keeps the existing font size; any other value replaces it, whatever the current
        // language.
        if(enFontSize != 0)
            textUi.fontSize = enFontSize;
    }
}
