// TAI as TBattle uses it: states registered by key, ChangeState applied on the next frame of TAIManager.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [Collection("Core")]
    public class AITests : CoreTestBase
    {
        private class ProbeState : TState
        {
            public readonly List<string> Calls;
            public string Next;

            public ProbeState(string iID, List<string> iCalls)
            {
                m_StateID = iID;
                Calls = iCalls;
            }

            public override void FirstUpdate(TAI iAI) { Calls.Add(m_StateID + ".First@" + Time.frameCount); }
            public override void Update(TAI iAI)
            {
                Calls.Add(m_StateID + ".Update@" + Time.frameCount);
                if (Next != null)
                {
                    iAI.ChangeState(Next);
                    Next = null;
                }
            }
            public override void LastUpdate(TAI iAI) { Calls.Add(m_StateID + ".Last@" + Time.frameCount); }
        }

        [Fact]
        public void ChangeStateReachesNextStateOnTheNextFrame()
        {
            var calls = new List<string>();
            TAI ai = new TAI(20489527, "Battle", "BattleController");
            var move = new ProbeState(TBattle.BATTLE_STATE.MOVE.ToString(), calls);
            var input = new ProbeState(TBattle.BATTLE_STATE.INPUT.ToString(), calls);
            ai.RegisterState(move.StateID, move);
            ai.RegisterState(input.StateID, input);
            TAIManager.Instance.RegisterAI(ai);

            ai.ChangeState(TBattle.BATTLE_STATE.MOVE.ToString());
            Assert.Null(ai.GetCurrentState());
            EngineLoop.Step();
            int frame = Time.frameCount;
            Assert.Equal(new[] { "MOVE.First@" + frame, "MOVE.Update@" + frame }, calls);

            calls.Clear();
            move.Next = TBattle.BATTLE_STATE.INPUT.ToString();
            EngineLoop.Step();
            Assert.Same(move, ai.GetCurrentState());
            EngineLoop.Step();
            frame = Time.frameCount;
            Assert.Equal(new[] { "MOVE.Update@" + (frame - 1), "MOVE.Last@" + frame, "INPUT.First@" + frame, "INPUT.Update@" + frame }, calls);
            Assert.Equal("INPUT", ai.GetCurrentState().StateID);
        }

        [Fact]
        public void DisabledOrRemovedAIRunsNoState()
        {
            var calls = new List<string>();
            TAI ai = new TAI(1, "Battle", "BattleController");
            ai.RegisterState("A", new ProbeState("A", calls));
            TAIManager.Instance.RegisterAI(ai);
            ai.IsEnable = false;
            ai.ChangeState("A");
            EngineLoop.Step();
            Assert.Empty(calls);

            ai.IsEnable = true;
            EngineLoop.Step();
            Assert.Equal(2, calls.Count);

            TAIManager.Instance.RemoveAI(ai);
            EngineLoop.Step();
            Assert.Equal(2, calls.Count);
        }

        [Fact]
        public void UnknownStateKeepsTheCurrentOne()
        {
            var calls = new List<string>();
            TAI ai = new TAI(1, "Battle", "BattleController");
            ai.RegisterState("A", new ProbeState("A", calls));
            ai.ChangeState("A");
            ai.Update();
            ai.ChangeState("NOT_REGISTERED");
            ai.Update();
            Assert.Equal("A", ai.GetCurrentState().StateID);
            Assert.DoesNotContain("A.Last@" + Time.frameCount, calls);
        }
    }
}
