/*
 * Shows a message through TextEncrypter, passing the current lock flags. A new set given to
 * UpdateDecryption only shows on the next SetContent.
 */
using UnityEngine;
public class ES_MessageEncrypted : ES_Message
{
    [SerializeField]
    bool[] locks = new bool[1];
    TextEncrypter encrypter = new TextEncrypter();

    public void UpdateDecryption(params bool[] encrypted)
    {
        locks = encrypted;
    }

    public override void SetContent(ChannelElementVO container)
    {
        base.SetContent(container);
        textObj.text = encrypter.DecryptText(textContainer.GetText(), locks);
    }
}
