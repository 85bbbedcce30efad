/*
 * Help pop-up that shows either a title and text on a board or a single tutorial image. FadeIn
 * fills in the text and fades in straight away. TexFadeIn shows a sync mask and starts a texture
 * load, and the fade-in begins only in the load callback. Either the confirm button or a click on
 * the image fades the pop-up out. FadeOutFinish hides it and removes the HELP_UI mask entry.
 */
using UnityEngine;

public class THelpUI : MonoBehaviour
{
    public UIPanel m_Panel ;
    public GameObject m_ConfirButton;
    public Transform m_Board;
    public UILabel m_Content;
    public UILabel m_Title;
    public UITexture m_StatusTutorial;

    protected UISprite m_BoardSprite;

    protected string m_LoadTextureName;
    /// <summary>
    /// Marks whether the current load is already the server retry, so a second failure ends the
    /// attempt instead of retrying again.
    /// </summary>
    private bool m_LoadFromServer;


    void Start()
    {
        UIEventListener.Get(m_ConfirButton).onClick = OnConfirmClick;
        UIEventListener.Get(m_StatusTutorial.gameObject).onClick = OnConfirmClick;
        // The pop-up starts hidden once its click handlers are wired; FadeIn or TexFadeIn turns it
        // on.
        this.gameObject.SetActive(false);
        m_BoardSprite = m_Board.gameObject.GetComponent<UISprite>();
    }



    public void FadeIn(string iTitle,string iContens)
    {
        TMaskUI.s_IsCanInput = false;
        
        m_Title.text = iTitle;
        m_Content.text = iContens;

        m_Board.gameObject.SetActive(true);
        m_StatusTutorial.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        m_Panel.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
    }

    public void TexFadeIn(string iTexName)
    {
        TMaskUI.s_IsCanInput = false;

        m_Board.gameObject.SetActive(false);
        m_StatusTutorial.gameObject.SetActive(true);
        this.gameObject.SetActive(true);
        m_Panel.alpha = 0.0f;
        // The panel stays at zero alpha behind the sync mask until the texture callback starts the
        // fade-in.
        TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
        m_LoadTextureName = iTexName;
        m_LoadFromServer = false;
        TTextureLoader.LoadTexture(iTexName, "Texture/SymbolStatus", LoadSkillNameTextureFinish, "LoadTexture");
    }

    protected void FadeInFinish()
    {
        TMaskUI.s_IsCanInput = true;
    }
    public void FadeOut()
    {
        TMaskUI.s_IsCanInput = false;
        Holoville.HOTween.HOTween.Kill(m_Panel);

        TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
    }
    protected void FadeOutFinish()
    {
        TMaskUI.s_IsCanInput = true;
        this.gameObject.SetActive(false);
        TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.HELP_UI);
    }


    protected void OnConfirmClick(GameObject iObj)
    {
        if (TMaskUI.s_IsCanInput == false) return;
        TAudioManager.Instance.PlaySound("SE01003", 1);
        FadeOut();
    }

    protected void LoadSkillNameTextureFinish(Texture iTexture)
    {
        // If the local load fails, the same name is retried as a .png from the file server with
        // the same callback. Another failure closes the pop-up.
        if (null == iTexture)
        {
            if (m_LoadFromServer)
            {
                TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
                // On the final failure the pop-up is closed at once without a fade, since the
                // panel never became visible.
                FadeOutFinish();
                return;
            }
            m_LoadFromServer = true;
            TTextureLoader.LoadTexture("https://" + TBOManager.Instance.GetFileServerIP() + "/" + TBOManager.Instance.m_GameName + "/"
            + TDownloadManager.Instance.m_BuildType + "/TEX/" + m_LoadTextureName + ".png", LoadSkillNameTextureFinish, "LoadTexture");
            return;
        }

        m_StatusTutorial.mainTexture = iTexture;
        // MakePixelPerfect sizes the widget to the loaded texture, so images of any size show at
        // their native resolution.
        m_StatusTutorial.MakePixelPerfect();

        // Runs only after the new texture is assigned to the widget, so the texture is still
        // referenced when unused assets are released.
        Resources.UnloadUnusedAssets();

        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI);
        TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
    }

}
