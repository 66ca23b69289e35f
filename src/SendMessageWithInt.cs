/*
 * On click, sends messageToSend with intToSend to messageObject; having no receiver is not an
 * error.
 */
using UnityEngine;

public class SendMessageWithInt : MonoBehaviour
{
    public GameObject messageObject;
    public string messageToSend;
    public int intToSend;

    void OnClick()
    {
        messageObject.SendMessage(messageToSend, intToSend, SendMessageOptions.DontRequireReceiver);
    }
}
