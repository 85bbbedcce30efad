// TCoreTools as the game calls it: tweens on the frame loop, tree helpers, conversions and enum flags; TPrefabLoader's answer for a missing prefab.
using System;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [Collection("Core")]
    public class CoreToolsTests : CoreTestBase
    {
        /// <summary>
        /// FadeOut over 0.5 s starts from alpha 0. A quarter second in, the alpha must lie strictly
        /// between the ends and the callback must not have run. After another 0.5 s in 0.05 s
        /// steps, the alpha is 1 to three decimals and the callback has run exactly once.
        /// </summary>
        [Fact]
        public void FadePanelTweenReachesEndAfterItsTimeAndCallsBack()
        {
            GameObject obj = new GameObject("Fade");
            TFadePanel fade = obj.AddComponent<TFadePanel>();
            fade.m_Panel = obj.AddComponent<UIPanel>();
            fade.m_Panel.alpha = 0f;
            int finished = 0;

            fade.FadeOut(0.5f, () => finished++);
            EngineLoop.Step(0.25f);
            Assert.InRange(fade.m_Panel.alpha, 0.01f, 0.99f);
            Assert.Equal(0, finished);
            EngineLoop.RunFor(0.5f, 0.05f);
            Assert.Equal(1f, fade.m_Panel.alpha, 3);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void TweenHelpersHandOnDelayLoopsAndFrom()
        {
            GameObject obj = new GameObject("Moved");
            bool started = false;
            // The assertions below read this call as a 0.5 s move after a 0.5 s wait. At 0.4 s
            // neither the position nor the last delegate has changed. By 1.4 s the delegate has
            // run and x has reached 10.
            obj.transform.LocalPositionTo(new Vector3(10, 0, 0), 0.5f, Holoville.HOTween.EaseType.Linear, 0.5f, 1, true, null, () => started = true);
            EngineLoop.RunFor(0.4f, 0.1f);
            Assert.False(started);
            Assert.Equal(0f, obj.transform.localPosition.x);
            EngineLoop.RunFor(1.0f, 0.1f);
            Assert.True(started);
            Assert.Equal(10f, obj.transform.localPosition.x, 3);

            int bounces = 0;
            // Two Yoyo loops of 0.2 s go out to scale 2 and back, taking 0.4 s in all. After 0.6 s
            // the scale is back at 1, and the last delegate has run once for the whole tween, not
            // once per loop.
            TCoreTools.CircleBounce(obj.transform, Vector3.one * 2, 0.2f, Holoville.HOTween.EaseType.Linear, 0, 2, Holoville.HOTween.LoopType.Yoyo, true, () => bounces++);
            EngineLoop.RunFor(0.6f, 0.05f);
            Assert.Equal(1, bounces);
            Assert.Equal(1f, obj.transform.localScale.x, 3);

            // The assertion expects this rotation, with its final flags set, to end at the
            // transform's current angle rather than at the given 90 degrees, so z reads 0 once it
            // is done.
            TCoreTools.LocalRotateTo(obj.transform, new Vector3(0, 0, 90), 0.2f, Holoville.HOTween.EaseType.Linear, 0f, 1, true, null, null, false, true);
            EngineLoop.RunFor(0.4f, 0.05f);
            Assert.Equal(0f, obj.transform.localEulerAngles.z, 2);
        }

        [Fact]
        public void TreeHelpersFindSetAndParent()
        {
            GameObject root = new GameObject("Root");
            GameObject ui = new GameObject("SystemUI");
            GameObject label = new GameObject("SynchronizeUI(Clone)");
            ui.transform.parent = root.transform;
            label.transform.localPosition = new Vector3(5, 5, 5);
            // The extension form parents the label under root first. The static call then moves it
            // under ui, which shows that AddChild also reparents a transform that already has a
            // parent.
            root.transform.AddChild(label.transform);
            TCoreTools.AddChild(ui.transform, label.transform);

            Assert.Same(ui.transform, label.transform.parent);
            // AddChild resets the local position: the label's (5, 5, 5) becomes zero under its new
            // parent.
            Assert.Equal(Vector3.zero, label.transform.localPosition);
            Assert.Same(ui.transform, TCoreTools.GetChildByEquals(root.transform, "SystemUI"));
            // The label is a grandchild of root, so both lookups search the whole subtree.
            // Contains matches part of the name, here without the "(Clone)" suffix, while Equals
            // needs the full name and so finds nothing for the same text.
            Assert.Same(label.transform, TCoreTools.GetChildByContains(root.transform, "SynchronizeUI"));
            Assert.Null(TCoreTools.GetChildByEquals(root.transform, "SynchronizeUI"));

            // The layer goes down from ui to its descendants only; root, above ui, keeps layer 0.
            TCoreTools.RecursiveDownSetLayer(ui.transform, 7);
            Assert.Equal(7, label.layer);
            Assert.Equal(0, root.layer);
        }

        [Fact]
        public void ConversionsFollowTheirCallers()
        {
            // Digits are grouped by 3 from the left with the separator between groups, and the
            // short remainder comes last: "12345678" gives "123", "456" and "78".
            Assert.Equal("123. 456. 78", TCoreTools.StringToDotString("12345678", 3, ". "));
            // The mapping is (v + 1) / 2, so 0.5 gives 1.5 / 2 = 0.75.
            Assert.Equal(0.75f, TCoreTools.PlusMinusOneToZeroOne(0.5f));
            Assert.Equal(TGlobalEnum.ISLAND_TYPE.I001, TCoreTools.StringToEnum<TGlobalEnum.ISLAND_TYPE>("I001"));
            Assert.Throws<ArgumentException>(() => TCoreTools.StringToEnum<TGlobalEnum.ISLAND_TYPE>("NOPE"));
            // The seconds are counted from the Unix epoch, and the second argument adds hours: the
            // value is midnight UTC of the expected day, and 8 moves it to 08:00.
            Assert.Equal(new DateTime(2015, 1, 1, 8, 0, 0), TCoreTools.PHPTimeToCSharpTime(1420070400L, 8));
            Assert.True(TCoreTools.IsCantainChinese("ID 玩家"));
            Assert.False(TCoreTools.IsCantainChinese("Player 1"));
            // Only the leading U+FEFF byte order mark is removed; the rest of the text is
            // unchanged.
            Assert.Equal("<a/>", TCoreTools.GetTextWithoutBOM("\uFEFF<a/>"));
            // A cubic Bezier at t = 0.5 weights the four points 1/8, 3/8, 3/8 and 1/8. That gives
            // x = 3/8·1 + 1/8·1 = 0.5 and y = 3/8·1 + 3/8·1 = 0.75.
            Vector3 mid = TCoreTools.BezierCurve(Vector3.zero, new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0), 0.5f);
            Assert.Equal(0.5f, mid.x, 4);
            Assert.Equal(0.75f, mid.y, 4);
        }

        [Fact]
        public void EnumFlagsAddHasAndRemove()
        {
            // The default value has no flags set. Add and Remove return a new value instead of
            // changing the enum in place, so each result is assigned back. The extension and
            // static forms are used interchangeably.
            TPlayerData.STATUS_TYPE status = default(TPlayerData.STATUS_TYPE);
            status = status.Add(TPlayerData.STATUS_TYPE.FAVORITE);
            status = TCoreTools.Add(status, TPlayerData.STATUS_TYPE.USED);
            Assert.True(status.Has(TPlayerData.STATUS_TYPE.FAVORITE));
            Assert.True(TCoreTools.Has(status, TPlayerData.STATUS_TYPE.USED));
            Assert.False(status.Has(TPlayerData.STATUS_TYPE.OFFER));
            status = status.Remove(TPlayerData.STATUS_TYPE.FAVORITE);
            Assert.False(status.Has(TPlayerData.STATUS_TYPE.FAVORITE));
            Assert.True(status.Has(TPlayerData.STATUS_TYPE.USED));
        }

        [Fact]
        public void MissingPrefabIsHandedBackAsNullOnALaterFrame()
        {
            // The resource root is created with no files, so the prefab lookup fails.
            Resources.RootPath = MakeResources();
            int calls = 0;
            // result starts as a live object, so the null check later proves the callback replaced
            // it.
            GameObject result = new GameObject("Marker");
            TPrefabLoader.LoadPrefabWithInstance("WarningUI", "UI", o => { calls++; result = o; }, "Load Warning UI");
            // The callback never runs inside the call; it comes on a later frame.
            Assert.Equal(0, calls);
            EngineLoop.Step();
            EngineLoop.Step();
            Assert.Equal(1, calls);
            Assert.True(result == null);
            EngineLoop.Step();
            // A failed load leaves no object named after the last argument in the scene, even a
            // frame later.
            Assert.Null(GameObject.Find("Load Warning UI"));
        }
    }
}
