// The root of the game's UI under the system object; TGameUI starts it once its camera is set.
using UnityEngine;

public class TGameUISystem : MonoBehaviour
{
    public void Initial()
    {
        gameObject.SetActive(true);
    }
}
