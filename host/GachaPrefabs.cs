// The game's host: the prefabs of the gacha, the store and the ad rewards (UI/Gacha, UI/GachaEffect2, UI/StoreUI and the store's
// dialogs, UI/FavorableStoreUI, UI/AdsCheckUI), made by code as an inspector would set them. Tap targets are named by their enum
// values (SINGLE, MULTI, IAP_1, ONE, BACKBAG_EXPAND...) or plainly (Skip, Confirm, OK, Cancel).
using UnityEngine;

namespace T2048Host
{
    public static partial class Prefabs
    {
        public static void RegisterGacha()
        {
            Resources.AddAsset("UI/Gacha", Gacha());
            Resources.AddAsset("UI/GachaEffect2", GachaEffect());
            Resources.AddAsset("UI/StoreUI", Store());
            Resources.AddAsset("UI/IAPCheckUI", IAPCheck());
            Resources.AddAsset("UI/StoreBuyCoinCheckUI", StoreBuyCoinCheck());
            Resources.AddAsset("UI/StoreCheckUI", StoreCheck());
            Resources.AddAsset("UI/StoreSuccessCheckUI", StoreSuccessCheck());
            Resources.AddAsset("UI/StoreWarningCheckUI", StoreWarningCheck());
            Resources.AddAsset("UI/StoreFeedbackUI", StoreFeedback());
            Resources.AddAsset("UI/FavorableStoreUI", FavorableStore());
            Resources.AddAsset("UI/AdsCheckUI", AdsCheck());
        }

        // The gacha: its two pages (each with its e_GachaType, its SINGLE and MULTI buttons), the page tabs and BACK.
        private static GameObject Gacha()
        {
            GameObject root = Root("Gacha");
            TGachaUI ui = Builder.Add<TGachaUI>(root);
            ui.m_HighRareGacha.name = "HighRareGacha";
            ui.m_FriendGacha.name = "FriendGacha";
            GachaPage(ui.m_HighRareGacha.gameObject, TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA);
            GachaPage(ui.m_FriendGacha.gameObject, TGlobalEnum.GACHA_TYPE.FRIEND_GACHA);
            foreach (TGachaButton.BUTTON_TYPE type in new[] { TGachaButton.BUTTON_TYPE.HIGHRARE_GACHA, TGachaButton.BUTTON_TYPE.FRIEND_GACHA,
                TGachaButton.BUTTON_TYPE.BACK })
            {
                TGachaButton tab = Clickable<TGachaButton>(root, type.ToString());
                tab.e_ButtonType = type;
                // A tab belongs to no page.
                Object.DestroyImmediate(tab.m_GachaPage.gameObject);
                tab.m_GachaPage = null;
            }
            return root;
        }

        // A page: its SINGLE and MULTI buttons carry the sprites (and colliders) the page greys out, then the labels it fills.
        private static void GachaPage(GameObject page, TGlobalEnum.GACHA_TYPE type)
        {
            TGachaPage tpage = page.AddComponent<TGachaPage>();
            tpage.e_GachaType = type;
            tpage.m_SingleGachaButton = Clickable<TGachaButton>(page, "SINGLE");
            tpage.m_SingleGachaButton.e_ButtonType = TGachaButton.BUTTON_TYPE.SINGLE_GACHA;
            tpage.m_SingleGachaSprite = tpage.m_SingleGachaButton.GetComponent<UISprite>();
            tpage.m_MultiGachaButton = Clickable<TGachaButton>(page, "MULTI");
            tpage.m_MultiGachaButton.e_ButtonType = TGachaButton.BUTTON_TYPE.MULTI_GACHA;
            tpage.m_MultiGachaSprite = tpage.m_MultiGachaButton.GetComponent<UISprite>();
            Builder.Add<TGachaPage>(page);
        }

        // The reveal: the animators (TGachaAnimationController on the one whose clip raises the events), the flying figures'
        // templates (prefabs of their own), eleven heads on the head boards, the skip / confirm / cancel buttons and the first
        // gacha's check dialog, active so that it registers itself at load.
        private static GameObject GachaEffect()
        {
            GameObject root = Root("GachaEffect2");
            TGachaEffect2 effect = root.AddComponent<TGachaEffect2>();
            GameObject gachaRoot = Builder.Object(root, "GachaRoot");
            effect.m_GachaRoot = gachaRoot;
            effect.m_AllAnimator = Builder.Child<Animator>(gachaRoot, "AllAnimator");
            effect.m_AllAnimator.gameObject.AddComponent<TGachaAnimationController>();
            effect.m_ShipAnimator = Builder.Child<Animator>(gachaRoot, "ShipAnimator");
            effect.m_LightAnimator = Builder.Child<Animator>(gachaRoot, "LightAnimator");
            effect.m_GachaEffectRole = Builder.Child<TGachaEffectRole2>(Builder.Object(gachaRoot, "Roles"), "GachaEffectRole");
            effect.m_GachaEffectRole.m_HightGachaRole = GachaRole("HightGachaRole");
            effect.m_GachaEffectRole.m_FriendGachaRole = GachaRole("FriendGachaRole");
            effect.m_CirclePic = Builder.Child<MeshRenderer>(gachaRoot, "CirclePic");
            effect.m_CirclePic.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));

            effect.m_RoleHeadModeRoot = Builder.Object(root, "RoleHeadModeRoot");
            effect.m_TenBoard = Builder.Object(effect.m_RoleHeadModeRoot, "TenBoard");
            effect.m_SingleBoard = Builder.Object(effect.m_RoleHeadModeRoot, "SingleBoard");
            effect.m_GachaRoleHeads = Builder.Children<TGachaRoleHead>(effect.m_RoleHeadModeRoot, "Head", 11);
            foreach (TGachaRoleHead head in effect.m_GachaRoleHeads)
            {
                PressHead(head.gameObject);
            }
            effect.m_ConfirmButton = Builder.Wire(Builder.Object(effect.m_RoleHeadModeRoot, "Confirm"), effect, "OnFinishClick");
            effect.m_CancelButton = Builder.Wire(Builder.Object(effect.m_RoleHeadModeRoot, "Cancel"), effect, "GiveUpFirstGachaRole");
            effect.m_SkipButton = Builder.Wire(Builder.Object(root, "Skip"), effect, "OnSkipButton");
            Builder.Add<TGachaEffect2>(root);

            TFirstGachaCheckUI check = Builder.Child<TFirstGachaCheckUI>(root, "FirstGachaCheck");
            Builder.Wire(Builder.Object(check.gameObject, "OK"), check, "OnConfirm");
            Builder.Wire(Builder.Object(check.gameObject, "X"), check, "OnCancel");
            return root;
        }

        // A flying figure's prefab: its animator object, the picture the role's art goes on, the object it scales.
        private static GameObject GachaRole(string name)
        {
            GameObject role = Root(name);
            Builder.Add<TGachaEffectRoleInfo>(role);
            return role;
        }

        // The store: the gem items by IAP_TYPE, the coin items by STORE_COIN_TYPE, the coin/gem toggle (ChangeStore) and the store
        // buttons by STATUS_TYPE, the feedback one with its own sprite and collider.
        private static GameObject Store()
        {
            GameObject root = Root("StoreUI");
            TStoreUI ui = Builder.Add<TStoreUI>(root);
            TStoreAppleGoogle store = ui.m_StoreRoot.m_AppleGoogle.AddComponent<TStoreAppleGoogle>();
            store.m_Item = new TStoreItem[(int)TGlobalEnum.IAP_TYPE.MAX];
            store.m_GemObj = Builder.Object(store.gameObject, "GemObj");
            for (int i = 0; i < store.m_Item.Length; i++)
            {
                store.m_Item[i] = Clickable<TStoreItem>(store.m_GemObj, ((TGlobalEnum.IAP_TYPE)i).ToString());
                store.m_Item[i].e_IAPType = (TGlobalEnum.IAP_TYPE)i;
            }
            store.m_CoinObj = Builder.Object(store.gameObject, "CoinObj");
            for (TGlobalEnum.STORE_COIN_TYPE type = TGlobalEnum.STORE_COIN_TYPE.ONE; type < TGlobalEnum.STORE_COIN_TYPE.MAX; type++)
            {
                Clickable<TStoreCoinItem>(store.m_CoinObj, type.ToString()).e_Type = type;
            }
            Builder.Add<TStoreAppleGoogle>(store.gameObject);
            store.m_GotoLabel.name = "ChangeStore";
            Builder.Wire(store.m_GotoLabel.gameObject, store, "ChangeStore");
            foreach (TStoreButton.STATUS_TYPE type in new[] { TStoreButton.STATUS_TYPE.STAMINA_RECOVER, TStoreButton.STATUS_TYPE.BACKBAG_EXPAND,
                TStoreButton.STATUS_TYPE.FRIEND_LIMIT, TStoreButton.STATUS_TYPE.STORE_FEEDBACK, TStoreButton.STATUS_TYPE.BACK })
            {
                Clickable<TStoreButton>(root, type.ToString()).e_Type = type;
            }
            return root;
        }

        // The gem purchase check: gems before and after, OK (OnCheck) and Cancel (OnCancel).
        private static GameObject IAPCheck()
        {
            GameObject root = Root("IAPCheckUI");
            TIAPCheckUI ui = Builder.Add<TIAPCheckUI>(root);
            Builder.Wire(Builder.Object(root, "OK"), ui, "OnCheck");
            Builder.Wire(Builder.Object(root, "Cancel"), ui, "OnCancel");
            return root;
        }

        // The store's dialogs bind their own buttons: they only need a collider and a plain name.
        private static GameObject StoreBuyCoinCheck()
        {
            GameObject root = Root("StoreBuyCoinCheckUI");
            TStoreBuyCoinCheckUI ui = Builder.Add<TStoreBuyCoinCheckUI>(root);
            Button(ui.m_ConfirmButton, "Confirm");
            Button(ui.m_BackButton, "Back");
            return root;
        }

        private static GameObject StoreCheck()
        {
            GameObject root = Root("StoreCheckUI");
            TStoreCheckUI ui = Builder.Add<TStoreCheckUI>(root);
            Button(ui.m_ConfirButton, "Confirm");
            Button(ui.m_BackButton, "Back");
            return root;
        }

        private static GameObject StoreSuccessCheck()
        {
            GameObject root = Root("StoreSuccessCheckUI");
            Button(Builder.Add<TStoreSuccessCheckUI>(root).m_ConfirButton, "Confirm");
            return root;
        }

        private static GameObject StoreWarningCheck()
        {
            GameObject root = Root("StoreWarningCheckUI");
            Button(Builder.Add<TStoreWarningCheckUI>(root).m_ConfirButton, "Confirm");
            return root;
        }

        // The store feedback: the tier row template ("Tier", in a board of its own; the copies go beside it) and OK (OnCheck).
        private static GameObject StoreFeedback()
        {
            GameObject root = Root("StoreFeedbackUI");
            TStoreFeedbackUI ui = root.AddComponent<TStoreFeedbackUI>();
            ui.m_Board = Builder.Object(root, "Board").transform;
            ui.m_Source = Builder.Child<UIWidget>(ui.m_Board.gameObject, "Tier");
            Builder.Add<TStoreFeedbackUIInfo>(ui.m_Source.gameObject);
            ui.m_Interval = new Vector3(0f, 60f, 0f);
            Builder.Add<TStoreFeedbackUI>(root);
            Builder.Wire(Builder.Object(root, "OK"), ui, "OnCheck");
            return root;
        }

        // The favorable store (after a lost battle): its three items (the packs the code gives a favorable bonus), the purchase check (OK / Cancel) and the result board.
        private static GameObject FavorableStore()
        {
            GameObject root = Root("FavorableStoreUI");
            TFavorableStoreUI ui = root.AddComponent<TFavorableStoreUI>();
            ui.m_StoreRoot = Builder.Object(root, "StoreRoot");
            TGlobalEnum.IAP_TYPE[] types = { TGlobalEnum.IAP_TYPE.IAP_4, TGlobalEnum.IAP_TYPE.IAP_7, TGlobalEnum.IAP_TYPE.IAP_9 };
            ui.m_Items = new TFavorableStoreItem[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                ui.m_Items[i] = Clickable<TFavorableStoreItem>(ui.m_StoreRoot, types[i].ToString());
                ui.m_Items[i].e_IAPType = types[i];
            }
            Builder.Add<TFavorableStoreUI>(root);
            Builder.Wire(Builder.Object(ui.m_IAPCheckRoot.gameObject, "OK"), ui.m_IAPCheckRoot, "OnCheck");
            Builder.Wire(Builder.Object(ui.m_IAPCheckRoot.gameObject, "Cancel"), ui.m_IAPCheckRoot, "OnCancel");
            Builder.Wire(Builder.Object(ui.m_StoreRoot, "Cancel"), ui, "OnCancel");
            return root;
        }

        // The ad check: its text, OK (OnConfirm) and Cancel (OnCancel) on its check board; the reward board, active at load so that it hides
        // itself then, with its OK (OnCheck).
        private static GameObject AdsCheck()
        {
            GameObject root = Root("AdsCheckUI");
            TAdsCheckUI ui = Builder.Add<TAdsCheckUI>(root);
            ui.m_CheckContent.transform.parent = ui.m_CheckBoard.transform;
            Builder.Wire(Builder.Object(ui.m_CheckBoard, "OK"), ui, "OnConfirm");
            Builder.Wire(Builder.Object(ui.m_CheckBoard, "Cancel"), ui, "OnCancel");
            TAdsRewardInfo reward = Builder.Add<TAdsRewardInfo>(ui.m_RewardBoard);
            Builder.Wire(Builder.Object(ui.m_RewardBoard, "RewardOK"), reward, "OnCheck");
            return root;
        }

        // A button its screen binds in code (UIEventListener): a name and a collider.
        private static void Button(GameObject button, string name)
        {
            button.name = name;
            button.AddComponent<BoxCollider>();
        }
    }
}
