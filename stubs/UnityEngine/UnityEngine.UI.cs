// A plain stand-in for Unity's UI.
namespace UnityEngine.UI;

public class InputField : MonoBehaviour
{
    public string text = string.Empty;
}
