/*
 * A dialog that shows a message and destroys itself when either button is clicked; callers add
 * their own OK listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class Confirmation : MonoBehaviour {
    public Text message;
    public Button OK;
    public Button Cancel;

    //OKは呼び出し側の処理の後に閉じる、Cancelは閉じるだけ
    public void Init(string msg) {
        message.text = msg;
        OK.onClick.AddListener(Close);
        Cancel.onClick.AddListener(Close);
    }

    void Close() {
        Destroy(gameObject);
    }
}
