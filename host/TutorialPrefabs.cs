// The game's host: the prefabs of the tutorials and the create role (UI/Tutorial1..4, Module/CREATE_ROLE, UI/TeamNameUI), made
// by code as an inspector would set them. Tap targets: "NextCollide" (a tap steps the text) and "ControlCollide" (the swipe a
// step asks for) of each tutorial, the create role's buttons named by TCreateRoleButton.BUTTON_TYPE (ROLE1..3, LEFT, RIGHT,
// CHECK_BUTTON; NAME_CHECK and BACK on the team name) and its name input "TeamNameInput".
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        public static void RegisterTutorial()
        {
            Resources.AddAsset("UI/Tutorial1", Tutorial1());
            Resources.AddAsset("Module/CREATE_ROLE", CreateRole());
            Resources.AddAsset("UI/TeamNameUI", TeamName());
            Resources.AddAsset("UI/Tutorial4", Tutorial4());
            Resources.AddAsset("UI/Tutorial3", Tutorial3());
            Resources.AddAsset("UI/Tutorial2", Tutorial2());
        }

        // Tutorial 2 (the main menu in tutorial 2): the text, the tap catcher, the button frame and the highlight.
        private static GameObject Tutorial2()
        {
            GameObject root = Root("Tutorial2");
            TTutorial2 tutorial = Builder.Add<TTutorial2>(root);
            Catcher<TTutorial2Input>(tutorial.m_NextCollide);
            return root;
        }

        // Tutorial 3 (the second battle, opened with the battle): as tutorial 1, with its root panel.
        private static GameObject Tutorial3()
        {
            GameObject root = Root("Tutorial3");
            TTutorial3 tutorial = Builder.Add<TTutorial3>(root);
            Catcher<TTutorial3Input>(tutorial.m_NextCollide).e_InputType = TTutorial3Input.TUTORIAL_INPUT.INPUT_1;
            Catcher<TTutorial3Input>(tutorial.m_ControlCollide).e_InputType = TTutorial3Input.TUTORIAL_INPUT.INPUT_2;
            return root;
        }

        // Tutorial 4 (the main menu in tutorial GACHA): the text, the tap catcher, the button frame and two highlights.
        private static GameObject Tutorial4()
        {
            GameObject root = Root("Tutorial4");
            TTutorial4 tutorial = Builder.Add<TTutorial4>(root);
            Catcher<TTutorial4Input>(tutorial.m_NextCollide);
            return root;
        }

        // The create role: the three roles' pictures (ROLE1 in the centre, ROLE2 on the right, ROLE3 on the left, the slots the
        // carousel moves them between), their select marks and glows, the preview of the role in the centre, and the buttons.
        private static GameObject CreateRole()
        {
            GameObject root = Root("CREATE_ROLE");
            TCreateRoleUI ui = Builder.Add<TCreateRoleUI>(root);
            TCreateRoleMove.ROLE_POSITION_TYPE[] slots = { TCreateRoleMove.ROLE_POSITION_TYPE.CENTER, TCreateRoleMove.ROLE_POSITION_TYPE.RIGHT,
                TCreateRoleMove.ROLE_POSITION_TYPE.LEFT };
            float[] x = { 0f, 250f, -250f };
            for (int i = 0; i < 3; i++)
            {
                TCreateRoleMove move = Builder.Child<TCreateRoleMove>(root, "Role" + (i + 1));
                move.e_RoleType = (TCreateRoleUI.ROLE_TYPE)i;
                move.e_PositionType = slots[i];
                move.transform.localPosition = new Vector3(x[i], 0f, 0f);
                ui.m_MoveScript[i] = move;
                ui.m_RolePicTrans[i] = move.transform;
                ui.m_RoleSelect[i] = Builder.Object(move.gameObject, "Select");
                ui.m_SelectGlow[i] = Builder.Object(move.gameObject, "Glow");
                Clickable<TCreateRoleButton>(move.gameObject, "ROLE" + (i + 1)).e_ButtonType = TCreateRoleButton.BUTTON_TYPE.ROLE1_BUTTON + i;
            }
            Clickable<TCreateRoleButton>(root, "LEFT").e_ButtonType = TCreateRoleButton.BUTTON_TYPE.LEFT_BUTTON;
            Clickable<TCreateRoleButton>(root, "RIGHT").e_ButtonType = TCreateRoleButton.BUTTON_TYPE.RIGHT_BUTTON;
            Clickable<TCreateRoleButton>(root, "CHECK_BUTTON").e_ButtonType = TCreateRoleButton.BUTTON_TYPE.CHECK_BUTTON;
            return root;
        }

        // The team name: the panel and its board, the name input "TeamNameInput" (its label is what NAME_CHECK reads), BACK.
        private static GameObject TeamName()
        {
            GameObject root = Root("TeamNameUI");
            TCreateRoleTeamName ui = Builder.Add<TCreateRoleTeamName>(root);
            UIInput input = Builder.Child<UIInput>(ui.m_Board.gameObject, "TeamNameInput");
            input.label = Builder.Child<UILabel>(input.gameObject, "Label");
            input.gameObject.AddComponent<BoxCollider>();
            TCreateRoleButton check = Clickable<TCreateRoleButton>(ui.m_Board.gameObject, "NAME_CHECK");
            check.e_ButtonType = TCreateRoleButton.BUTTON_TYPE.NAME_CHECK_BUTTON;
            check.m_Label = input.label;
            Clickable<TCreateRoleButton>(ui.m_Board.gameObject, "BACK").e_ButtonType = TCreateRoleButton.BUTTON_TYPE.BACK_BUTTON;
            return root;
        }

        // Tutorial 1 (the first battle): the text, the tap catcher (INPUT_1) and the swipe catcher (INPUT_2), the button frame.
        private static GameObject Tutorial1()
        {
            GameObject root = Root("Tutorial1");
            TTutorial1 tutorial = Builder.Add<TTutorial1>(root);
            Catcher<TTutorial1Input>(tutorial.m_NextCollide).e_InputType = TTutorial1Input.TUTORIAL_INPUT.INPUT_1;
            Catcher<TTutorial1Input>(tutorial.m_ControlCollide).e_InputType = TTutorial1Input.TUTORIAL_INPUT.INPUT_2;
            return root;
        }

        // A full-screen catcher of the tutorial's taps or swipes: its input component and a collider.
        private static T Catcher<T>(GameObject collide) where T : Component
        {
            collide.AddComponent<BoxCollider>();
            return collide.AddComponent<T>();
        }
    }
}
