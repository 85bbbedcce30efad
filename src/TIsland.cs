/*
 * Drives one island button on the adventure map: it decides from the player's saved stage data
 * whether the island is locked, then animates it between slots, a banner spot and hidden.
 * `FadeIn`, `Turn` and `Unlock` all end in `FadeInFinish`, which sets up the name, the click
 * collider, the floating motion and the pending callbacks. `FadeOut` ends in `FadeOutFinish`, and
 * `MoveToOriginal` ends in `MoveToOriginalFinish`. `m_IsLock` and `m_PosIndex` are shared by all
 * these paths. `IslandStatus` and `SetPos` must run before any tween that reads them, and the
 * group's static `s_IsCanInput` flag is set back to true whenever a fade finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TIsland : MonoBehaviour
{
    /// <summary>
    /// Panel depths chosen by `SetPos`: slots 2 to 4 get `DEPTH_2` and every other slot gets
    /// `DEPTH_1`.
    /// </summary>
    protected const int DEPTH_1 = 11;
    protected const int DEPTH_2 = 10;

    /// <summary>
    /// Range for the random slide time in `Separate`; `MAX_DELAYTIME` is also the start delay of
    /// the `EventFadeIn` tweens.
    /// </summary>
    protected const float MIN_DELAYTIME = 0.1f;
    protected const float MAX_DELAYTIME = 0.7f;

    /// <summary>
    /// True means the empty-island widget is shown instead of `m_Island`, with clicks ignored and
    /// "???" as the name; `IslandStatus` recomputes it.
    /// </summary>
    public bool                     m_IsLock;

    public UILabel                  m_IslandName;
    public Transform                m_IslandTrans;
    public UIWidget                 m_Island;
    public TSpriteFade              m_NameFade;
    public TGlobalEnum.ISLAND_TYPE  e_IslandType;

    /// <summary>
    /// Widget shown in place of `m_Island` while the island is locked; every use checks it for null
    /// first.
    /// </summary>
    public UIWidget                 m_EmptyIsland;
    public TEmptyIslandEffect       m_EmptyIslandEffect;

    public UIPanel                  m_Panel;
    public GameObject               m_InfoObject;


    /// <summary>
    /// Transform of the current slot in `TAdventureIslandGroup.m_IslandPosAry`; its local position
    /// and scale are the targets of the `Separate` and `Turn` tweens.
    /// </summary>
    protected Transform             m_StartPos;
    public int                      m_PosIndex;
    protected UIButtonScale         m_ButtonScale;
    protected List<TStageDataCenter.TStageData> m_StageList;
    protected string                m_IslandID;
    public TCountNumber             m_CountNum;
    protected Collider              m_Collider;
    /// <summary>
    /// Scale the panel starts from in `FadeIn` before it grows to the slot's scale.
    /// </summary>
    protected Vector3               m_StartScale = new Vector3(0.3f, 0.3f, 1.0f);
    /// <summary>
    /// Panel position that `MoveToOriginal` returns to after the banner.
    /// </summary>
    protected Vector3               m_OriginalPos = new Vector3(0.0f, -60.0f, 0.0f);

    protected static Vector3        s_BanerPosition = new Vector3(220.0f, 380.0f, 0.0f);
    protected static float          s_BlendTime = 0.35f;
    /// <summary>
    /// Run once by `FadeOutFinish` or `MoveToOriginalFinish`, then cleared.
    /// </summary>
    protected event System.Action   m_Callback;
    /// <summary>
    /// Run once by `FadeInFinish`, then cleared, followed by `DisableMask`.
    /// </summary>
    protected event System.Action   m_FadeInFinishCallback;
    /// <summary>
    /// Set by `Turn`; when `FadeInFinish` sees it, `PlayUnlock` is started and the callback is
    /// consumed there.
    /// </summary>
    protected event System.Action   m_UnlockCallback;


    private void Awake()
    {
        m_ButtonScale = gameObject.GetComponent<UIButtonScale>();
        m_Collider = gameObject.GetComponent<Collider>();
        // The enum name is the key looked up in the player's stage status dictionaries and
        // compared in `OnClick`.
        m_IslandID = e_IslandType.ToString();
    }


    private void Start()
    {
        if (m_Collider != null)
            m_Collider.enabled = true;

        // Both widgets start hidden until a fade chooses which one to show.
        m_Island.gameObject.SetActive(false);
        if (m_EmptyIsland != null)
            m_EmptyIsland.gameObject.SetActive(false);
    }


    /// <summary>
    /// Sets `m_IsLock` for the current battle type: an island with no entry in the matching stage
    /// dictionary is locked. An island with an entry is open unless its ID is in
    /// `TPlayer.s_UnlockIsland`. For any other battle type the previous value is kept.
    /// </summary>
    protected void IslandStatus() 
    {
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
        {
            if (TPlayer.Instance.PlayerData.m_StageStatusData.ContainsKey(m_IslandID))
            {
                m_IsLock = false;

                // 是否有開啟隱藏島。
                foreach (string iIsland in TPlayer.s_UnlockIsland)
                {
                    // An ID found in `s_UnlockIsland` keeps the island locked here even though
                    // stage data exists; `Unlock` later clears the flag.
                    if (iIsland.Equals(m_IslandID))
                    {
                        m_IsLock = true;
                        break;
                    }
                }
            }
            else
            {
                m_IsLock = true;
            }
        }
        else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            if (TPlayer.Instance.PlayerData.m_HardStageStatusData.ContainsKey(m_IslandID))
            {
                m_IsLock = false;

                // 是否有開啟隱藏島。
                foreach (string iIsland in TPlayer.s_UnlockIsland)
                {
                    if (iIsland.Equals(m_IslandID))
                    {
                        m_IsLock = true;
                        break;
                    }
                }
            }
            else
            {
                m_IsLock = true;
            }
        }


        // I999 is never locked, whatever the battle type or save data.
        if (e_IslandType == TGlobalEnum.ISLAND_TYPE.I999)
        {
            m_IsLock = false;
        }

        if (m_CountNum != null)
            m_CountNum.Close();
    }


    /// <summary>
    /// Ignored while locked or while the island group blocks input. I999 goes to the event screen;
    /// other islands record their name and ID globally and open the island, through the tutorial
    /// step first when tutorial 2 is active.
    /// </summary>
    private void OnClick()
    {
        if (m_IsLock)
            return;

        if (!TAdventureIslandGroup.s_IsCanInput)
            return;

        

        if (m_IslandID.Equals(TGlobalEnum.ISLAND_TYPE.I999.ToString()))
        {
            TMainMenuUI.Instance.DirectToEvent();
        }
        else
        {
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
            TGlobal.s_SelectIslandName = m_IslandName.text;
            TGlobal.s_SelectIslandID = m_IslandID;

            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_2)
            {
                // The tutorial receives `ToIsland` as its continuation, so the island opens only
                // when the tutorial advances.
                TTutorial2.Instance.Next(ToIsland);
                return;
            }

            ToIsland();
        }
    }


    protected void ToIsland()
    {
        TAdventureUI.Instance.SelectIsland(e_IslandType);
    }


    /// <summary>
    /// Pops the island in for the event view, replacing any earlier finish callback. After a 0.7 s
    /// delay, alpha goes from 0 to 1 and scale from 10 to 0.9, both over 0.35 s. Only the alpha
    /// tween calls `FadeInFinish`. The island is forced unlocked.
    /// </summary>
    public void EventFadeIn(Action iCallback)
    {
        m_FadeInFinishCallback = null;
        if (iCallback != null)
            m_FadeInFinishCallback += iCallback;

        
        // Stops running tweens on both widgets so the new ones don't fight them.
        HOTween.Kill(m_Island.transform);
        HOTween.Kill(m_Island);
        if (m_EmptyIsland != null)
        {
            HOTween.Kill(m_EmptyIsland.transform);
            HOTween.Kill(m_EmptyIsland);
        }


        m_Island.cachedGameObject.SetActive(true);
        m_IsLock = false;
        m_Island.alpha = 0.0f;
        m_Island.transform.localScale = Vector3.one * 10.0f;

        TCoreTools.BlendingToOne(m_Island
            , "alpha"
            , s_BlendTime
            , EaseType.EaseOutSine
            , MAX_DELAYTIME
            , 1
            , true
            , FadeInFinish
            );

        TCoreTools.LocalScaleTo(m_Island.transform
            , Vector3.one * 0.9f
           , s_BlendTime
           , EaseType.EaseOutSine
           , MAX_DELAYTIME
           , 1
           , true
           );
    }


    /// <summary>
    /// Example: `m_PosIndex` 3 gives depth 10 and `m_PosIndex` 0 gives depth 11. The index must be
    /// a valid index of the group's position array or the lookup throws.
    /// </summary>
    protected void SetPos()
    {
        if (m_PosIndex > 1 && m_PosIndex <= 4)
        {
            m_Panel.depth = DEPTH_2;
        }
        else
        {
            m_Panel.depth = DEPTH_1;
        }

        m_StartPos = TAdventureIslandGroup.Instance.m_IslandPosAry[m_PosIndex];
    }


    /// <summary>
    /// Places the island in slot `iPosIndex` from a 0.3 scale at the panel origin, then slides it
    /// out with `Separate`. The shown widget is chosen in the branch below, and the callback runs
    /// from `FadeInFinish`. `iIsCanClick` is not read.
    /// </summary>
    public void FadeIn(Action iCallback, int iPosIndex, bool iIsCanClick)
    {
        // 位子設置。
        m_PosIndex = iPosIndex;
        // Lock state must be known before the widget is chosen and before `FadeInFinish` reads it.
        IslandStatus();
        SetPos();
        m_Panel.transform.localPosition = Vector3.zero;
        m_Panel.transform.localScale = m_StartScale;




        m_FadeInFinishCallback = null;
        if (iCallback != null)
            m_FadeInFinishCallback += iCallback;

        HOTween.Kill(m_Island.transform);
        HOTween.Kill(m_Island);
        if (m_EmptyIsland != null)
        {
            HOTween.Kill(m_EmptyIsland.transform);
            HOTween.Kill(m_EmptyIsland);
        }


        // 未解鎖。
        if (m_IsLock)
        {
            if (m_EmptyIsland != null)
            {
                m_EmptyIsland.cachedGameObject.SetActive(true);
                m_EmptyIsland.alpha = 1.0f;

                // Resets the unlock effect so a later `PlayUnlock` starts from its first frame.
                m_EmptyIslandEffect.OriginalStatus();
                Separate();

                if (e_IslandType != TGlobalEnum.ISLAND_TYPE.I999)
                {
                    m_IslandName.text = "???";
                }
            }
        }
        else
        {
            m_Island.cachedGameObject.SetActive(true);
            m_Island.alpha = 1.0f;

            Separate();

            if (e_IslandType != TGlobalEnum.ISLAND_TYPE.I999)
            {
                // Example: an enum value of 0 gives the localization key "ISLAND1_NAME".
                m_IslandName.text = TLocalizationSystem.Instance.GetText("ISLAND" + ((int)e_IslandType + 1).ToString() + "_NAME");
            }
        }

    }

    /// <summary>
    /// Shows the island at the banner, with alpha 0 to 1 over 0.35 s and clicks and button scaling
    /// turned off; no finish callback is attached.
    /// </summary>
    public void FadeInOnBaner()
    {
        HOTween.Kill(m_Island);
        m_Island.gameObject.SetActive(true);
        m_Island.alpha = 0.0f;

        TCoreTools.BlendingToOne(m_Island
            , "alpha"
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            );

        if (m_Collider != null)
            m_Collider.enabled = false;

        if (m_ButtonScale != null)
            m_ButtonScale.enabled = false; 
    }


    /// <summary>
    /// Runs when the `Separate` position tween starts and shows only the widget that matches
    /// `m_IsLock`.
    /// </summary>
    protected void FadeInStart()
    {
        if (m_EmptyIsland != null)
        {
            m_EmptyIsland.gameObject.SetActive(m_IsLock);
        }
 
        m_Island.gameObject.SetActive(!m_IsLock);
    }


    /// <summary>
    /// Moves and scales the panel to the current slot over one random time between 0.1 s and 0.7 s.
    /// Both tweens share that time, so they end together, and only the position tween carries the
    /// start and finish callbacks.
    /// </summary>
    protected void Separate()
    {
        Single scaleTime = UnityEngine.Random.Range(MIN_DELAYTIME, MAX_DELAYTIME);

        TCoreTools.LocalPositionTo(m_Panel.transform
            , m_StartPos.localPosition
            , scaleTime
            , EaseType.Linear
            , 0.0f
            , 1
            , true
            , FadeInFinish
            , FadeInStart
            );

        TCoreTools.LocalScaleTo(m_Panel.transform
            , m_StartPos.localScale
            , scaleTime
            , EaseType.Linear
            , 0.0f
            , 1
            , true
            );
    }


    /// <summary>
    /// Common end point of `FadeIn`, `Turn`, `EventFadeIn` and `Unlock`. A locked island gets no
    /// button scaling and a "???" name. An unlocked island gets its counter, its localized name and
    /// the floating motion.
    /// </summary>
    protected void FadeInFinish()
    {
        // 未解鎖。
        if (m_IsLock)
        {
            if (m_ButtonScale != null)
                m_ButtonScale.enabled = false;

            if (m_CountNum != null)
                m_CountNum.Close();
            
            if (m_NameFade != null)
            {
                m_IslandName.text = "???";
                m_NameFade.FadeIn(null);
            }
        }
        else
        {
            if (m_ButtonScale != null)
                m_ButtonScale.enabled = true;

            if (m_CountNum != null)
                m_CountNum.Open();

            Fly();

            if (m_NameFade != null)
            {
                if (e_IslandType != TGlobalEnum.ISLAND_TYPE.I999)
                {
                    m_IslandName.text = TLocalizationSystem.Instance.GetText("ISLAND" + ((int)e_IslandType + 1).ToString() + "_NAME");
                }

                m_NameFade.FadeIn(null);
            }
        }



        // Only the island in slot 0, or I999 in any slot, shows its info object and accepts
        // clicks.
        if (m_InfoObject != null && m_Collider != null)
        {
            if (e_IslandType != TGlobalEnum.ISLAND_TYPE.I999)
            {
                if (m_PosIndex != 0)
                {
                    m_InfoObject.SetActive(false);
                    m_Collider.enabled = false;
                }
                else
                {
                    m_InfoObject.SetActive(true);
                    m_Collider.enabled = true;
                }

            }
            else
            {
                m_InfoObject.SetActive(true);
                m_Collider.enabled = true;
            }
        }


        // Input is reopened here; `FadeOut`'s `FadeOutFinish` does the same.
        TAdventureIslandGroup.s_IsCanInput = true;

        // After a `Turn`, the pending unlock is played once the island has settled into its slot.
        if (m_UnlockCallback != null)
        {
            PlayUnlock();
        }

        // The mask is disabled only when a caller waited on this fade-in.
        if (m_FadeInFinishCallback != null)
        {
            m_FadeInFinishCallback();
            m_FadeInFinishCallback = null;
            TMainMenuUI.Instance.DisableMask();
        }
    }


    /// <summary>
    /// Hides whichever widget is showing, with alpha to 0 over 0.35 s, and runs `FadeOutFinish` at
    /// the end. If the island is locked and has no empty widget, no fade-out tween is started here.
    /// Clicks, button scaling and the counter are turned off at once.
    /// </summary>
    public void FadeOut(bool iIsEvent, Action iCallback)
    {
        m_Callback = null;
        if (iCallback != null)
            m_Callback += iCallback;


        HOTween.Kill(m_Island.transform);
        HOTween.Kill(m_Island);
        if (m_EmptyIsland != null)
        {
            HOTween.Kill(m_EmptyIsland.transform);
            HOTween.Kill(m_EmptyIsland);
        }


        if (m_IsLock)
        {
            if (m_EmptyIsland != null)
            {
                TCoreTools.BlendingToZero(m_EmptyIsland
                    , "alpha"
                    , s_BlendTime
                    , EaseType.EaseOutSine
                    , 0.0f
                    , 1
                    , true
                    , FadeOutFinish
                    );
            }
        }
        else
        {
            TCoreTools.BlendingToZero(m_Island
                , "alpha"
                , s_BlendTime
                , EaseType.EaseOutSine
                , 0.0f
                , 1
                , true
                , FadeOutFinish
                );
        }

        // An event fade-out shrinks the island to nothing; otherwise it slides the island widget
        // to its panel's origin.
        if (iIsEvent)
        {
            TCoreTools.LocalScaleTo(m_Island.transform
            , Vector3.zero
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            );
        }
        else
        {
            TCoreTools.LocalPositionTo(m_Island.transform
            , Vector3.zero
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            );
        }


        if (m_NameFade != null)
        {
            m_NameFade.FadeOut(null);
        }



        if (m_Collider != null)
            m_Collider.enabled = false;

        if (m_ButtonScale != null)
            m_ButtonScale.enabled = false;

        if (m_CountNum != null)
            m_CountNum.Close();
    }


    /// <summary>
    /// Banner counterpart of `FadeOut`: it only fades `m_Island` and deactivates it at the end,
    /// without touching the callbacks or input.
    /// </summary>
    public void FadeOutOnBaner()
    {
        HOTween.Kill(m_Island);
        TCoreTools.BlendingToZero(m_Island
            , "alpha"
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            , FadeOutOnBannerFinish
            );   
    }


    protected void FadeOutOnBannerFinish()
    {
        m_Island.gameObject.SetActive(false);
    }


    /// <summary>
    /// Deactivates both widgets and disables clicks, then runs the `FadeOut` callback once and
    /// drops the mask.
    /// </summary>
    protected void FadeOutFinish()
    {
        m_Island.gameObject.SetActive(false);

        if (m_EmptyIsland != null)
            m_EmptyIsland.gameObject.SetActive(false);



        if (m_Collider != null)
            m_Collider.enabled = false;

        if (m_ButtonScale != null)
            m_ButtonScale.enabled = false;


        TAdventureIslandGroup.s_IsCanInput = true;
        if (m_Callback != null)
        {
            m_Callback();
            m_Callback = null;
            TMainMenuUI.Instance.DisableMask();
        }
    }


    /// <summary>
    /// Resets the inner island transform and starts an endless yoyo between y 0 and y 15, 5 s per
    /// leg. `Turn` kills it through `HOTween.Kill(m_IslandTrans)`.
    /// </summary>
    protected void Fly()
    {
        if (m_IslandTrans == null)
            return;


        m_IslandTrans.localPosition = Vector3.zero;


        // 開出島嶼飄動特效。
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localPosition", m_IslandTrans.localPosition + new Vector3(0.0f, 15.0f, 0.0f));
        parms.Ease(EaseType.EaseInOutSine);
        parms.Loops(-1, LoopType.Yoyo);

        HOTween.To(m_IslandTrans
            , 5.0f
            , parms
            );
    }




    /// <summary>
    /// Shifts the island one slot, with wrap-around, and tweens the panel to the new slot over 0.35
    /// s, ending in `FadeInFinish`. `iCallback` is kept as the unlock callback for that finish.
    /// </summary>
    public void Turn(bool iIsNext, Action iCallback)
    {
        m_UnlockCallback = null;
        if (iCallback != null)
            m_UnlockCallback += iCallback;


        // Going to the next island moves every island one slot lower.
        if (iIsNext)
        {
            m_PosIndex--;
        }
        else
        {
            m_PosIndex++;
        }



        // Wraps within the position array. Example with 5 slots: index -1 becomes 4, and index 5
        // becomes 0.
        if (m_PosIndex > TAdventureIslandGroup.Instance.m_IslandPosAry.Length - 1)
        {
            m_PosIndex = 0;
        }
        else if (m_PosIndex < 0)
        {
            m_PosIndex = TAdventureIslandGroup.Instance.m_IslandPosAry.Length - 1;
        }


        SetPos();


        // The floating tween is stopped here; `FadeInFinish` restarts it through `Fly` if the
        // island is unlocked.
        HOTween.Kill(m_IslandTrans);
        HOTween.Kill(transform);

        TCoreTools.LocalPositionTo(m_Panel.transform
               , m_StartPos.localPosition
               , s_BlendTime
               , EaseType.Linear
               , 0.0f
               , 1
               , true
               , FadeInFinish
               );

        TCoreTools.LocalScaleTo(m_Panel.transform
            , m_StartPos.localScale
            , s_BlendTime
            , EaseType.Linear
            , 0.0f
            , 1
            , true
            );
    }




    /// <summary>
    /// Moves the panel to the banner spot (220, 380) at 0.8 scale and disables interaction. No
    /// callback is attached, so input state is left to the caller.
    /// </summary>
    public void MoveToBaner()
    {
        TCoreTools.LocalPositionTo(m_Panel.transform
            , s_BanerPosition
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            );

        TCoreTools.LocalScaleTo(m_Panel.transform
            , Vector3.one * 0.8f
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            );

        if (m_NameFade != null)
            m_NameFade.FadeOut(null);

        if (m_Collider != null)
            m_Collider.enabled = false;

        if (m_ButtonScale != null)
            m_ButtonScale.enabled = false;

        if (m_CountNum != null)
            m_CountNum.Close();
    }


    /// <summary>
    /// Returns the panel from the banner to `m_OriginalPos` at the current slot's scale and shows
    /// the name and counter again. `iCallback` is added to `m_Callback` and run by
    /// `MoveToOriginalFinish`.
    /// </summary>
    public void MoveToOriginal(Action iCallback)
    {
        m_Island.alpha = 1.0f;
        m_Island.cachedGameObject.SetActive(true);


        TCoreTools.LocalPositionTo(m_Panel.transform
            , m_OriginalPos
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            , MoveToOriginalFinish
            );

        TCoreTools.LocalScaleTo(m_Panel.transform
            , m_StartPos.localScale
            , s_BlendTime
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            );

        if (m_NameFade != null)
            m_NameFade.FadeIn(null);

        if (m_CountNum != null)
            m_CountNum.Open();


        if (iCallback != null)
            m_Callback += iCallback;
    }


    /// <summary>
    /// Re-enables clicks and button scaling after the return tween, then runs the stored callback
    /// once.
    /// </summary>
    protected void MoveToOriginalFinish()
    {
        if (m_Collider != null)
            m_Collider.enabled = true;

        if (m_ButtonScale != null)
            m_ButtonScale.enabled = true;



        if (m_Callback != null)
        {
            m_Callback();
            m_Callback = null;
        }

            
    }


    /// <summary>
    /// A locked island plays its empty-island effect, which calls `Unlock` when it finishes. The
    /// unlock callback itself runs immediately, not after the effect.
    /// </summary>
    public void PlayUnlock()
    {
        if (m_IsLock)
        {
            m_EmptyIslandEffect.Play(Unlock);
        }


        if (m_UnlockCallback != null)
        {
            m_UnlockCallback();
            m_UnlockCallback = null;
        }
    }


    /// <summary>
    /// Clears the group's open-island flag and the lock, then fades `m_Island` in over 0.5 s.
    /// `FadeInFinish` then applies the unlocked name, collider and floating motion.
    /// </summary>
    public void Unlock()
    {
        TAdventureIslandGroup.s_IsOpenIsland = false;
        m_IsLock = false;

        // `m_IsLock` was just cleared, so this always activates the island widget.
        m_Island.gameObject.SetActive(!m_IsLock);
        m_Island.alpha = 0.0f;

        TCoreTools.BlendingToOne(m_Island
            , "alpha"
            , 0.5f
            , EaseType.EaseOutSine
            , 0.0f
            , 1
            , true
            , FadeInFinish
            );
    }
}
