// A path an attack effect flies along, from viewport points around a board centre.
using UnityEngine;

public interface TIEffectRoute
{
    void Initial(Camera iCam, Vector3 iCenterVP, float iGridSize);
    Vector3 GetWorldPos(float iT);
}
