/*
 * Shows a message by setting its text at once and firing the animator's show trigger 0.25 seconds
 * later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelQuestArlert : MonoBehaviour {
    public Animator m_Anim;
    public Text textMessage;

    public void Show(string message) {
        textMessage.text = message;
        StartCoroutine(coShow());
    }

    IEnumerator coShow() {
        yield return new WaitForSeconds(0.25f);
        m_Anim.SetTrigger("show");
    }
}
