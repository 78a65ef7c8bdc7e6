/*
 * Boots the game: fixes the frame rate, instantiates the root content prefab, hands its UI panel
 * transform to UIManager, registers view prefabs, then initialises ads and the game manager.
 */
using UnityEngine;
using Zero;
using SelroVan;

namespace IL
{
    public class ILMain
    {
        public static void Main() => new ILMain();

        public ILMain()
        {
            Application.targetFrameRate = 60;
            var content = Object.Instantiate(ResMgr.Ins.Load<GameObject>("root_assets", "ILContent")).transform;
            var panelRoot = content.Find("UICanvas/UIPanel");
            // UIManager.Open calls into a layer that is created only here, so this must run before
            // anything opens a view.
            UIManager.Ins.Init(panelRoot);
            RegisterViews();
            Ad.Ins.Init();
            // Game initialisation comes last, after the UI layer and all view prefabs are
            // registered.
            GameManager.Ins.Init();
        }

        private void RegisterViews()
        {
            // Each registration binds a view type to a prefab folder and prefab name; the three
            // Tip_ views load from the Prefabs/Tip subfolder.
            ViewFactory.Register<Panel_Battle>("Prefabs", "Battle");
            ViewFactory.Register<Panel_Card>("Prefabs", "Card");
            ViewFactory.Register<Panel_LockedCard>("Prefabs", "LockedCard");
            ViewFactory.Register<Panel_Effect>("Prefabs", "Effect");
            ViewFactory.Register<Panel_Technics>("Prefabs", "Technics");
            ViewFactory.Register<Tip>("Prefabs", "Tip");
            ViewFactory.Register<Main>("Prefabs", "Main");
            ViewFactory.Register<Panel_EffectTip>("Prefabs", "EffectTip");
            ViewFactory.Register<TopBar>("Prefabs", "TopBar");
            ViewFactory.Register<Panel_Enemy>("Prefabs", "Enemy");
            ViewFactory.Register<Panel_GameStartMenu>("Prefabs", "GameStartMenu");

            ViewFactory.Register<Tip_AddProgress>("Prefabs/Tip", "Tip_AddProgress");
            ViewFactory.Register<Tip_AddPatience>("Prefabs/Tip", "Tip_AddPatience");
            ViewFactory.Register<Tip_Number>("Prefabs/Tip", "Tip_Number");

            ViewFactory.Register<Panel_GameWin>("Prefabs", "GameWin");
            ViewFactory.Register<Panel_GameLose>("Prefabs", "GameLose");
        }
    }
}
