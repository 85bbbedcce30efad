// The game's own TBattle state machine: each real state's ChangeState is taken up on the next frame by the next state's FirstUpdate and Update.
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [Collection("Core")]
    public class BattleStateTests : CoreTestBase
    {
        private static T Child<T>(GameObject iParent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = iParent.transform;
            return go.AddComponent<T>();
        }

        // The battle screen as its inspector would wire it: the parts TBattle, its members and the banks touch on Awake.
        private static GameObject MakeBattleScene(int iTotalWave)
        {
            GameObject root = new GameObject("BattleUI");
            root.SetActive(false);
            TBattle battle = root.AddComponent<TBattle>();
            battle.m_FullEffect = Child<TBlinBlin>(root);
            battle.m_TablesWidget = Child<UIWidget>(root);
            battle.m_SupremeShinyEffect = Child<UISprite>(root);
            battle.m_DamageEffect = Child<UISprite>(root);
            TSupremeUILevelUp[] boards = new TSupremeUILevelUp[8];
            for (int i = 0; i < boards.Length; ++i)
            {
                boards[i] = Child<TSupremeUILevelUp>(root);
                boards[i].m_Sprite = Child<UISprite>(boards[i].gameObject);
            }
            battle.m_HPBGBoard = boards[0];
            battle.m_PowerUpBGBoard = boards[1];
            battle.m_DecoratorTopBoard = boards[2];
            battle.m_DecoratorDownBoard = boards[3];
            battle.m_HPBGBoard2 = boards[4];
            battle.m_PowerUpBGBoard2 = boards[5];
            battle.m_DecoratorTopBoard2 = boards[6];
            battle.m_DecoratorDownBoard2 = boards[7];
            battle.m_StageClearEffect = Child<TStageClearEffect>(root);
            battle.m_StageClearEffect.m_Widget = Child<UIWidget>(battle.m_StageClearEffect.gameObject);
            battle.m_StageClearEffect.gameObject.SetActive(false);
            for (int i = 0; i < battle.m_BattleMember.Length; ++i)
            {
                TBattleMember member = Child<TBattleMember>(root);
                member.e_Member = (TGlobalEnum.MEMBER_TYPE)i;
                member.m_AtkSymbol1 = Child<UISprite>(member.gameObject);
                member.m_AtkSymbol2 = Child<UISprite>(member.gameObject);
                member.m_ColdDownLabel = Child<UILabel>(member.gameObject);
                member.m_PowerPlusLabel = Child<UILabel>(member.gameObject);
                member.m_SkillStartLabel = Child<UILabel>(member.gameObject);
                member.m_SkillNameLabel = Child<UILabel>(member.gameObject);
                battle.m_BattleMember[i] = member;
            }
            Child<TRolePassiveBank>(root);
            TExtraRecoverBank extra = Child<TExtraRecoverBank>(root);
            extra.m_Extra_Recover_Title = Child<UILabel>(extra.gameObject);
            extra.m_Extra_Recover_Label = Child<UILabel>(extra.gameObject);
            Child<TEnemyManager>(root);
            Child<TWaveManager>(root).m_TotalWave = iTotalWave;
            root.SetActive(true);
            return root;
        }

        [Fact]
        public void StateChangeRunsNextStateFirstUpdateAndUpdateOnTheNextFrame()
        {
            TGlobal.s_CompeteModeType = TGlobalEnum.COMPETE_MODE_TYPE.NORMAL;
            TStateSkill.s_IsDoSkill = false;
            MakeBattleScene(3);
            TAI ai = TBattle.Instance.BattleController;
            Assert.False(ai.IsEnable);

            // One role passive that deals no damage: Perform marks it finished at once.
            TRolePassiveData passive = ScriptableObject.CreateInstance<TRolePassiveData>();
            passive.m_Parameter1 = 1;
            TRolePassiveBank.Instance.AddData(passive);
            TBattleParameter.s_IsRolePassivePerformFinished = false;
            TBattleParameter.s_IsRoleExtraRecoverPerformFinished = true;

            // What TBattle.Initial does before its first ChangeState.
            ai.IsEnable = true;
            ai.ChangeState(TBattle.BATTLE_STATE.ROLE_PASSIVE.ToString());
            Assert.Null(ai.GetCurrentState());

            // ROLE_PASSIVE: FirstUpdate performs the passive, Update takes it off the bank and asks for EXTRA_RECORVER.
            EngineLoop.Step();
            Assert.Equal("ROLE_PASSIVE", ai.GetCurrentState().StateID);
            Assert.True(TBattleParameter.s_IsRolePassivePerformFinished);
            Assert.False(TRolePassiveBank.Instance.IsAnyPassiveExist());

            // EXTRA_RECORVER: FirstUpdate rebuilds the releasing-role list (no member releases), Update asks for RECOVER.
            TExtraRecoverBank.Instance.m_UseExtraRecoverRole.Add(TGlobalEnum.MEMBER_TYPE.MEMBER_ONE);
            EngineLoop.Step();
            Assert.Equal("EXTRA_RECORVER", ai.GetCurrentState().StateID);
            Assert.Empty(TExtraRecoverBank.Instance.m_UseExtraRecoverRole);
            Assert.Equal(1, TWaveManager.Instance.GetCurrentWave());

            // RECOVER: no enemy is left on a wave that is not the boss's, so Update shows the clear effect and moves to the next wave.
            EngineLoop.Step();
            Assert.Equal("RECOVER", ai.GetCurrentState().StateID);
            Assert.Equal(2, TWaveManager.Instance.GetCurrentWave());
            Assert.True(TBattle.Instance.m_StageClearEffect.gameObject.activeSelf);
        }
    }
}
