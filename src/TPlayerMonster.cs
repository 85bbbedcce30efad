/*
 * Shows one player member's monster prefab and its skill glow. LoadMonster requests the prefab,
 * and LoadFinish receives the instance: it parents it, puts it on layer 11, finds its RoleSprite
 * child, sizes the cameras and reports the texture size to the battle. Offset then lowers the
 * model. The sprite material's original shader is kept so that PlayActivelySkillEffect can swap in
 * the shiny shader, which Update animates, and the other effect methods can swap it back.
 */
using UnityEngine;

//玩家怪物模型
public class TPlayerMonster : MonoBehaviour 
{
    protected GameObject m_Monster;

    protected tk2dSprite m_Sprite;
    protected tk2dSpriteFromTexture m_SpriteFromTexture;
    protected Transform m_Focus;

    public bool m_IsCharacterMode;    //是否為角色
    public GameObject m_ActivelySkillEffect;  //發動特技效果
    protected TGlobalEnum.MEMBER_TYPE e_MemberType;
    public Camera m_Camera;       //創造角色的Camera
    public tk2dCamera m_Tk2dCamera;
    public Shader m_ShinyShader;  //閃光Shader

    protected Shader m_SourceShader;   //來源shader
    protected Material m_Material;     //角色材質

    void Awake()
    {
        if (m_ActivelySkillEffect != null)
        {
            m_ActivelySkillEffect.SetActive(false);
        }
    }

    void Update()
    {
        // Nothing animates until LoadFinish has found a material.
        if (m_Material == null)
        {
            return;
        }
        
        // The pulse runs only while the shiny shader is on, so restoring the source shader stops
        // it with no other state to reset.
        if (m_Material.shader == m_ShinyShader)
        {
            //角色發光
            float pulseRate = Mathf.Sin(Time.realtimeSinceStartup * 3f);
            // sin(time × 3) swings between -1 and 1 and repeats about every 2.1 seconds; after the
            // remap, the squared value goes in z and the plain value in w.
            pulseRate = TCoreTools.PlusMinusOneToZeroOne(pulseRate);
            m_Material.SetVector("m_Parameter", new Vector4(0.0f, 0.0f, pulseRate * pulseRate, pulseRate));
        }
    }

    void OnDestroy()
    {
        m_Sprite = null;

        if (m_SpriteFromTexture != null)
        {
            m_SpriteFromTexture.Clear();
            m_SpriteFromTexture = null;
        }

        m_Focus = null;

        m_ActivelySkillEffect = null;

        m_Material = null;
        m_SourceShader = null;
        m_ShinyShader = null;

    }

    public void LoadMonster(string iFileName, TGlobalEnum.MEMBER_TYPE iMemberType)
    {
        TDebug.Warning("Load Battle Member");
        e_MemberType = iMemberType;

        TPrefabLoader.LoadPrefabWithInstance(iFileName,"Monster",LoadFinish,"load player",false);

    }

    //讀取完成
    protected void LoadFinish(GameObject iGO)
    {
        // A failed load leaves the component empty and skips all setup.
        if (iGO == null) return;

        m_Monster = iGO;
        TCoreTools.AddChild(this.transform,m_Monster.transform);
        TCoreTools.RecursiveDownSetLayer(m_Monster.transform,11);

        Transform tSprite = TCoreTools.GetChildByEquals(m_Monster.transform,"RoleSprite");
        if (tSprite != null)
        {
            m_Sprite = tSprite.GetComponent<tk2dSprite>();
            m_SpriteFromTexture = tSprite.GetComponent<tk2dSpriteFromTexture>();
        }

        //設定Camera高度
        if (m_Camera != null)
        {
            // Both cameras take the texture width as their orthographic size and the
            // width-to-height ratio as aspect: a 300 × 400 texture gives size 300 and aspect 0.75.
            // This step reads m_SpriteFromTexture, so it needs the RoleSprite child found above.
            m_Tk2dCamera.CameraSettings.orthographicSize = m_SpriteFromTexture.texture.width;
            m_Camera.orthographicSize = m_SpriteFromTexture.texture.width;         
            m_Camera.aspect = (float)m_SpriteFromTexture.texture.width / (float)m_SpriteFromTexture.texture.height;
        }

        TShadow tShadow = m_Monster.GetComponentInChildren<TShadow>();
        if (tShadow != null)
        {
            tShadow.UpdateShadow();
        }

        //取得材質
        Transform tSpritePrefab = TCoreTools.GetChildByEquals(iGO.transform,"RoleSprite");
        // The original shader is saved here so the effect methods can put it back after the shiny
        // shader.
        if (tSpritePrefab != null)
        {
            MeshRenderer tMR = tSpritePrefab.GetComponent<MeshRenderer>();
            if (tMR!=null && tMR.material!=null)
            {
                m_Material = tMR.material;
                m_SourceShader = tMR.material.shader;
            }
        }

        //設定角色圖層大小
        TBattle.Instance.SetPlayerRoleTextureSize(e_MemberType,m_SpriteFromTexture.texture.width,m_SpriteFromTexture.texture.height);


        // Offset runs last, once the sprite texture is known.
        Offset();
    }

    //角色補償高度
    protected void Offset()
    {
        if (m_SpriteFromTexture != null)
        {          
            // Lowers the model by half the texture height in whole units, because the division is
            // on integers: a height of 301 moves it down 150.
            m_Monster.transform.localPosition = new Vector3(0f, -m_SpriteFromTexture.texture.height / 2, 0f);
        }

        m_Focus = TCoreTools.GetChildByEquals(this.transform,"Focus");   

        TDebug.Warning("Load Battle Member Finish");      
    }

    //取得角色圖片
    public Texture GetSprite()
    {
        if (m_SpriteFromTexture == null) return null;
         
        return m_SpriteFromTexture.texture;
    }


    //清除角色
    public void Clear()
    {

        // Only the model and the sprite references are released; the material and the saved shader
        // stay until the next LoadFinish replaces them.
        Destroy(m_Monster); 

        m_Sprite = null;
        m_SpriteFromTexture = null;
        m_Focus = null;
    }

    public void PlayActivelySkillEffect()
    {
        //特技預備
        if (m_ActivelySkillEffect == null) return;

        // Shows the effect and switches to the shiny shader, which starts the glow in Update;
        // PlayActivelySkillEffectUse and ActivelySkillEffectFinish both undo these two steps.
        m_ActivelySkillEffect.SetActive(true);       

        m_Material.shader = m_ShinyShader;
    }

    public void PlayActivelySkillEffectUse()
    {
        //特技英發動
        if (m_ActivelySkillEffect == null) return;


        m_ActivelySkillEffect.SetActive(false);

        m_Material.shader = m_SourceShader;
    }

    protected void ActivelySkillEffectFinish()
    {
        if (m_ActivelySkillEffect == null) return;

        m_ActivelySkillEffect.SetActive(false);

        m_Material.shader = m_SourceShader;
    }

    /// <summary>
    /// 設定粒子大小
    /// </summary>
    /// <param name="iObj"></param>
    protected void SetParitcleData(Transform iObj)
    {
        if (iObj == null) return;

        ParticleSystem tPS = iObj.GetComponent<ParticleSystem>();
        if (tPS != null)
        {
            // Scales the start size by texture width over 300, so a 450-wide texture makes
            // particles 1.5 times larger; the loop below repeats this for every child down the
            // hierarchy.
            tPS.startSize = tPS.startSize * (m_SpriteFromTexture.texture.width / 300f);         
        }

        foreach (Transform item in iObj)
        {
            SetParitcleData(item);
        }
    }
}
