/*
 * Copies any non-empty portField and addressField text into the UDPServer on udpEnable, then
 * activates that object, so the UDPServer starts with these values.
 */
using UnityEngine;
using UnityEngine.UI;

public class startUdp : MonoBehaviour
{
    public GameObject udpEnable;

    public void udp()
    {
        if(GameObject.Find("portField").GetComponent<InputField>().text != string.Empty)
        {
            // int.Parse throws on text that is not a whole number.
            udpEnable.GetComponent<UDPServer>().port = int.Parse(GameObject.Find("portField").GetComponent<InputField>().text);
        }
        if(GameObject.Find("addressField").GetComponent<InputField>().text != string.Empty)
        {
            udpEnable.GetComponent<UDPServer>().receiveIP = GameObject.Find("addressField").GetComponent<InputField>().text;
        }
        udpEnable.SetActive(true);
    }
}
