/*
 * Runs the enemy side of a battle through one scene-wide instance: it clones monsters from a
 * template, lays them out in a centred row, and answers state queries from the battle flow.
 * Attack() and PreSkill() fill m_AttackList, and Update then waits for the head monster to report
 * finish, removes it and starts the next, so monsters act strictly one at a time. When an attack
 * queue empties, TBattle is notified and, after an optional delay, the enemy camera's raised depth
 * is reset. Reward animations started by GetItem get FinishPerformanceCallback as their completion
 * callback, lowering a counter that RegisterPerformance raises. Target locking, a long-press info
 * panel, buff display and a lethal-attack preview round out the shared state kept on the monster
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class TEnemyManager : MonoBehaviour
{
    /// <summary>
    /// Phase of the manager's own turn: Update acts only in ATTACKING or USING_SKILL,
    /// IsAttackFinish reports FINISH, and RestoreEnemy returns it to NONE.
    /// </summary>
    public enum ATTACK_TYPE
    {
        NONE=0,
        ATTACKING,
        USING_SKILL,
        FINISH
    };

    /// <summary>
    /// Selects which reward template GetItem clones; MAX has no case in the switch, so nothing is
    /// spawned for it.
    /// </summary>
    public enum ITEM_TYPE
    {
        COIN = 0,
        EGG,
        GOLD_EGG,
        MAX
    };

    /// <summary>
    /// The single live instance, set in Awake and cleared in OnDestroy only if it still points at
    /// this component.
    /// </summary>
    protected static TEnemyManager s_Instance = null;
    public GameObject m_EnemyMonsterSource = null;
    public TCoinGet m_CoinGet = null;
    public TEggGet m_EggGet = null;
    public TEggGet m_GoldEggGet = null;
    public TBossWarning m_BossWarning = null;
    public TDamageEffect m_DamageEffect = null;
    public TDamageEffect m_CriticalDamageEffect = null;
    /// <summary>
    /// Lock-on marker for m_LockedMonster; MonsterClicked moves and toggles it, and Remove hides it
    /// when the locked monster goes.
    /// </summary>
    public GameObject m_Crosshair;
    /// <summary>
    /// Long-press state written by MonsterPress; Update opens the monster info once Time.time is at
    /// least 0.5 s past m_Timer.
    /// </summary>
    protected float m_Timer;
    protected bool m_IsPress;
    public TBattleSkillInfo m_BattleSkillInfo = null;
    protected TBattleMonsterDataCenter.TBattleMonsterData m_EnemyData;
    protected TEnemyMonster m_EnemyMonster;
    protected TBattleRoleBase m_PerformingRole = null;
    protected Camera m_Camera = null;
    protected ATTACK_TYPE m_AttackMode;
    /// <summary>
    /// Every spawned monster, alive or dead, until Remove or RemoveAll; it is in spawn order until
    /// DeathAnnouncement re-sorts it by cooldown.
    /// </summary>
    protected List<TEnemyMonster> m_MonsterList = new List<TEnemyMonster>();
    /// <summary>
    /// Snapshot rebuilt by GetEnemyLiveCount; GetEnemyLive indexes into it, so the count must be
    /// taken first.
    /// </summary>
    protected List<TEnemyMonster> m_MonsterLiveList = new List<TEnemyMonster>();
    /// <summary>
    /// Queue of monsters acting in the current phase; index 0 is the one currently acting.
    /// </summary>
    protected List<TEnemyMonster> m_AttackList = new List<TEnemyMonster>();
    protected TEnemyMonster m_LockedMonster;
    protected TEnemyMonster m_AttackingMonster;
    /// <summary>
    /// Open performance count; IsAllPerformanceFinished is true only when it is zero.
    /// </summary>
    protected int m_PerformaceCount;
    /// <summary>
    /// Extra wait in seconds, summed through AttackFinishDelayTime, before the camera depth is
    /// reset after the last attack.
    /// </summary>
    protected float m_AttackFinishDelayTime;
    /// <summary>
    /// Animated through DummyF by the tween in Update; nothing in this class reads its value, the
    /// tween only delays AttackFinish.
    /// </summary>
    protected float m_DummyFloat;

    public static TEnemyManager Instance
    {
        get { return s_Instance; }
    }

    public TBattleRoleBase PerformingRole
    {
        get { return m_PerformingRole; }
        set { m_PerformingRole = value; }
    }

    /// <summary>
    /// Exposed as a property so the tween in Update can address it by the name "DummyF".
    /// </summary>
    public float DummyF
    {
        get { return m_DummyFloat;}
        set { m_DummyFloat = value; }
    }



    /// <summary>
    /// The first instance claims the singleton; a later one destroys only this component, not its
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if( s_Instance == null )
        {
            s_Instance = this;
            m_PerformaceCount = 0;
        }
        else
        {
            Destroy(this);
            return;
        }
    }

	/// <summary>
	/// If no object is tagged EnemyCamera, m_Camera stays null, GetEnemyViewportPosition returns
	/// zero and monsters are loaded with a null camera.
	/// </summary>
	private void Start ()
    {
        GameObject iObject = GameObject.FindGameObjectWithTag("EnemyCamera");
        if( iObject != null )
        {
            m_Camera = iObject.GetComponent<Camera>();
        }
        m_LockedMonster = null;
        m_AttackingMonster = null;
        m_PerformingRole = null;
	}
	
    /// <summary>
    /// Destroys every monster GameObject and then nulls the lists, so the methods that iterate them
    /// without a null check must not run afterwards.
    /// </summary>
    private void OnDestroy()
    {
        if( s_Instance == this )
        {
            s_Instance = null;
        }

        foreach(TEnemyMonster iMonster in m_MonsterList )
        {
            Destroy(iMonster.gameObject);
        }
        m_MonsterList.Clear();
        m_MonsterList = null;

        m_MonsterLiveList.Clear();
        m_MonsterLiveList = null;

        m_AttackList.Clear();
        m_AttackList = null;

        m_EnemyMonsterSource = null;

        m_Camera = null;
        m_CoinGet = null;
        m_EggGet = null;
        m_GoldEggGet=null;
        m_BossWarning = null;
        m_BattleSkillInfo = null;
        m_EnemyData = null;
        m_EnemyMonster = null;
    }

	/// <summary>
	/// Each frame either waits on the head of the queue or, once it reports finished, removes it
	/// and starts the next one, so no two monsters act at once.
	/// </summary>
	private void Update ()
    {
        if (m_AttackMode == ATTACK_TYPE.ATTACKING)
        {
            // An empty queue here means Attack found no ready monster, so the turn ends at once
            // without the camera delay.
            if (m_AttackList.Count == 0)
            {
                m_AttackMode = ATTACK_TYPE.FINISH;
                TBattle.Instance.MonsterAttackFinish();
                return;
            }
            
            if (m_AttackList[0].IsAttackFinish() == true)
            {
                m_AttackList.RemoveAt(0);
                if (m_AttackList.Count == 0)
                {
                    m_AttackMode = ATTACK_TYPE.FINISH;
                    TBattle.Instance.MonsterAttackFinish();

                    // If the player survived, AttackFinish waits for the tween; at 0 HP the camera
                    // depth is reset immediately.
                    if( TBattle.Instance.BattleRoleData.m_HP>0 )
                    {
                        m_DummyFloat = 0.0f;
                        // The tween runs over m_AttackFinishDelayTime, for example 1.0 s after two
                        // 0.5 s additions, and AttackFinish is its completion callback.
                        TCoreTools.BlendingToOne( this, "DummyF", m_AttackFinishDelayTime, EaseType.Linear, 0.2f, 1, true, AttackFinish, null , false, false);
                    }
                    else
                    {
                        AttackFinish();
                    }
                }
                else
                {
                    m_AttackList[0].Attack();
                }
            }
        }

        // Skill preparation walks the same queue but calls PreSkill on each monster and neither
        // notifies TBattle nor touches the camera.
        if (m_AttackMode == ATTACK_TYPE.USING_SKILL)
        {
            if (m_AttackList.Count == 0)
            {
                m_AttackMode = ATTACK_TYPE.FINISH;
                return;
            }

            if (m_AttackList[0].IsAttackFinish() == true)
            {
                m_AttackList.RemoveAt(0);
                if (m_AttackList.Count == 0)
                {
                    m_AttackMode = ATTACK_TYPE.FINISH;
                }
                else
                {
                    m_AttackList[0].PreSkill();
                }
            }
        }

        // Opens the info panel once per press; m_IsPress is cleared so it is not reopened every
        // frame.
        if (m_IsPress && Time.time - m_Timer >= 0.5f)
        {
            m_BattleSkillInfo.ShowEnemy(m_EnemyData, m_EnemyMonster);
            m_IsPress = false;
        }
	}

    /// <summary>
    /// Clones the template under this transform, adds the monster to m_MonsterList before loading
    /// it with the enemy camera, and returns null if the clone has no TEnemyMonster; check
    /// IsLoadFinish before EnemyAppear.
    /// </summary>
    public TEnemyMonster CreateEnemy(string iFileName, Vector3 iPosition, TEnemyMonster.FADE_TYPE iFadeType = TEnemyMonster.FADE_TYPE.NONE)
    {
        GameObject iObject = Instantiate(m_EnemyMonsterSource, Vector3.zero, Quaternion.identity) as GameObject;
        if (iObject != null)
        {
            iObject.transform.parent = transform;
            iObject.transform.localPosition = Vector3.zero;
            iObject.transform.localScale = Vector3.one;
             TEnemyMonster iEnemyMonster = iObject.GetComponent<TEnemyMonster>();
             if(iEnemyMonster!=null)
             {
                 m_MonsterList.Add(iEnemyMonster);
                 iEnemyMonster.LoadEnemy( iFileName , iPosition, m_Camera , iFadeType);
                 return iEnemyMonster;
             }
        }
        return null;
    }

    /// <summary>
    /// True when every listed monster reports loaded; an empty list counts as finished.
    /// </summary>
    public bool IsLoadFinish()
    {
        foreach(TEnemyMonster iMonster in m_MonsterList)
        {
            if ( iMonster.IsLoaded() == false )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Lays monsters out in a row centred on zero with 10-unit gaps: iX starts at minus half the
    /// total width and advances to each sprite's right edge, then the sprite is offset to its
    /// centre. Example: widths 100 and 60 give a total of 170, a start of -85 and centres -35 and
    /// 55. Monsters not yet loaded still count toward the width but are neither placed nor faded
    /// in.
    /// </summary>
    public void EnemyAppear()
    {
        int iX = 0;
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            iX += iMonster.GetSpriteWidth();
        }
        iX += ( m_MonsterList.Count - 1 ) * 10;
        iX = (int)( iX * -0.5f );

        for (int i = 0; i < m_MonsterList.Count; i++)
        {
            if (m_MonsterList[i].IsLoaded() == true)
            {
                if( i == 0 )
                {
                    iX += m_MonsterList[i].GetSpriteWidth();
                }
                else
                {
                    iX += m_MonsterList[i].GetSpriteWidth() + 10;
                }
                m_MonsterList[i].Offset(new Vector3(iX - m_MonsterList[i].GetSpriteWidth() * 0.5f, 0.0f, 0.0f));
                m_MonsterList[i].FadeIn();
            }
        }
    }

    /// <summary>
    /// Forwards the cooldown step to every monster; does nothing once OnDestroy has nulled the
    /// list.
    /// </summary>
    public void ColdDown()
    {
        if (m_MonsterList == null)
        {
            return;
        }
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            iMonster.ColdDown();
        }
    }

    /// <summary>
    /// Releases the lock and hides the crosshair first if the removed monster was the locked
    /// target.
    /// </summary>
    public void Remove(TEnemyMonster iEnemy)
    {
        if (iEnemy == null)
        {
            return;
        }

        if( m_LockedMonster == iEnemy )
        {
            m_LockedMonster = null;
            m_Crosshair.SetActive(false);
        }

        m_MonsterList.Remove(iEnemy);
        Destroy(iEnemy.gameObject);
    }

    /// <summary>
    /// Skips an entry whose object is the template itself, then empties the list.
    /// </summary>
    public void RemoveAll()
    {
        if ( m_MonsterList == null )
        {
            return;
        }
       
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if( iMonster.gameObject == m_EnemyMonsterSource)
            {
                continue;
            }
            Destroy(iMonster.gameObject);
        }
        m_MonsterList.Clear();

    }

    /// <summary>
    /// Returns the monster's position in the enemy camera's viewport, where 0 to 1 spans the view,
    /// or Vector3.zero for an empty list, a bad index or no camera.
    /// </summary>
    public Vector3 GetEnemyViewportPosition( int iIndex )
    {
        if( m_MonsterList.Count == 0 )
        {
            return Vector3.zero;
        }
        if( iIndex < 0 || iIndex >= m_MonsterList.Count )
        {
            return Vector3.zero;
        }
        if( m_Camera == null )
        {
            return Vector3.zero;
        }
        return m_Camera.WorldToViewportPoint(m_MonsterList[iIndex].transform.position);
    }

    /// <summary>
    /// Only monsters currently taking damage are waited on; monsters not being damaged never block.
    /// </summary>
    public bool IsEnemyDamageFinish()
    {
        foreach( TEnemyMonster iMonster in m_MonsterList )
        {
            if( iMonster.IsDamage() == true && iMonster.IsDamageFinish() == false )
            {
                return false;
            }
        }
        return true;
    }

	//统一归原位的地方
    public void RestoreEnemy()
    {
        if (m_MonsterList == null)
        {
            return;
        }

        // Only monsters whose attack has finished are moved back to place, but the mode returns to
        // NONE in every case.
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if (iMonster.IsAttackFinish() == true)
            {
                iMonster.Restore();
            }
        }

        m_AttackMode = ATTACK_TYPE.NONE;
    }

    /// <summary>
    /// Depth 50 during attacks draws the enemy camera after cameras of lower depth, and
    /// AttackFinish sets it back to 0; it needs the camera found in Start.
    /// </summary>
    protected void CameraDepth( float iDepth )
    {
        m_Camera.depth = iDepth;
    }

    /// <summary>
    /// Queues, in list order, monsters whose cooldown is 0 and HP is above 0, then starts the
    /// first. If none are ready, the mode is still ATTACKING with an empty queue, so the next
    /// Update finishes the turn and notifies TBattle.
    /// </summary>
    public void Attack()
    {
        if (m_MonsterList == null)
        {
            return;
        }
        m_AttackMode = ATTACK_TYPE.ATTACKING;
        m_AttackList.Clear();
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if (iMonster.CD == 0 && iMonster.HP > 0)
            {
                m_AttackList.Add(iMonster);
            }
        }
        if (m_AttackList.Count == 0)
        {
            return;
        }
        // Attack-focus setup and the defence-up assist run before the first monster attacks.
        if( IsEnemyAttackTransferSkillAvailable(TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_FOCUS)== true )
        {
            TTransferParameter.Instance.EnemyAttackFocusStart();
        }


        if ( TBattleAssistBuff.Instance.AssistTypeCheck( TBattleAssistBuff.ASSIS_TYPE.DefenseUp ) )
        {
            TBattleAssistBuff.Instance.RunAssistDefenseUp();
        }


        // Reset so that only delays added during this turn are waited on afterwards.
        m_AttackFinishDelayTime = 0.0f;
     
        CameraDepth(50.0f);
        m_AttackList[0].Attack();
        TBattle.Instance.MonsterAttackStart();

    }

    /// <summary>
    /// True if any listed monster, alive or not, has the given damage-transfer type; the loop
    /// always visits the whole list.
    /// </summary>
    public bool IsEnemyAttackTransferSkillAvailable( TGlobalEnum.ATTACK_DAMAGE_TRANSFORM iTransferType )
    {
        bool _IsAvailable=false;
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if (iMonster.BattleRoleData.e_Attack_Damage_Type == iTransferType)
            {
                _IsAvailable = true;
            }
        }
        return _IsAvailable;
    }

    /// <summary>
    /// Accumulates, so each call lengthens the post-attack wait used in Update.
    /// </summary>
    public void AttackFinishDelayTime( float iDelayTime )
    {
        m_AttackFinishDelayTime += iDelayTime;
    }


    protected void AttackFinish()
    {
        CameraDepth(0.0f);
    }

    public bool IsAttackFinish()
    {
        if (m_AttackMode == ATTACK_TYPE.FINISH)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True if any monster that is not fading out has its basic cooldown or either skill cooldown
    /// at 0.
    /// </summary>
    public bool IsAttack()
    {
        if (m_MonsterList == null)
        {
            return false;
        }
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if (iMonster.IsFadeOut() == true)
            {
                continue;
            }
            if (iMonster.CD == 0 || iMonster.SkillCD1 == 0 || iMonster.SkillCD2 == 0 )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Monsters fading out are skipped both when recovery starts and when IsRecoverFinish waits for
    /// it.
    /// </summary>
    public void Recover()
    {
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if (iMonster.IsFadeOut() == true)
            {
                continue;
            }
            iMonster.Recover();
        }
    }

    public bool IsRecoverFinish()
    {
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if (iMonster.IsFadeOut() == true)
            {
                continue;
            }
            if ( iMonster.IsRecoverFinish() == false )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Goes by list emptiness only, so monsters at 0 HP still in the list count as present; a
    /// nulled list gives false.
    /// </summary>
    public bool IsAllDead()
    {
        if (m_MonsterList == null)
        {
            return false;
        }

        if (m_MonsterList.Count == 0)
        {
            return true;
        }
            
        return false;
    }

    /// <summary>
    /// Unlike IsAllDead, this is true once every listed monster has HP of 0 or below, even while
    /// still in the list.
    /// </summary>
    public bool IsAllFadeOut()
    {
        if (m_MonsterList == null)
        {
            return false;
        }

        if (m_MonsterList.Count == 0)
        {
            return true;
        }

        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            if( iMonster.HP > 0 )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Queues every monster with no cooldown or HP filter and starts the first one's skill
    /// preparation, and Update walks the rest. With no monsters the queue stays empty, so the next
    /// Update sets FINISH.
    /// </summary>
    public void PreSkill()
    {
        m_AttackMode = ATTACK_TYPE.USING_SKILL;
        if (m_MonsterList == null)
        {
            return;
        }

        m_AttackList.Clear();
        foreach( TEnemyMonster iMonster in m_MonsterList )
        {
            m_AttackList.Add(iMonster);
        }
        if( m_AttackList.Count==0 )
        {
            return;
        }

        m_AttackList[0].PreSkill();
    }

    public void RegisterPerformance()
    {
        m_PerformaceCount++;
    }

    public bool IsAllPerformanceFinished()
    {
        if (m_PerformaceCount > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clamped at zero, so an extra callback cannot drive the count negative.
    /// </summary>
    public void FinishPerformanceCallback()
    {
        m_PerformaceCount--;
        m_PerformaceCount = Mathf.Max(0, m_PerformaceCount);
    }

    /// <summary>
    /// Clones the matching reward template, activates it, attaches it under a template's parent and
    /// plays it with FinishPerformanceCallback as the completion callback.
    /// </summary>
    public void GetItem(ITEM_TYPE iType, Vector3 iPosition,int iValue = 0 )
    {
        switch (iType)
        {
            case ITEM_TYPE.COIN:
                {
                    GameObject iObject = Instantiate(m_CoinGet.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                    if (iObject != null)
                    {
                        iObject.gameObject.SetActive(true);
                        TCoreTools.AddChild(m_EggGet.transform.parent, iObject.transform);
                        TCoinGet iCoinGet = iObject.GetComponent<TCoinGet>();
                        if (iCoinGet != null)
                        {
                            // A coin pickup always shows at least 1: a value of 0 or below becomes
                            // 1.
                            if (iValue <= 0)
                            {
                                iValue = 1;
                            }
                            iCoinGet.Play(iPosition, iValue, FinishPerformanceCallback);
                        }
                    }
                }
                break;
            case ITEM_TYPE.EGG:
                {
                    GameObject iObject = Instantiate(m_EggGet.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                    if (iObject != null)
                    {
                        iObject.SetActive(true);
                        TCoreTools.AddChild(m_EggGet.transform.parent, iObject.transform);
                        TEggGet iEggGet = iObject.GetComponent<TEggGet>();
                        if (iEggGet != null)
                        {
                            iEggGet.Play(iPosition, FinishPerformanceCallback);
                        }
                    }
                }
                break;
            case ITEM_TYPE.GOLD_EGG:
                {
                    GameObject iObject = Instantiate(m_GoldEggGet.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                    if (iObject != null)
                    {
                        iObject.SetActive(true);
                        TCoreTools.AddChild(m_GoldEggGet.transform.parent, iObject.transform);
                        TEggGet iEggGet = iObject.GetComponent<TEggGet>();
                        if (iEggGet != null)
                        {
                            iEggGet.Play(iPosition, FinishPerformanceCallback);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Critical hits clone the critical template and other hits the normal one; both go under the
    /// normal template's parent and always play in the LEFT direction.
    /// </summary>
    public void PlayDamageEffect(Vector3 iPosition, int iDamage, TGlobalEnum.ATTRIBUTE_TYPE iAttack, TGlobalEnum.ATTRIBUTE_TYPE iReciver, bool iIsCritical = false)
    {
        GameObject iObject = null;
        if( iIsCritical == true )
        {
            iObject = Instantiate(m_CriticalDamageEffect.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        }
        else
        {
            iObject = Instantiate(m_DamageEffect.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        }
   
            
        if (iObject != null)
        {
            iObject.SetActive(true);
            TCoreTools.AddChild(m_DamageEffect.transform.parent, iObject.transform);
            TDamageEffect iDamageEffect = iObject.GetComponent<TDamageEffect>();
            if (iDamageEffect != null)
            {
                iDamageEffect.Play(iPosition, TDamageEffect.DIR_TYPE.LEFT, iDamage, iAttack, iReciver, iIsCritical);
            }
        }
    }

    /// <summary>
    /// If the object has no THitFly, neither the motion nor the sound plays and iCallBack is not
    /// invoked from here.
    /// </summary>
    public void EnemyHitFly( GameObject iEnemy , Action iCallBack )
    {
        THitFly iHitFly = iEnemy.GetComponent<THitFly>();
        if( iHitFly != null )
        {
            iHitFly.Play(iEnemy.transform.localPosition, iCallBack);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02047.ToString(), 1);
        }
    }

    /// <summary>
    /// Does nothing when no warning object is assigned.
    /// </summary>
    public void PlayBossWarning()
    {
        if( m_BossWarning != null )
        {
            m_BossWarning.gameObject.SetActive(true);
            m_BossWarning.Play();
        }
    }

    public void StopBossWarning()
    {
        if (m_BossWarning != null)
        {
            m_BossWarning.Stop();
        }
    }

    public void RunPassive( TGlobalEnum.PASSIVE_RUN_TYPE iType )
    {
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            iMonster.RunPassive(iType);
        }
    }

    /// <summary>
    /// Rebuilds m_MonsterLiveList from monsters with HP above 0 and returns its size; indices into
    /// it are valid only until the next rebuild.
    /// </summary>
    public int GetEnemyLiveCount()
    {
        m_MonsterLiveList.Clear();

        for (int i = 0; i < m_MonsterList.Count; i++)
        {
            if (m_MonsterList[i].BattleRoleData.m_HP > 0)
            {
                m_MonsterLiveList.Add(m_MonsterList[i]);
            }
        }
        return m_MonsterLiveList.Count;
    }

    /// <summary>
    /// Returns null for an index outside the last snapshot.
    /// </summary>
    public TBattleRoleBase GetEnemyLive(int iIndex)
    {
        if (iIndex < 0 || iIndex >= m_MonsterLiveList.Count)
        {
            return null;
        }
        return m_MonsterLiveList[iIndex];
    }

    public int GetEnemyCount()
    {
        return m_MonsterList.Count;
    }

    public TBattleRoleBase GetEnemy(int iIndex)
    {
        if (iIndex < 0 || iIndex >= m_MonsterList.Count)
        {
            return null;
        }
        return m_MonsterList[iIndex];
    }



    public void ClearPassive()
    {
        foreach (TEnemyMonster iMonster in m_MonsterList)
        {
            iMonster.BattleRoleData.ClearOnce();
        }
    }

    /// <summary>
    /// The current lock is passed as it is at call time, so this must be called again after the
    /// lock changes.
    /// </summary>
    public void RefreshMonsterListToConsultant()
    {
        TTacticsConsultant.Instance.SetMonsterList(m_MonsterList);
        TTacticsConsultant.Instance.SetLockedMonster(m_LockedMonster);
    }

    /// <summary>
    /// Update measures the 0.5 s hold against Time.time, so iTime is taken on that clock.
    /// </summary>
    public void MonsterPress( bool iIsPress , float iTime, TBattleMonsterDataCenter.TBattleMonsterData iMonsterData, TEnemyMonster iEnemyMonster )
    {
        m_IsPress = iIsPress;
        m_Timer = iTime;
        m_EnemyData = iMonsterData;
        m_EnemyMonster = iEnemyMonster;
    }

    /// <summary>
    /// Reports whether the info panel opened by the long press is active.
    /// </summary>
    public bool IsMonsterInfoOpen()
    {
        return m_BattleSkillInfo.gameObject.activeSelf;
    }

    public void MonsterPressIsFalse()
    {
        m_IsPress = false;
    }

    /// <summary>
    /// Taps toggle the lock: the first locks and shows the crosshair, another monster moves it, and
    /// the locked one again unlocks and hides it. With one or no monster nothing can be locked.
    /// </summary>
    public void MonsterClicked( TEnemyMonster iMonster )
    {
        if (m_MonsterList.Count <= 1)
        {
            return;            
        }

        if (m_LockedMonster == null)
        {
            m_LockedMonster = iMonster;
            m_Crosshair.transform.localPosition = iMonster.CrossHairPos;
            m_Crosshair.SetActive(true);
        }
        else if (m_LockedMonster != iMonster)
        {
            m_LockedMonster = iMonster;
            m_Crosshair.transform.localPosition = iMonster.CrossHairPos;
        }
        else
        {
            m_LockedMonster = null;
            m_Crosshair.SetActive(false);
        }
    }

    /// <summary>
    /// Appends to the caller's list without clearing it first.
    /// </summary>
    public void GetAllEnemies( List<TEnemyMonster> iList )
    {
        if (iList == null)
            return;
        for( int i = 0 ; i< m_MonsterList.Count ; i++ )
        {
            iList.Add(m_MonsterList[i]);
        }
    }

    /// <summary>
    /// Picks uniformly among monsters with HP above 0, since Random.Range with int bounds excludes
    /// the upper bound, or returns null if none are alive.
    /// </summary>
    public TEnemyMonster RandomlyPickAliveOne()
    {
        var _aliveList = new List<TEnemyMonster>();
        foreach (TEnemyMonster _one in m_MonsterList)
        {
            if (_one.BattleRoleData.m_HP > 0)
            {
                Debug.Log("HP:" + _one.BattleRoleData.m_HP);
                _aliveList.Add(_one);
            }    
        }
        if (_aliveList.Count == 0)
        {
            _aliveList = null;
            return null;
        }
        var _howMany = _aliveList.Count;
        var _rndIdx = UnityEngine.Random.Range(0, _howMany);
        var _result = _aliveList[_rndIdx];
        _aliveList.Clear();
        _aliveList = null;
        return _result;
    }

    /// <summary>
    /// Appends monsters with HP above 0 to the caller's list, logging each HP.
    /// </summary>
    public void GetAllAliveOnes(List<TEnemyMonster> iList)
    {
        if (iList == null)
            return;
        foreach (TEnemyMonster _one in m_MonsterList)
        {
            if (_one.BattleRoleData.m_HP > 0)
            {
                Debug.Log("HP:" + _one.BattleRoleData.m_HP);
                iList.Add(_one);
            }
        }
    }

    /// <summary>
    /// Returns the locked target only while its HP is above 0; the lock itself stays set when null
    /// is returned for a dead target.
    /// </summary>
    public TEnemyMonster GetLockedEnemy()
    {
        if (m_LockedMonster == null)
        {
            return null;
        }

        if (m_LockedMonster.BattleRoleData.m_HP <= 0)
        {
            return null;
        }

        return m_LockedMonster;
    }

    public void ShowAllMonsterBuff(TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
    {
        for (int i = 0; i < m_MonsterList.Count; i++)
        {
            m_MonsterList[i].ShowBuff(iType, iRoundLeft, iDataFrame);
        }
    }

    /// <summary>
    /// Matches by reference, so a role not in the list shows nothing.
    /// </summary>
    public void ShowOneMonsterBuff(TBattleRoleBase iMonster, TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
    {
        for (int i = 0; i < m_MonsterList.Count; i++)
        {
            if (m_MonsterList[i] == iMonster)
            {
                m_MonsterList[i].ShowBuff(iType, iRoundLeft, iDataFrame);
                TDebug.Log("show buff monster found..." + iRoundLeft + " round");
            }
        }
    }

    /// <summary>
    /// These forwarders reach every listed monster, including those at 0 HP.
    /// </summary>
    public void AllCheckBuff(TGlobalEnum.TIME_MODE iTimeMode)
    {
        foreach(TEnemyMonster eachMonster in m_MonsterList)
        {
            eachMonster.CheckBuff(iTimeMode);
        }
    }

    public void AllCheckPassive()
    {
        foreach (TEnemyMonster eachMonster in m_MonsterList)
        {
            eachMonster.PassiveCheck();
        }
    }

    public void RestoreBuff()
    {
        foreach (TEnemyMonster eachMonster in m_MonsterList)
        {
            eachMonster.RestoreBuff();
        }
    }

    public void SetAttackingMonster(TEnemyMonster iMonster)
    {
        m_AttackingMonster = iMonster;
    }

    /// <summary>
    /// Forces AttackFinish on the monster last given to SetAttackingMonster, if any.
    /// </summary>
    public void EndMonsterAttack()
    {
        if (m_AttackingMonster != null)
        {
            m_AttackingMonster.AttackFinish();
        }
    }

    /// <summary>
    /// Ends the current role's skill performance and clears it, so a second call does nothing.
    /// </summary>
    public void EndPerforming()
    {
        if (m_PerformingRole != null)
        {
            m_PerformingRole.EndSkillPerformance();
            m_PerformingRole = null;

        }
    }


    /// <summary>
    /// Sorts m_MonsterList by cooldown ascending, which also changes the order later attacks are
    /// queued in, and groups the monsters sharing the lowest cooldown, those due to act next.
    /// Example: cooldowns 2, 1, 1 sort to 1, 1, 2 and the group is the two with cooldown 1.
    /// </summary>
    public void DeathAnnouncement()
    {
        int _atkSum = 0;
        int _currentColdDown = 0;
        var _bigBoys = new List<TEnemyMonster>();
        m_MonsterList.Sort(
            delegate(TEnemyMonster a, TEnemyMonster b)
            {
                return a.BattleRoleData.m_ColdDownValue.CompareTo(
                    b.BattleRoleData.m_ColdDownValue);
            }
        );
        for (int i = 0; i < m_MonsterList.Count; i++)
        {
            if (i == 0)
            {
                _currentColdDown = m_MonsterList[i].BattleRoleData.m_ColdDownValue;
                _bigBoys.Add(m_MonsterList[i]);
            }
            else
            {
                if (m_MonsterList[i].BattleRoleData.m_ColdDownValue == _currentColdDown)
                {
                    _bigBoys.Add(m_MonsterList[i]);
                }      
            }
        }
        // The group is empty only when no monsters exist, because the first sorted monster is
        // always added.
        if (_bigBoys.Count == 0)
        {
            _bigBoys = null;
            return;
        }
        // Only basic attacks that hit the player are summed. The total is passed through the
        // player's damage property, so defence reduces it before it is compared with HP.
        foreach (TEnemyMonster _winner in _bigBoys)
        {
            if (_winner.NextAttackType == TEnemyMonster.ATTACK_TYPE.NORMAL
                && (int) TGlobalEnum.TARGET_SIDE_TYPE.SELF != _winner.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE))
            {
                _atkSum += _winner.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK);
            }
        }
        TBattle.Instance.BattleRoleData.BeDamageProperty.SetValue(_atkSum);
        _atkSum = TBattle.Instance.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DAMAGED);
        // Example: group ATK of 30 and 40 sums to 70; if DAMAGED then gives 60 and the player has
        // 50 HP, each grouped basic attacker not targeting SELF shows DEATH with its cooldown as
        // the round count.
        if (_atkSum >= TBattle.Instance.BattleRoleData.m_HP)
        {
            foreach (TEnemyMonster _deadApp in _bigBoys)
            {
                var _sAType = _deadApp.BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE);
                if ( (int) TGlobalEnum.TARGET_SIDE_TYPE.SELF == _sAType )
                {
                    continue;
                }
                if (_deadApp.NextAttackType == TEnemyMonster.ATTACK_TYPE.NORMAL)
                {
                    _deadApp.ShowBuff(TGlobalEnum.BUFF_TYPE.DEATH, _deadApp.BattleRoleData.m_ColdDownValue, Time.frameCount);
                }
            }
        }
        else
        {
            // Otherwise DEATH is shown with 0 rounds on every monster, including those outside the
            // group.
            foreach (TEnemyMonster _deadApp in m_MonsterList)
            {
                _deadApp.ShowBuff(TGlobalEnum.BUFF_TYPE.DEATH, 0, Time.frameCount);
            }
        }
        _bigBoys.Clear();
        _bigBoys = null;
    }

    /// <summary>
    /// Adds damage equal to the floored fraction of each enemy's current HP, at least 1, to
    /// m_BeDamage rather than to HP. Example: HP 250 at 0.1 gives 25, while HP 5 at 0.1 gives 0,
    /// which is raised to 1.
    /// </summary>
    public void AssisAttackAll( float iDamageBaseValue)
    {
        foreach( TEnemyMonster eachEnemy in m_MonsterList )
        {
            int iDamage = Mathf.FloorToInt(eachEnemy.BattleRoleData.m_HP * iDamageBaseValue);
            iDamage = Mathf.Max(iDamage, 1);
            eachEnemy.BattleRoleData.m_BeDamage += iDamage;
            eachEnemy.AssisDamage();
        }
    }

}
