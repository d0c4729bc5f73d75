// Stand-in for Prime31's Unity plugins: AbstractManager, the base of their managers, and
// EtceteraAndroid's toast, shown here on the console.
using UnityEngine;

namespace Prime31
{
    public class AbstractManager : MonoBehaviour
    {
    }
}

public static class EtceteraAndroid
{
    public static void showToast(string text, bool useShortDuration)
    {
        Debug.Log("Toast: " + text);
    }
}
