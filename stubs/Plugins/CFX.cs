// Stand-in for the Cartoon FX demo: CFX_Demo_Translate, a component the effects switch off (it moves nothing here).
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
}
