// TSystem's start hands the first module to TModuleSystem; module changes run DoLastRun/DoFirstRun behind the fade.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [Collection("Core")]
    public class ModuleSystemTests : CoreTestBase
    {
        /// <summary>
        /// Each module records its calls as "&lt;id&gt;.&lt;phase&gt;" into a list shared by both
        /// modules, so the order of calls across a module change can be checked.
        /// </summary>
        private class ProbeModule : TModuleBase
        {
            public readonly List<string> Calls;

            public ProbeModule(int iID, List<string> iCalls)
            {
                m_ModuleID = iID;
                Calls = iCalls;
            }

            public override void DoFirstRun() { Calls.Add(m_ModuleID + ".First"); }
            public override void DoRun() { Calls.Add(m_ModuleID + ".Run"); }
            public override void DoLastRun() { Calls.Add(m_ModuleID + ".Last"); }
        }

        [Fact]
        public void SystemStartShowsFirstModuleAndChangesRunLastThenFirstAfterFade()
        {
            GameObject system = new GameObject("System");
            // The object is inactive when the component is added, so Unity holds back its Awake
            // and OnEnable until SetActive(true), after the fields below are set.
            system.SetActive(false);
            TSystem tsystem = system.AddComponent<TSystem>();
            tsystem.m_TargetResolution = new Vector2(720, 1280);
            tsystem.m_FirstModuleID = (int)TGlobalEnum.MODULE_TYPE.TRONPYLOGO;
            system.SetActive(true);

            EngineLoop.Step(0.1f);
            // The first change waits for the fade out (half of the 2 seconds TSystem passes).
            Assert.Null(TModuleSystem.Instance.CurrentModule());
            EngineLoop.RunFor(1.0f, 0.1f);
            // By 1.1 s the fade-out has ended and the logo module is current. After another second
            // the fade-in is over too, and the fade type is back to NONE.
            Assert.Equal((int)TGlobalEnum.MODULE_TYPE.TRONPYLOGO, TModuleSystem.Instance.CurrentModule().ModuleID);
            EngineLoop.RunFor(1.0f, 0.1f);
            Assert.Equal(TFadeSystem.FADE_TYPE.NONE, TFadeSystem.Instance.FadeType);

            var calls = new List<string>();
            TModuleSystem.Instance.AddModule(new ProbeModule((int)TGlobalEnum.MODULE_TYPE.TITLE, calls));
            TModuleSystem.Instance.AddModule(new ProbeModule((int)TGlobalEnum.MODULE_TYPE.MAINMENU, calls));
            // The module id is passed once as the enum here and as an int below. After 0.6 s, past
            // the half-way point of the 1.0 s change, the title module's DoFirstRun is the first
            // call recorded.
            TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.TITLE, 1.0f);
            EngineLoop.RunFor(0.6f, 0.1f);
            Assert.Equal("3.First", calls[0]);

            bool finished = false;
            calls.Clear();
            // The callback runs once the fade-out ends, while the old module is still the current one.
            TModuleSystem.Instance.ReadyChangeModule((int)TGlobalEnum.MODULE_TYPE.MAINMENU, 1.0f,
                () => finished = TModuleSystem.Instance.CurrentModule().ModuleID == (int)TGlobalEnum.MODULE_TYPE.TITLE);
            EngineLoop.Step(0.1f);
            Assert.Equal(TFadeSystem.FADE_TYPE.FADE_OUT, TFadeSystem.Instance.FadeType);
            Assert.DoesNotContain("3.Last", calls);
            // During the fade-out the old module keeps getting DoRun each frame, and its DoLastRun
            // has not come yet.
            Assert.Contains("3.Run", calls);

            calls.Clear();
            EngineLoop.RunFor(0.5f, 0.1f);
            // Run entries come every frame and are filtered out. What is left shows the old
            // module's DoLastRun strictly before the new module's DoFirstRun, both at the fade's
            // turning point.
            Assert.Equal(new[] { "3.Last", "4.First" }, calls.FindAll(c => !c.EndsWith(".Run")));
            Assert.True(finished);
            EngineLoop.RunFor(0.6f, 0.1f);
            Assert.Equal((int)TGlobalEnum.MODULE_TYPE.MAINMENU, TModuleSystem.Instance.CurrentModule().ModuleID);
        }

        [Fact]
        public void UnknownModuleLeavesTheCurrentOneRunning()
        {
            GameObject obj = new GameObject("Modules");
            obj.AddComponent<TModuleSystem>();
            TCommonModule.CreateModules();
            // MAX names no created module. The fade still runs to its end and returns to NONE, and
            // no module becomes current.
            TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.MAX, 0.2f);
            EngineLoop.RunFor(0.5f, 0.1f);
            Assert.Null(TModuleSystem.Instance.CurrentModule());
            Assert.Equal(TFadeSystem.FADE_TYPE.NONE, TFadeSystem.Instance.FadeType);
        }
    }
}
