// The game's host: an observer that writes to the log, between frames, each start-up step (TGameManager.InitialType) the game reaches and each module it enters; it changes nothing.
using System;
using UnityEngine;

namespace T2048Host
{
    public static class Watch
    {
        private static TGlobalEnum.GAME_INITIAL_TYPE s_Step = TGlobalEnum.GAME_INITIAL_TYPE.NONE;
        private static TModuleBase s_Module;
        private static readonly System.Collections.Generic.List<GameObject> s_Screens = new System.Collections.Generic.List<GameObject>();

        public static event Action<string> OnLine;

        public static void Frame()
        {
            TGlobalEnum.GAME_INITIAL_TYPE step = TGameManager.Instance.InitialType;
            if (step != s_Step)
            {
                s_Step = step;
                Write("[T2048Host] start-up step " + step);
            }
            TModuleBase module = TModuleSystem.Instance == null ? null : TModuleSystem.Instance.CurrentModule();
            if (module != null && module != s_Module)
            {
                s_Module = module;
                Write("[T2048Host] module " + (TGlobalEnum.MODULE_TYPE)module.ModuleID + " entered");
            }
            // A module's screen is its root under the game UI system (a module may be entered again).
            s_Screens.RemoveAll(screen => screen == null);
            Transform ui = TSystem.Instance == null || TSystem.Instance.GameUISystem == null ? null : TSystem.Instance.GameUISystem.transform;
            for (int i = 0; ui != null && i < ui.childCount; i++)
            {
                GameObject screen = ui.GetChild(i).gameObject;
                TGlobalEnum.MODULE_TYPE type;
                if (!s_Screens.Contains(screen) && Enum.TryParse(screen.name.Replace("(Clone)", string.Empty), out type))
                {
                    s_Screens.Add(screen);
                    Write("[T2048Host] screen " + type + " shown");
                }
            }
        }

        public static void Reset()
        {
            s_Step = TGlobalEnum.GAME_INITIAL_TYPE.NONE;
            s_Module = null;
            s_Screens.Clear();
        }

        private static void Write(string line)
        {
            Debug.Log(line);
            if (OnLine != null)
            {
                OnLine(line);
            }
        }
    }
}
