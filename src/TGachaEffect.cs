/*
 * Plays the animated gacha sequence and then shows the drawn roles as heads, kept as a single
 * instance in s_Instance. The steps run as a chain of tween callbacks. MaskFadeOut leads into
 * seven RotateToNextSymbol/RotateFinish turns, then MoveToCenterFinish and MainSymbolDisappear.
 * Update turns the tweened fields into rotation, the fly sprite's Bezier path and a timed particle
 * burst. ParticleFlyFinish leads through RoleFlyFinish and ChangeToHeadMode to StartHeadMode,
 * where PlayShiny reveals heads one at a time. e_Status gates what Update, skip and finish do, and
 * the player's m_GachaList sets how many particles and heads are used, so it must be filled before
 * this object wakes.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;
using Holoville.HOTween.Core;


public class TGachaEffect : MonoBehaviour {

    /// <summary>
    /// Only NONE, ROTATE_STATUS, ROLE_STATUS and HEAD_STATUS are used here: ROTATE lets Update
    /// animate and allows skipping, ROLE covers the head reveal, and HEAD enables the finish
    /// button.
    /// </summary>
    public enum GACHA_STATUS
    {
        NONE = 0,
        INPUT_STATUS,
        ROTATE_STATUS,
        FLY_STATUS,
        ROLE_STATUS,
        CHANGE_STATUS,
        HEAD_STATUS,
        MAX
    }

    /// <summary>
    /// Head layout offsets used by ChangeToHeadMode: the single head's y, the upward shift for the
    /// first ten of eleven heads, the eleventh head's y, and the confirm button's x distance from
    /// center in the first-gacha tutorial.
    /// </summary>
    protected const float SINGLE_POS_Y = 20f;
    protected const float BUFF_POS_Y = 75f;
    protected const float BUFF_LAST_POS_Y = -105f;
    protected const float FIRST_GACHA_BTN_POS = 130f;

    protected static TGachaEffect s_Instance = null;

    /// <summary>
    /// One cloned particle per drawn role, built in Awake and destroyed in ChangeToHeadMode.
    /// </summary>
    protected List<TGachaParticle> m_ParticleList = new List<TGachaParticle>();

    /// <summary>
    /// Seconds after MainSymbolDisappear before Update launches the particles.
    /// </summary>
    protected float m_ParticleShow = 1.5f;

    public Transform m_Root;

    public Transform m_MainSymbol;

    public UISprite m_MainSymbolSprite;

    public UISprite m_CombineEffect;

    public GameObject[] m_Symbols;

    public UITexture m_FlySpace;

    public Transform m_LockLeft;

    public Transform m_LockRight;

    public Transform m_FramePiece;

    public Transform m_FlyTarget;

    public Transform m_FlyControl;

    public TGachaRole[] m_RoleTextures;

    public UIPanel m_Mask;

    public TRadialBlur m_RadialBlur;

    public TMobileBloom m_Bloom;

    public TGachaRoleHead[] m_GachaRoleHeads;

    public GameObject m_RoleHeadModeRoot;

    public GameObject m_GachaRoot;

    public GameObject m_TunelEffect;

    public UITexture m_GlowRing;

    public UITexture m_CirclePic;

    public GameObject m_TenBoard;

    public GameObject m_SingleBoard;

    public TGachaParticle m_Particle;

    public UIPanel m_FinishMask;

    public Transform[] m_ParticleTargetAry;

    protected float m_ParticleTime;

    protected bool m_ShowParticle;

    public UIPanel m_EffectPanel;

    public GameObject m_SkipButton;

    public bool m_IsSkip = false;

    /// <summary>
    /// Public so tweens can drive it by name; Update applies it to m_Root and m_MainSymbol, in
    /// opposite directions, while rotating.
    /// </summary>
    [HideInInspector]
    public float m_Angle;

    /// <summary>
    /// Bezier parameter from 0 to 1, tweened over 2 seconds by MainSymbolDisappear and read by
    /// Update to place m_FlySpace.
    /// </summary>
    [HideInInspector]
    public float m_FlyFactor;

    /// <summary>
    /// Index of the next head to reveal; it is reset to 0 for head mode and advanced by PlayShiny
    /// and PlayHeadRoleFly.
    /// </summary>
    protected int m_RoleFlyIndex;

    /// <summary>
    /// Each turn adds 270/7, about 38.57 degrees, so seven turns reach 270 degrees.
    /// </summary>
    protected float m_SplitAngle = 270/7f;

    /// <summary>
    /// 1-based turn counter that also picks the symbol to hide (m_Symbols[m_Step-1]) and the sprite
    /// name, so m_Symbols needs at least seven entries.
    /// </summary>
    protected int m_Step = 1;

    /// <summary>
    /// Working copies of the bloom settings: tweens change them through the properties below, and
    /// Update copies them into m_Bloom.
    /// </summary>
    protected float m_BloomIntensity;

    protected float m_BloomThreshhold;

    protected GACHA_STATUS e_Status = GACHA_STATUS.NONE;


    public GameObject m_ConfirmButton;

    public GameObject m_CancelButton;

    public GameObject m_FirstGachaInfo;



    // Use this for initialization
    void Awake()
    {
        // A second instance destroys itself, so only the first one sets anything up.
        if (s_Instance == null)
        {
            s_Instance = this;

            m_Bloom.enabled = false;

            m_RadialBlur.enabled = false;

            m_CombineEffect.alpha = 0;

            m_FlySpace.gameObject.SetActive(false);

            m_GachaRoot.SetActive(true);

            m_RoleHeadModeRoot.SetActive(false);

            m_BloomIntensity = m_Bloom.m_Intensity;

            m_BloomThreshhold = m_Bloom.m_Threshhold;

            m_TenBoard.SetActive(false);

            m_SingleBoard.SetActive(false);

            // Colours follow the current gacha type. The circle is yellow for high-rare or first
            // gacha and white for friend gacha, and friend gacha also hides the tunnel effect and
            // gets a white ring where other types get yellow.
            if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA ||
                TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FIRST_GACHA)
            {
                m_CirclePic.color = Color.yellow;
            }
            else if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
            {
                m_CirclePic.color = Color.white;
            }

            // The render queue is set on the template before cloning, so every clone is made from
            // the adjusted template.
            TCoreTools.RecursiveDownSetRenderQueue(m_Particle.transform, m_EffectPanel.startingRenderQueue);

            // One clone per entry in m_GachaList, each added under the template's parent, so an
            // 11-role draw makes 11 clones; the template itself is then hidden.
            for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; ++i)
            {
                GameObject Obj = (GameObject)Instantiate(m_Particle.gameObject);
                TCoreTools.AddChild(m_Particle.transform.parent, Obj.transform);
                if (Obj != null)
                {
                    TGachaParticle  particle = Obj.GetComponent<TGachaParticle>();
                    m_ParticleList.Add(particle);
                }
            }
            m_Particle.gameObject.SetActive(false);


            m_FinishMask.gameObject.SetActive(false);

            if (TGachaUI.Instance.e_CurrentGachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
            {
                m_TunelEffect.SetActive(false);
                m_GlowRing.color = Color.white;
            }
            else
            {
                m_GlowRing.color = Color.yellow;
            }                      
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The singleton is cleared only if it points here, so a duplicate destroyed in Awake does not
    /// wipe the live instance.
    /// </summary>
    void OnDestroy()
    {
        if (s_Instance == this)
            s_Instance = null;

        if (TPlayer.s_SuperColliderCollider != null)
            TPlayer.s_SuperColliderCollider.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        // Both stay hidden until ChangeToHeadMode shows them for the tutorial's single draw.
        m_CancelButton.SetActive(false);
        m_FirstGachaInfo.SetActive(false);
	}

    public static TGachaEffect Instance
    {
        get { return s_Instance; }
    }
    

    /// <summary>
    /// Exposed as properties so tweens can animate them by name, as RoleFlyFinish and StartHeadMode
    /// do.
    /// </summary>
    public float BloomIntensity
    {
        get
        {
            return m_BloomIntensity;
        }
        set
        {
            m_BloomIntensity = value;
        }
    }

    public float BloomThreshhold
    {
        get
        {
            return m_BloomThreshhold;
        }
        set
        {
            m_BloomThreshhold = value;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation and the fly path are driven only while rotating and not skipping, so a skip
        // freezes them where they stand.
        if ((e_Status == GACHA_STATUS.ROTATE_STATUS) && (m_IsSkip == false))
        {
            m_Root.localRotation = Quaternion.Euler(0f, 0f, -m_Angle);

            m_MainSymbol.localRotation = Quaternion.Euler(0f, 0f, m_Angle);

            if (m_FlySpace.gameObject.activeSelf)
            {
                // Cubic Bezier from the origin to m_FlyTarget with both control points at
                // m_FlyControl; the sprite is hidden once it reaches the target, which happens
                // when m_FlyFactor is 1.
                m_FlySpace.transform.localPosition = TCoreTools.BezierCurve(Vector3.zero, m_FlyControl.localPosition, m_FlyControl.localPosition, m_FlyTarget.transform.localPosition, m_FlyFactor);

                if (m_FlySpace.transform.localPosition == m_FlyTarget.transform.localPosition)
                {
                    m_FlySpace.gameObject.SetActive(false);
                }
            }

            if (m_ShowParticle)
            {
                // Counts time since MainSymbolDisappear; after m_ParticleShow seconds ParticleFly
                // runs, and clearing the flag keeps it from running twice.
                m_ParticleTime = m_ParticleTime + Time.deltaTime;
                if (m_ParticleTime >= m_ParticleShow)
                {
                    ParticleFly();
                    m_ShowParticle = false;
                }
            }
        }

        if (m_Bloom.enabled)
        {
            m_Bloom.m_Intensity = m_BloomIntensity;
            m_Bloom.m_Threshhold = m_BloomThreshhold;
        }
    }

    /// <summary>
    /// Sequence start: the mask goes from opaque to clear over 2 seconds and then
    /// RotateToNextSymbol begins the first turn.
    /// </summary>
    public void MaskFadeOut()
    {
        m_Mask.alpha = 1;

        TCoreTools.BlendingToZero(m_Mask, "alpha", 2, EaseType.Linear, 0, 1, true, RotateToNextSymbol);
    }

    public void RotateToNextSymbol()
    {
        e_Status = GACHA_STATUS.ROTATE_STATUS;

        TCoreTools.BlendingTo(this, "m_Angle", m_SplitAngle * m_Step, 0.25f, EaseType.EaseOutBack, 0, 1, true, RotateFinish);
    }

    /// <summary>
    /// Ends one turn and chains the next. It hides the finished step's symbol, plays a sound, and
    /// either tweens to the next multiple of m_SplitAngle after 0.1 s or, after the seventh turn,
    /// switches to SymbolBoard8 and moves the symbol to the center. E.g. after turn 3, m_Step
    /// becomes 4, the sprite is SymbolBoard4 and the target is about 154.3 degrees.
    /// </summary>
    protected void RotateFinish()
    {
        // Once a skip has started during rotation, the chain stops here, so no further turns or
        // sounds run.
        if ((e_Status == GACHA_STATUS.ROTATE_STATUS) && (m_IsSkip == true))
            return;

        TAudioManager.Instance.PlaySound("SE02001", 1);

        m_Symbols[m_Step-1].SetActive(false);

        ++m_Step;

        if (m_Step > 7)
        {
            m_MainSymbolSprite.spriteName = "SymbolBoard8";

            TCoreTools.LocalPositionTo(m_MainSymbol, Vector3.zero, 0.75f, EaseType.EaseOutSine, 0, 1, true, MoveToCenterFinish);
        }
        else
        {
            m_MainSymbolSprite.spriteName = "SymbolBoard" + m_Step.ToString();

            TCoreTools.BlendingTo(this, "m_Angle", m_SplitAngle * m_Step, 0.25f, EaseType.EaseOutBack, 0.1f, 1, true, RotateFinish);
        }

        // The combine flash restarts from transparent on every turn.
        m_CombineEffect.alpha = 0;

        TCoreTools.BlendingTo(m_CombineEffect, "alpha", 1f, 0.1f, EaseType.EaseOutSine, 0f, 2, true);
    }

    /// <summary>
    /// Opens the frame: the symbol shrinks, the two locks slide 720 units apart, and after a 0.75 s
    /// delay the frame piece moves up and left, with MainSymbolDisappear following that last move.
    /// </summary>
    protected void MoveToCenterFinish()
    {
        if ((e_Status == GACHA_STATUS.ROTATE_STATUS) && (m_IsSkip == true))
            return;

        TCoreTools.LocalScaleTo(m_MainSymbol, Vector3.zero, 0.75f, EaseType.EaseOutSine, 0f, 1, true);

        TCoreTools.LocalPositionTo(m_LockLeft, m_LockLeft.localPosition + new Vector3(720, 0, 0), 0.75f, EaseType.EaseOutSine, 0f, 1, true);

        TCoreTools.LocalPositionTo(m_LockRight, m_LockRight.localPosition - new Vector3(720, 0, 0), 0.75f, EaseType.EaseOutSine, 0f, 1, true);

        TCoreTools.LocalPositionTo(m_FramePiece, m_FramePiece.localPosition + new Vector3(-200, 720, 0), 0.75f, EaseType.EaseOutSine, 0.75f, 1, true, MainSymbolDisappear);
    }

    /// <summary>
    /// Starts the fly phase by restarting the particle timer and growing m_FlySpace from zero to
    /// double size while its alpha tweens toward 0 and m_FlyFactor drives it along the Bezier path.
    /// </summary>
    protected void MainSymbolDisappear()
    {
        m_ShowParticle = true;

        m_ParticleTime = 0;

        m_FlySpace.gameObject.SetActive(true);

        m_FlySpace.alpha = 1;

        m_FlySpace.transform.localScale = Vector3.zero;

        TCoreTools.LocalScaleTo(m_FlySpace.transform, Vector3.one * 2, 2, EaseType.EaseOutSine);

        TCoreTools.BlendingTo(m_FlySpace, "alpha", 0f, 2, EaseType.EaseOutSine, 1);

        TCoreTools.BlendingTo(this, "m_FlyFactor", 1f, 2, EaseType.EaseOutSine);

        TAudioManager.Instance.PlaySound("SE02009", 1);
    }

    protected void RoleFly()
    {
        m_FlySpace.gameObject.SetActive(false);

        m_RoleFlyIndex = 0;

        for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; ++i)
        {
            m_RoleTextures[i].Fly(i);
        }
    }

    /// <summary>
    /// With fewer than 3 particles only the first is initialised, aimed at target index 8, so the
    /// array needs at least 9 entries. Otherwise particle i aims at target i and indices past the
    /// end reuse the last target; e.g. with 9 targets, particles 9 and 10 both use target 8. Every
    /// particle starts from the fly sprite's current position.
    /// </summary>
    protected void ParticleFly()
    {
        if ((e_Status == GACHA_STATUS.ROTATE_STATUS) && (m_IsSkip == true))
            return;

        m_RoleFlyIndex = 0;

        if(m_ParticleList.Count!=0)
        {
            if(m_ParticleList.Count<3)
            {
                m_ParticleList[0].Initial(m_ParticleTargetAry[8].localPosition, m_FlySpace.transform.localPosition,0,0);
            }
            else
            {
                for (int i = 0; i < m_ParticleList.Count; ++i)
                {
                    if(i>m_ParticleTargetAry.Length-1)
                    {
                        m_ParticleList[i].Initial(m_ParticleTargetAry[m_ParticleTargetAry.Length - 1].localPosition, m_FlySpace.transform.localPosition, 0, i);
                    }
                    else
                    {
                        m_ParticleList[i].Initial(m_ParticleTargetAry[i].localPosition, m_FlySpace.transform.localPosition, 0, i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The finish mask fades in over 0.5 s and the skip button is hidden; RoleFlyFinish follows
    /// when the fade ends.
    /// </summary>
    public void ParticleFlyFinish()
    {
        m_FinishMask.alpha = 0;

        m_FinishMask.SetActive(true);

        m_SkipButton.SetActive(false);

        TCoreTools.BlendingToOne(m_FinishMask, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, RoleFlyFinish);
    }

    protected void MaskClose()
    {
        TCoreTools.BlendingToZero(m_FinishMask, "alpha", 0.5f, EaseType.EaseOutSine, 0f, 1, true, PlayShiny);
    }

    /// <summary>
    /// Bloom intensity rises to 5 over 2 s while the threshold falls to 0 over 1.5 s;
    /// ChangeToHeadMode runs when the intensity tween ends.
    /// </summary>
    public void RoleFlyFinish()
    {
        TCoreTools.BlendingTo(this, "BloomIntensity", 5f, 2, EaseType.EaseOutSine, 0, 1, true, ChangeToHeadMode);

        TCoreTools.BlendingToZero(this, "BloomThreshhold", 1.5f, EaseType.EaseOutSine);
    }

    protected void ChangeToHeadMode()
    {
        // One result: in the tutorial's gacha step the head sits at the center with the
        // first-gacha info and cancel button shown, and the confirm button moves to x = -130
        // keeping its y; otherwise the head sits at y = 20.
        if (TPlayer.Instance.PlayerData.m_GachaList.Count == 1)
        {
            m_SingleBoard.SetActive(true);

            // for first gacha display usage
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
            {
                m_FirstGachaInfo.SetActive(true);

                // show cancel button
                m_CancelButton.SetActive(true);

                m_GachaRoleHeads[0].transform.localPosition = Vector3.zero;

                m_ConfirmButton.transform.localPosition = new Vector3(-FIRST_GACHA_BTN_POS, m_ConfirmButton.transform.localPosition.y, 0f);
            }
            else
            {
                m_GachaRoleHeads[0].transform.localPosition = new Vector3(0, SINGLE_POS_Y, 0);
            }
        }
        else
        {
            // Exactly eleven results: heads 0 to 9 move up by 75 from where they are and head 10
            // goes to y = -105; other multi counts keep their layout.
            if (TPlayer.Instance.PlayerData.m_GachaList.Count == 11)
            {
                for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; ++i)
                {
                    if (i == TPlayer.Instance.PlayerData.m_GachaList.Count - 1)
                    {
                        m_GachaRoleHeads[i].transform.localPosition = new Vector3(0, BUFF_LAST_POS_Y, 0);
                    }
                    else
                    {
                        m_GachaRoleHeads[i].transform.localPosition = m_GachaRoleHeads[i].transform.localPosition + new Vector3(0, BUFF_POS_Y, 0);
                    }
                }
            }

            m_TenBoard.SetActive(true);
        }

        // Each non-null particle clone is destroyed and the list emptied before the view switches
        // to heads.
        if (m_ParticleList.Count != 0)
        {
            for (int i = 0; i < m_ParticleList.Count; i++)
            {
                if (m_ParticleList[i] != null)
                {
                    m_ParticleList[i].Destroy();
                }
            }
           
            m_ParticleList.Clear();
        }

        m_GachaRoot.SetActive(false);

        m_RoleHeadModeRoot.SetActive(true);

        m_RoleFlyIndex = 0;

        StartHeadMode();
        m_RadialBlur.enabled = false;
    }

    /// <summary>
    /// Enters ROLE_STATUS and starts the reveal, either after a rotation skip or after the normal
    /// finish-mask fade.
    /// </summary>
    protected void StartHeadMode()
    {
        e_Status = GACHA_STATUS.ROLE_STATUS;

        m_SkipButton.SetActive(true);

        m_RadialBlur.enabled = false;

        // After a rotation skip, m_IsSkip must be cleared here, because PlayShiny returns at once
        // while it is set and no head would appear. The skip's mask is faded out, and bloom
        // settles at 0.75 intensity and 0.25 threshold.
        if (m_IsSkip)
        {
            m_IsSkip = false;

            TCoreTools.BlendingTo(this, "BloomIntensity", 0.75f, 2, EaseType.EaseOutSine, 0, 1, true, PlayShiny );

            TCoreTools.BlendingTo(this, "BloomThreshhold", 0.25f, 1.5f, EaseType.EaseOutSine, 0, 1, true);

            TCoreTools.BlendingToZero(m_Mask, "alpha", 1.5f, EaseType.Linear, 0, 1, true);
        }
        else
        {
            TCoreTools.BlendingToZero(m_FinishMask, "alpha", 1f, EaseType.EaseOutSine, 0, 1, true, PlayShiny);
        }

    }

    /// <summary>
    /// Reveals the next head by role ID and advances the index; once every result is shown it
    /// enters HEAD_STATUS and re-enables first-gacha dialog input instead. Unlike PlayShiny, it
    /// ignores m_IsSkip.
    /// </summary>
    public void PlayHeadRoleFly()
    {
        if (m_RoleFlyIndex >= TPlayer.Instance.PlayerData.m_GachaList.Count)
        {
            e_Status = GACHA_STATUS.HEAD_STATUS;

            // enable input here
            TFirstGachaCheckUI.s_IsCanInput = true;
            return;
        }

        TAudioManager.Instance.PlaySound("SE02037", 1);

        m_GachaRoleHeads[m_RoleFlyIndex].Play(TPlayer.Instance.PlayerData.m_GachaList[m_RoleFlyIndex].m_ID);

        ++m_RoleFlyIndex;
    }

    /// <summary>
    /// Each call reveals one head from its full result entry and advances m_RoleFlyIndex; with 11
    /// results, the twelfth call ends the reveal by setting HEAD_STATUS and letting the first-gacha
    /// dialogs accept input. The early return on m_IsSkip keeps pending calls away from heads a
    /// skip has already shown.
    /// </summary>
    public void PlayShiny()
    {
        if (m_IsSkip)
            return;

        m_SkipButton.SetActive(true);

        if (m_RoleFlyIndex >= TPlayer.Instance.PlayerData.m_GachaList.Count)
        {
            e_Status = GACHA_STATUS.HEAD_STATUS;
            
            // enable input here
            TFirstGachaCheckUI.s_IsCanInput = true;

            return;
        }

        TAudioManager.Instance.PlaySound("SE02037", 1);

        m_GachaRoleHeads[m_RoleFlyIndex].Initial(TPlayer.Instance.PlayerData.m_GachaList[m_RoleFlyIndex]);

        ++m_RoleFlyIndex;
    }

    /// <summary>
    /// Works only in HEAD_STATUS. In the tutorial's gacha step it asks for confirmation of the
    /// first role; otherwise it destroys the effect, re-enables TGachaButton input cleared when the
    /// draw was confirmed, plays marquee text and checks gacha achievements.
    /// </summary>
    public void OnFinishClick()
    {
        if (e_Status == GACHA_STATUS.HEAD_STATUS)
        {
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
            
            // only for first time gacha
            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.GACHA)
            {
                CheckFirstGachaRole();                
            }
            else
            {
                Destroy();

                TGachaButton.s_IsCanInput = true;

                if (TMarqueeUI.Instance != null)
                {
                    TMarqueeUI.Instance.PlayInsertText();
                }


                if(TPlayer.Instance != null)
                {
                    TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.GACHA);
                }
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Skip target during rotation: hides the gacha view and finish mask, then goes straight to
    /// head mode without the particle and bloom steps.
    /// </summary>
    protected void CloseGachaRoot()
    {
        m_GachaRoot.gameObject.SetActive(false);

        m_FinishMask.cachedGameObject.SetActive(false);

        ChangeToHeadMode();
    }

    /// <summary>
    /// During rotation, skip sets m_IsSkip, which halts Update's animation and the pending
    /// callbacks, and fades the mask in over 1.5 s before CloseGachaRoot. During the reveal it
    /// shows every head at once and enters HEAD_STATUS, leaving m_IsSkip set so later PlayShiny
    /// calls do nothing.
    /// </summary>
    public void OnSkipButton()
    {
        if (m_IsSkip == false)
        {
            if (e_Status == GACHA_STATUS.ROTATE_STATUS)
            {
                m_IsSkip = true;

                TCoreTools.BlendingToOne(m_Mask, "alpha", 1.5f, EaseType.Linear, 0, 1, true, CloseGachaRoot);
            }
            else if (e_Status == GACHA_STATUS.ROLE_STATUS)
            {
                m_IsSkip = true;

                if (TPlayer.Instance.PlayerData.m_GachaList.Count != 0)
                {
                    for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; ++i)
                    {
                        m_GachaRoleHeads[i].ShowHead(TPlayer.Instance.PlayerData.m_GachaList[i]);
                    }

                    // enable input here
                    TFirstGachaCheckUI.s_IsCanInput = true;

                    e_Status = GACHA_STATUS.HEAD_STATUS;
                }

                
            }
        }
    }

    /// <summary>
    /// Opens the give-up dialog for the tutorial's single role. It acts only with exactly one
    /// result, an unfinished tutorial, no first-gacha dialog open and reveal input enabled, and it
    /// passes this effect's Destroy to the dialog.
    /// </summary>
    public void GiveUpFirstGachaRole()
    {
        if (TPlayer.Instance.PlayerData.m_GachaList.Count != 1)
        {
            return;
        }

        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            return;

        // cant input at warning msg
        if (TFirstGachaCheckUI.Instance.m_IsEnable)
            return;

        if (!TFirstGachaCheckUI.s_IsCanInput)
            return;

        TFirstGachaCheckUI.Instance.EnableUI(TLocalizationSystem.Instance.GetText("GACHA_BUTTON"), TLocalizationSystem.Instance.GetText("GACHA_FIRST_CANCEL_MSG"),
            TFirstGachaCheckUI.BUTTON_TYPE.FIRST_GACHA_CANCEL, Destroy, string.Empty);
    }

    /// <summary>
    /// Same guards as GiveUpFirstGachaRole; the message joins the localized prompt, a line break,
    /// the role's name and a question mark, and the role ID and Destroy go to the dialog.
    /// </summary>
    public void CheckFirstGachaRole()
    {
        if (TPlayer.Instance.PlayerData.m_GachaList.Count != 1)
        {
            return;
        }

        if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.FINISH)
            return;

        // cant input at warning msg
        if (TFirstGachaCheckUI.Instance.m_IsEnable)
            return;

        if (!TFirstGachaCheckUI.s_IsCanInput)
            return;

        // The drawn ID must resolve in TRoleDataCenter, since Name is read from the result
        // directly.
        TRoleDataCenter.TRoleData roleData = TRoleDataCenter.Instance.GetData(TPlayer.Instance.PlayerData.m_GachaList[0].m_ID );

        string name = roleData.Name;

        string msg = TLocalizationSystem.Instance.GetText("GACHA_FIRST_CHECK_MSG") + "\n" + name + "?";

        TFirstGachaCheckUI.Instance.EnableUI(TLocalizationSystem.Instance.GetText("GACHA_BUTTON"), msg,
            TFirstGachaCheckUI.BUTTON_TYPE.FIRST_GACHA_OK, Destroy, TPlayer.Instance.PlayerData.m_GachaList[0].m_ID);
    }

    /// <summary>
    /// Parameterless wrapper around Object.Destroy for this GameObject, so it can be passed as a
    /// method reference to EnableUI and called from OnFinishClick.
    /// </summary>
    public void Destroy()
    {       
        Destroy(gameObject);
    }

}
