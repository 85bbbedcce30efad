/*
 * Loads a role prefab and hands the texture of its RoleSprite child to TRoleInfoUI. It then fires
 * a one-shot callback and destroys the loaded object. ShowRole records the move type and callback
 * and starts the load. LoadFinish branches on that type, and EVOLUTION also turns on the two shiny
 * effects. The single instance lives in s_Instance, which Awake sets and OnDestroy clears only
 * when run by that same instance.
 */
using UnityEngine;

public class TRoleShow : MonoBehaviour
{
    public enum MOVE_TYPE
    {
        MEMBER = 0,
        FRIEND,
        EVOLUTION,
        ONLINE_FRIEND,
        BATTLE_FRIEND,

        MAX
    }

    protected static TRoleShow s_Instance = null;

    public int m_RenderQueue = 3011;
    public Camera m_Camera;
    public tk2dSprite m_BG;
    protected Vector3 m_StartPosition;

    public GameObject m_EvoShiny;
    public GameObject m_EvoShiny2;

    public Vector3 m_PosOffset = new Vector3(0f, -54f, 0f);

    protected MOVE_TYPE e_MoveType = MOVE_TYPE.MAX;

    protected event System.Action m_CallBack = null;
 
    public static TRoleShow Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            HideRole();

            // The render queue is set once so the shiny effects draw at m_RenderQueue, 3011 by
            // default.
            TCoreTools.RecursiveDownSetRenderQueue(m_EvoShiny.transform, m_RenderQueue);
            TCoreTools.RecursiveDownSetRenderQueue(m_EvoShiny2.transform, m_RenderQueue);

            m_EvoShiny.SetActive(false);
            m_EvoShiny2.SetActive(false);
        }
        else
        {
            // Only this component is removed; its GameObject stays.
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void ShowRole(string iFileName, Vector3 iPosition, MOVE_TYPE ieType, System.Action iCallBack)
    {
        e_MoveType = ieType;

        TPrefabLoader.LoadPrefabWithInstance(iFileName, "Monster", LoadFinish, "load monster", false);

        m_StartPosition = iPosition;

        // A null callback keeps any callback still pending from an earlier call.
        if (iCallBack != null)
        {
            m_CallBack = iCallBack;
        }
    }

    protected void LoadFinish(GameObject iObj)
    {
        if (iObj == null)
        {
            return;
        }

        // Layer 14 is applied to the whole loaded hierarchy before it is parented here.
        TCoreTools.RecursiveDownSetLayer(iObj.transform, 14);
        TCoreTools.AddChild(transform, iObj.transform);
        // Every branch below reads a tk2dSpriteFromTexture from this child.
        Transform lChild = TCoreTools.GetChildByEquals(iObj.transform, "RoleSprite");

        if (e_MoveType == MOVE_TYPE.MEMBER)
        {
            tk2dSpriteFromTexture lSprite = lChild.GetComponent<tk2dSpriteFromTexture>();
            if (lSprite != null)
            {
                TRoleInfoUI.Instance.InitialRolePic(lSprite.texture);
            }

            // Cleared after the call so the callback fires once per ShowRole.
            if (m_CallBack != null)
            {
                m_CallBack();
                m_CallBack = null;
            }
        }
        else if (e_MoveType == MOVE_TYPE.FRIEND
            || e_MoveType == MOVE_TYPE.ONLINE_FRIEND
            || e_MoveType == MOVE_TYPE.BATTLE_FRIEND)
        {
            tk2dSpriteFromTexture lSprite = lChild.GetComponent<tk2dSpriteFromTexture>();
            if (lSprite != null)
            {
                TRoleInfoUI.Instance.InitialRolePic(lSprite.texture);
            }

            if (m_CallBack != null)
            {
                m_CallBack();
                m_CallBack = null;
            }
        }
        else if (e_MoveType == MOVE_TYPE.EVOLUTION)
        {
            m_EvoShiny.SetActive(true);
            m_EvoShiny2.SetActive(true);

            tk2dSpriteFromTexture lSprite = lChild.GetComponent<tk2dSpriteFromTexture>();
            if (lSprite != null)
            {
                TRoleInfoUI.Instance.InitialRolePicForEvo(lSprite.texture);
            }

            if (m_CallBack != null)
            {
                m_CallBack();
                m_CallBack = null;
            }

            lSprite = null;
        }

        // Only the texture taken from the sprite is used, so the loaded object is destroyed right
        // away and unused assets are unloaded; MAX skips every branch and goes straight here.
        Destroy(iObj);
        Resources.UnloadUnusedAssets();
        iObj = null;
    }

    /// <summary>
    /// Fires and clears a pending callback in the same way as the branches in LoadFinish.
    /// </summary>
    protected void EvoFadeShowFinish()
    {
        if (m_CallBack != null)
        {
            m_CallBack();
            m_CallBack = null;
        }
    }

    /// <summary>
    /// Hides only the evolution effects; loaded role objects are already destroyed in LoadFinish.
    /// </summary>
    public void HideRole()
    {
        m_EvoShiny.SetActive(false);
        m_EvoShiny2.SetActive(false);
    }
}
