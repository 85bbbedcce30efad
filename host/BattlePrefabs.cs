// The game's host: the prefabs of stage select and the board battle (UI/Adventure, Module/BATTLE, BattleScene,
// BattleScene/<StageSceneID>, UI/BattleUI2, Module/RESULT, the masks the battle opens and a stage card's energy refill offer),
// made by code as an inspector would set them. Tap targets are named by their enum values (I001, BATTLECHECK, VICTORY, OPTION...).
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        public static void RegisterBattle()
        {
            Resources.AddAsset("UI/Adventure", Adventure());

            // Module/BATTLE: TBattlePrepare, which requests the level and loads the scene and the battle UI.
            GameObject battle = Root("BATTLE");
            TBattlePrepare prepare = Builder.Add<TBattlePrepare>(battle);
            prepare.m_Panel = battle.AddComponent<UIPanel>();
            Resources.AddAsset("Module/BATTLE", battle);

            Resources.AddAsset("BattleScene", BattleScene());
            // The stage scene of the stage tables' StageSceneID: one straight outdoor scene.
            GameObject stageScene = Root("S001");
            TBattleScene tscene = Builder.Add<TBattleScene>(stageScene);
            tscene.m_SceneType = TBattleScene.SCENE_TYPE.OUTDOOR_STRAIGHT;
            Resources.AddAsset("BattleScene/S001", stageScene);

            Resources.AddAsset("UI/BattleUI2", BattleUI());

            // The first HEART, UNIVERSAL, SPIKE, STONE or WOOD_BOX rune: the overlay with its picture, its text (TUTORIAL_5) and
            // "NextCollide".
            GameObject tutorial5 = Root("Tutorial5");
            TTutorial5 ttutorial5 = Builder.Add<TTutorial5>(tutorial5);
            ttutorial5.m_TutorialText.gameObject.AddComponent<TLocalization>().m_Key = "TUTORIAL_5";
            ttutorial5.m_NextCollide.name = "NextCollide";
            ttutorial5.m_NextCollide.AddComponent<TTutorial5Input>();
            ttutorial5.m_NextCollide.AddComponent<BoxCollider>();
            Resources.AddAsset("UI/Tutorial5", tutorial5);
            foreach (string type in new[] { "HEART", "UNIVERSAL", "SPIKE", "STONE", "WOOD_BOX" })
            {
                Resources.AddAsset("Texture/SymbolStatus/" + type, new Texture2D(128, 128));
            }

            // The battle's options (OPTION): Resume, GameSetting, Exit, RewardCheck, RecordCheck wired to TBattleOption.
            GameObject option = Root("BattleOptionUI");
            TBattleOption toption = Builder.Add<TBattleOption>(option);
            foreach (string handler in new[] { "OnResume", "OnGameSetting", "OnExit", "OnRewardCheck", "OnRecordCheck" })
            {
                Builder.Wire(Builder.Child<UILabel>(option, handler.Substring(2)).gameObject, toption, handler);
            }
            Resources.AddAsset("UI/BattleOptionUI", option);

            // Leaving the battle: ExitCheck and ExitCancel wired to TBattleExit.
            GameObject exit = Root("ExitBattleUI");
            TBattleExit texit = Builder.Add<TBattleExit>(exit);
            Builder.Wire(Builder.Child<UILabel>(exit, "ExitCheck").gameObject, texit, "OnCheck");
            Builder.Wire(Builder.Child<UILabel>(exit, "ExitCancel").gameObject, texit, "OnCancel");
            Resources.AddAsset("UI/ExitBattleUI", exit);

            // The stage's rewards (RewardCheck): the drops' labels, closed by RewardClose wired to OnCancel.
            GameObject rewards = Root("RewardListUI");
            TRewardListUI trewards = Builder.Add<TRewardListUI>(rewards);
            Builder.Wire(Builder.Child<UILabel>(rewards, "RewardClose").gameObject, trewards, "OnCancel");
            Resources.AddAsset("UI/RewardListUI", rewards);

            // The recording overlay (RecordCheck, then the warning's OK): its button, the pause sprite a tap or hold pauses the
            // recording with (the hold asks to stop it), the finish board with SHARING, REVIEW and RecordClose (CencelShareAndReviwe).
            GameObject record = Root("RecordUI");
            TRecordSystem trecord = Builder.Add<TRecordSystem>(record);
            trecord.m_IsCanClick = true;
            trecord.m_PauseAndResume.spriteName = "button-stop";
            trecord.m_PauseAndResume.gameObject.AddComponent<BoxCollider>();
            trecord.m_PauseAndResume.gameObject.AddComponent<TRecordButton>().e_Type = TRecordButton.STATUS_TYPE.PAUSE;
            foreach (TRecordButton.STATUS_TYPE type in new[] { TRecordButton.STATUS_TYPE.SHARING, TRecordButton.STATUS_TYPE.REVIEW })
            {
                Clickable<TRecordButton>(trecord.m_RecordFinishUI, type.ToString()).e_Type = type;
            }
            Builder.Wire(Clickable<UISprite>(trecord.m_RecordFinishUI, "RecordClose").gameObject, trecord, "CencelShareAndReviwe");
            Resources.AddAsset("UI/RecordUI", record);

            // The energy refill offer of a stage card: its captions, Check (OnCheck) and Cancel (OnCancel).
            GameObject energy = Root("EnergyWarning");
            TEnergyWarning tenergy = Builder.Add<TEnergyWarning>(energy);
            foreach (string key in new[] { "BUY_STAMINA", "STAMINA_FULL_MSG" })
            {
                Builder.Child<UILabel>(energy, key).gameObject.AddComponent<TLocalization>().m_Key = key;
            }
            Builder.Wire(Clickable<UISprite>(energy, "Check").gameObject, tenergy, "OnCheck");
            Builder.Wire(Clickable<UISprite>(energy, "Cancel").gameObject, tenergy, "OnCancel");
            Resources.AddAsset("UI/EnergyWarning", energy);

            Resources.AddAsset("Module/RESULT", Result());
        }

        // The result: the four counters COIN, EXP, RANK, GEM, the dropped roles "DropRole0".., the check button "ResultCheck"
        // (ButtonClick), "Skip", "ResultAd" (OnShowAd) and the friend invite's "InviteFriend" and "CancelFriend".
        private static GameObject Result()
        {
            GameObject root = Root("RESULT");
            TResultUI ui = root.AddComponent<TResultUI>();
            ui.m_Coin = Counter(root, TResultComponent.COMPONENT_TYPE.COIN);
            ui.m_Exp = Counter(root, TResultComponent.COMPONENT_TYPE.EXP);
            ui.m_Rank = Counter(root, TResultComponent.COMPONENT_TYPE.RANK);
            ui.m_Gem = Counter(root, TResultComponent.COMPONENT_TYPE.GEM);
            ui.m_DropRoles = Builder.Children<TResultDropRole>(root, "DropRole", 5);
            ui.m_CheckButtonSprite = Builder.Child<UISprite>(root, "ResultCheck");
            ui.m_CheckButton = ui.m_CheckButtonSprite.gameObject.AddComponent<UIButton>();
            Builder.Wire(ui.m_CheckButton.gameObject, ui, "ButtonClick");
            ui.m_AdButtonSprite = Builder.Child<UISprite>(root, "ResultAd");
            ui.m_AdButton = ui.m_AdButtonSprite.gameObject.AddComponent<UIButton>();
            Builder.Wire(ui.m_AdButton.gameObject, ui, "OnShowAd");
            ui.m_Skip = Builder.Wire(Builder.Object(root, "Skip"), ui, "Skip");
            Builder.Add<TResultUI>(root);
            Builder.Wire(Builder.Child<UILabel>(ui.m_FriendInviteGroup.gameObject, "InviteFriend").gameObject, ui, "IniviteFriend");
            Builder.Wire(Builder.Child<UILabel>(ui.m_FriendInviteGroup.gameObject, "CancelFriend").gameObject, ui, "CancelFriend");
            return root;
        }

        private static TResultComponent Counter(GameObject root, TResultComponent.COMPONENT_TYPE type)
        {
            TResultComponent counter = Builder.Child<TResultComponent>(root, type.ToString());
            counter.e_ComponentTYpe = type;
            return counter;
        }

        // The battle scene: the scene manager, the four member cameras with their TPlayerMonster, and the enemies' camera.
        private static GameObject BattleScene()
        {
            GameObject root = Root("BattleScene");
            root.AddComponent<TSceneManager>();
            TBattleCamera cameras = Builder.Child<TBattleCamera>(root, "BattleCamera");
            cameras.m_BattleCameras = Builder.Children<Camera>(cameras.gameObject, "MemberCamera", 4);
            cameras.m_PlayerMonsters = Builder.Children<TPlayerMonster>(cameras.gameObject, "PlayerMonster", 4);
            GameObject enemyCamera = Builder.Object(root, "EnemyCamera");
            enemyCamera.tag = "EnemyCamera";
            enemyCamera.AddComponent<Camera>();
            return root;
        }

        // The battle UI: TBattle on the root (TBattlePrepare sends it Loaded and Initial), the board, the singletons the
        // battle reaches through their Instance, the four members "Member0".."Member3", the wave, victory and game-over
        // effects with their buttons (VICTORY, OPTION, ContinueButton, GiveUpButton, AdsButton).
        private static GameObject BattleUI()
        {
            GameObject root = Root("BattleUI2");
            TBattle tbattle = root.AddComponent<TBattle>();

            // The board: the grid cell, the rune template (a sprite whose name is its value, SymbolBoard1 = 2 ...
            // SymbolBoard11 = 2048) with the children TSymbolElement finds, and the trap template. Swipes go to "Board".
            T2048 board = Builder.Child<T2048>(root, "Board");
            board.gameObject.AddComponent<BoxCollider>();
            Object.DestroyImmediate(board.m_Element);
            board.m_Element = Builder.Child<UISprite>(board.gameObject, "Rune").gameObject;
            Builder.Child<TReadyEffect>(board.m_Element, "ReadyEffect");
            Builder.Child<TSymbolStatus>(board.m_Element, "SymbolStatus");
            Builder.Child<UISprite>(board.m_Element, "Decorator");
            Builder.Child<UISprite>(board.m_Element, "Broken");
            Object.DestroyImmediate(board.m_Trap);
            board.m_Trap = Builder.Child<UISprite>(board.gameObject, "Trap").gameObject;

            // The enemies: the source monster (TEnemyMonster on a widget), the drops; the egg jumps a set number of times.
            TEnemyManager enemies = Builder.Child<TEnemyManager>(root, "EnemyManager");
            Object.DestroyImmediate(enemies.m_EnemyMonsterSource);
            GameObject enemy = Builder.Child<UIWidget>(enemies.gameObject, "Enemy").gameObject;
            // A buff (or the death mark of an enemy about to kill the team) is a copy of the buff template.
            Builder.Add<TBuffController>(Builder.Add<TEnemyMonster>(enemy).m_BuffTemplate).gameObject.SetActive(false);
            enemy.AddComponent<BoxCollider>();
            enemies.m_EnemyMonsterSource = enemy;
            foreach (TEggGet egg in new[] { enemies.m_EggGet, enemies.m_GoldEggGet })
            {
                egg.m_Egg.gameObject.AddComponent<TJump>().m_LoopCount = 1;
            }

            TBattleEffectManager effects = Builder.Child<TBattleEffectManager>(root, "EffectManager");
            foreach (GameObject trail in new[] { effects.m_AttackFireTrail, effects.m_AttackWaterTrail, effects.m_AttackWoodTrail,
                effects.m_AttackLightTrail, effects.m_AttackDarkTrail })
            {
                Builder.Add<TAttackEffect>(trail);
            }
            Builder.Add<TSymbolEffect>(effects.m_SymbolEffect);
            // The active skills' effects play (one run of a particle system) longer than the skills' damage delays (TGlobal, 1.6 s at most):
            // the skill state waits for them before it looks for the dead.
            foreach (GameObject skill in new[] { effects.m_SkillFire, effects.m_SkillWater, effects.m_SkillWood, effects.m_SkillLight, effects.m_SkillDark })
            {
                ParticleSystem particles = skill.AddComponent<ParticleSystem>();
                particles.loop = false;
                particles.duration = 1.5f;
                particles.startLifetime = 0.5f;
            }
            Builder.Add<TSupremePointEffect>(effects.m_SupremeSymbolPoint);

            Builder.Child<TWaveManager>(root, "WaveManager");
            Builder.Child<TExtraRecoverBank>(root, "ExtraRecoverBank");
            Builder.Child<TRolePassiveBank>(root, "RolePassiveBank");
            Builder.Add<TBuffController>(Builder.Child<TTeamBuffAgent>(root, "TeamBuffAgent").m_BuffTemplate).gameObject.SetActive(false);
            TTacticsConsultant consultant = Builder.Child<TTacticsConsultant>(root, "TacticsConsultant");
            Builder.Child<TTransferParameter>(root, "TransferParameter");
            Builder.Child<TBattleAssistBuff>(root, "BattleAssistBuff");
            Builder.Child<TSkillTriggerController>(root, "SkillTriggerController");
            Builder.Child<TIndieSkillAgent>(root, "IndieSkillAgent");
            Builder.Child<TBattleLog>(root, "BattleLog");
            TDigitComboEffect combo = Builder.Child<TDigitComboEffect>(root, "DigitComboEffect");
            Drop(combo.m_ComboCountSprite);
            Drop(combo.m_ComboRatioSprite);
            combo.m_ComboCountSprite = Builder.Children<UISprite>(combo.gameObject, "ComboCount", 2);
            combo.m_ComboRatioSprite = Builder.Children<UISprite>(combo.gameObject, "ComboRatio", 3);

            // The members, e_Member 0-3; a tap on a member opens its active skill (TBattleSkillAction, OnAction/OnCancel wired).
            tbattle.m_BattleMember = Builder.Children<TBattleMember>(root, "Member", 4);
            for (int i = 0; i < 4; i++)
            {
                TBattleMember member = tbattle.m_BattleMember[i];
                member.e_Member = (TGlobalEnum.MEMBER_TYPE)i;
                member.gameObject.AddComponent<BoxCollider>();
                // The members show the enemy manager's skill info (one for the battle).
                Object.DestroyImmediate(member.m_BattleSkillInfo.gameObject);
                member.m_BattleSkillInfo = enemies.m_BattleSkillInfo;
                member.m_BattleSkillAction.name = "SkillAction" + i;
                Builder.Wire(Builder.Child<UILabel>(member.m_BattleSkillAction.gameObject, "SkillUse").gameObject, member.m_BattleSkillAction, "OnAction");
                Builder.Wire(Builder.Child<UILabel>(member.m_BattleSkillAction.gameObject, "SkillCancel").gameObject, member.m_BattleSkillAction, "OnCancel");
            }

            // Fields the battle sets while it runs stay empty.
            foreach (TBattleMember member in tbattle.m_BattleMember)
            {
                Object.DestroyImmediate(member.m_SuggestedTarget.gameObject);
            }
            Object.DestroyImmediate(consultant.m_MemberUsingSkill.gameObject);

            TTextEffect wave = Builder.Child<TTextEffect>(root, "WaveEffect");
            wave.gameObject.AddComponent<UIWidget>();
            wave.m_TemplateText = "WAVE 1/3";
            tbattle.m_WaveEffect = wave;
            Builder.Add<TBattle>(root);
            tbattle.m_HPChange.gameObject.AddComponent<TBattleHPControl>().m_HPLabel = tbattle.m_HPChange;
            foreach (TNumberProgress progress in new[] { tbattle.m_CoinNumberProgress, tbattle.m_EggNumberProgress, tbattle.m_GoldEggNumberProgress })
            {
                progress.gameObject.AddComponent<UILabel>();
            }
            Object.DestroyImmediate(tbattle.m_VictoryEffect.m_VictoryCheckButton);
            TBattleButton victory = Clickable<TBattleButton>(tbattle.m_VictoryEffect.gameObject, "VICTORY");
            victory.m_Button = TBattleButton.BUTTON_TYPE.VICTORY;
            tbattle.m_VictoryEffect.m_VictoryCheckButton = victory.gameObject;
            Clickable<TBattleButton>(root, "OPTION").m_Button = TBattleButton.BUTTON_TYPE.OPTION;
            foreach (GameObject button in new[] { tbattle.m_GameOverEffect.m_ContinueButton, tbattle.m_GameOverEffect.m_AdsButton,
                tbattle.m_GameOverEffect.m_GiveUpButton })
            {
                button.AddComponent<BoxCollider>();
            }
            return root;
        }

        // The adventure screen: the islands (named by ISLAND_TYPE), the stage list and friend list (templates "Stage" and
        // "Friend", their clones "Stage(Clone)"...), the team check with its three team pages, the banner and the
        // buttons named by TAdventureButton.BUTTON_TYPE.
        private static GameObject Adventure()
        {
            GameObject root = Root("Adventure");
            TAdventureUI ui = root.AddComponent<TAdventureUI>();
            ui.m_Root = root.AddComponent<UIPanel>();

            // The island group: the six islands of ISLAND_TYPE I001-I006 (indexed by it), the event island, their slots.
            TAdventureIslandGroup islands = Builder.Child<TAdventureIslandGroup>(root, "IslandGroup");
            Drop(islands.m_Islands);
            Drop(islands.m_IslandPosAry);
            islands.m_Islands = new TIsland[(int)TGlobalEnum.ISLAND_TYPE.I999];
            for (int i = 0; i < islands.m_Islands.Length; i++)
            {
                islands.m_Islands[i] = Island(islands.gameObject, (TGlobalEnum.ISLAND_TYPE)i);
            }
            Object.DestroyImmediate(islands.m_EventIsland.gameObject);
            islands.m_EventIsland = Island(islands.gameObject, TGlobalEnum.ISLAND_TYPE.I999);
            islands.m_IslandPosAry = Builder.Children<Transform>(islands.gameObject, "IslandPos", 6);
            ui.m_IslandGroup = islands;
            ui.m_Islands = islands.m_Islands;

            // The stage and friend lists hide their parent panel at Awake: each sits in a panel of its own.
            TStageGroup stages = Builder.Child<TStageGroup>(Builder.Object(root, "StagePanel"), "StageGroup");
            Object.DestroyImmediate(stages.m_Source.gameObject);
            stages.m_Source = Builder.Child<UIWidget>(stages.gameObject, "Stage");
            TStage stage = Builder.Add<TStage>(stages.m_Source.gameObject);
            // The card's own widget is what the list slides in and out and, for the copies, destroys.
            Object.DestroyImmediate(stage.m_Root.gameObject);
            stage.m_Root = stages.m_Source;
            stages.m_Source.gameObject.AddComponent<UIDragScrollView>();
            stages.m_Source.gameObject.AddComponent<BoxCollider>();
            stages.m_Offset = new Vector3(0f, -120f, 0f);
            ui.m_StageGroup = stages;

            GameObject friendPanel = Builder.Object(root, "FriendPanel");
            ui.m_FriendPanel = friendPanel.AddComponent<UIPanel>();
            TFriendGroup friends = Builder.Child<TFriendGroup>(friendPanel, "FriendGroup");
            Object.DestroyImmediate(friends.m_Source.gameObject);
            friends.m_Source = Builder.Child<UIWidget>(friends.gameObject, "Friend");
            TFriend friend = Builder.Add<TFriend>(friends.m_Source.gameObject);
            friend.m_Source.gameObject.AddComponent<UIDragScrollView>();
            PressHead(friend.m_FriendPic.gameObject);
            friends.m_Source.gameObject.AddComponent<BoxCollider>();
            friends.m_Offset = new Vector3(0f, -120f, 0f);
            ui.m_FriendGroup = friends;

            // The team check: three pages LEFT/CENTER/RIGHT, one page dot per team, four members each.
            TBattleCheck check = Builder.Child<TBattleCheck>(root, "BattleCheck");
            TeamCheck(root, check);
            ui.m_BattleCheck = check;

            Builder.Add<TAdventureUI>(root);
            foreach (TAdventureButton.BUTTON_TYPE type in new[] { TAdventureButton.BUTTON_TYPE.BACK, TAdventureButton.BUTTON_TYPE.SORT,
                TAdventureButton.BUTTON_TYPE.STAGE_MODE })
            {
                Clickable<TAdventureButton>(root, type.ToString()).e_ButtonType = type;
            }
            return root;
        }

        private static TIsland Island(GameObject parent, TGlobalEnum.ISLAND_TYPE type)
        {
            TIsland island = Builder.Child<TIsland>(parent, type.ToString());
            island.e_IslandType = type;
            island.m_IslandName.text = type.ToString();
            island.gameObject.AddComponent<BoxCollider>();
            // FadeIn closes the island's counter before the counter's Start has found its sprite: it stays null (checked).
            Object.DestroyImmediate(island.m_CountNum.gameObject);
            island.m_CountNum = null;
            return island;
        }
    }
}
