/*
 * Drives the main map screen: OnUpdate redraws section, layer, patience, energy and draw-count
 * readouts from GameData every update, while the async methods run level changes. Skipping a
 * layer, or an outside call to EnterNextLevel, first checks for a loss, then advances GameData and
 * calls UpdateViews, which toggles boss-only widgets, plays the section intro on layer 1 and
 * builds the choice node views. curNodeViews is shared state: CreateChoiceNodeViews fills it and
 * ExitCurrentLevel animates its views out and clears it, so ExitCurrentLevel needs a prior build.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using SelroVan;
using LitJson;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

namespace IL
{ 
    public class Main : AViewWithUpdate
    {
        Text CurSectionText;
        Text LeftLayersText;
        Text BossTip;
        Text PatienceText;
        Image PatienceProgressBar;
        Text EnergyLimitText;
        Text DrawCardCountText;
        Button SkipLayerButton;

        Transform ChooseInfo;
        Transform Choices;
        /// <summary>
        /// Views for the current level's choices, in node-type order; null after ExitCurrentLevel
        /// until the next build.
        /// </summary>
        List<ChoiceNodeView> curNodeViews;

        GameData gameData => GameManager.Ins.GameData;
        protected override void OnInit()
        {
            CurSectionText = GetChildComponent<Text>("CurSection");
            LeftLayersText = GetChildComponent<Text>("LeftLayers/Number");
            BossTip = GetChildComponent<Text>("BossTip");
            PatienceText = GetChildComponent<Text>("BottomBar/Patience/Number");
            PatienceProgressBar = GetChildComponent<Image>("BottomBar/Patience/ProgressBar/Number");
            EnergyLimitText = GetChildComponent<Text>("BottomBar/EnergyLimit/Number");
            DrawCardCountText = GetChildComponent<Text>("BottomBar/DrawCardCount/Number");

            CreateViewChild<Panel_EffectList>("Technicses", (null as BattleEffectManager, gameData.TechnicsManager));
            SkipLayerButton = GetChildComponent<Button>("ChooseInfo/SkipButton");
            SkipLayerButton.onClick.AddListener(SkipCurrentLevel);
            ChooseInfo = GetChild("ChooseInfo");
            Choices = GetChild("Choices");
            // With debug fixed to false, the Debug child is always hidden.
            bool debug = false;
            GetChildGameObject("Debug").gameObject.SetActive(debug);

            // A stored current challenge means a battle is begun straight away when the screen
            // initialises.
            var curChallengeDef = gameData.GetCurrentChallengeDef();
            if (curChallengeDef != null)
            {
                GameManager.Ins.BeginBattle(curChallengeDef);
            }
        }

        async Task EnterSection()
        {
            // Records indexes of active children other than CurSection and hides them, so only
            // those return after the intro; children already hidden stay hidden.
            var keepChildrenActives = new List<int>();
            for (int i = 0; i < rectTransform.childCount; i++)
            {
                if (rectTransform.GetChild(i).gameObject.activeSelf && rectTransform.GetChild(i).gameObject.name != "CurSection")
                {
                    keepChildrenActives.Add(i);
                    rectTransform.GetChild(i).gameObject.SetActive(false);
                }
            }

            var curSection = GetChildComponent<RectTransform>("CurSection");
            var pos = curSection.anchoredPosition;
            // CurSection starts at the anchored origin scaled 1.3 and tweens back to its saved
            // position and scale 1 over one second; only the scale tween is awaited, since both
            // share duration and ease.
            curSection.anchoredPosition = Vector2.zero;
            curSection.localScale = Vector3.one * 1.3f;

            curSection.DOAnchorPos(pos, 1).SetEase(Ease.OutQuint);
            await curSection.DOScale(1, 1).SetEase(Ease.OutQuint).WaitForCompletion();


            foreach (var index in keepChildrenActives)
            {
                rectTransform.GetChild(index).gameObject.SetActive(true);
            }
        }

        protected override void OnUpdate()
        {
            // Section index 1 and 2 pick the first two labels; any other value falls through to
            // the third.
            CurSectionText.text = gameData.SectionIndex == 1 ? "小学" : (gameData.SectionIndex == 2 ? "初中" : "高中");

            if (gameData.IsBossLayer())
            {
                BossTip.text = gameData.SectionIndex == 1 ? "小升初考试" : (gameData.SectionIndex == 2 ? "中考" : "高考");
            }
            else
            {
                // Layers left is the section's layer count minus the current index, e.g. 10 and 3
                // show 7; left unchanged on boss layers, where UpdateViews hides its parent.
                LeftLayersText.text = (gameData.LayerCountInSection - gameData.CurLayerIndex).ToString();
            }

            PatienceText.text = $"{gameData.Patience}/{gameData.PatienceMax}";
            // The float cast keeps integer division from truncating the fill: 30 of 100 gives 0.3,
            // not 0.
            PatienceProgressBar.fillAmount = (float)gameData.Patience / gameData.PatienceMax;

            EnergyLimitText.text = gameData.EnergyLimit.ToString();
            DrawCardCountText.text = gameData.DrawCardCount.ToString();
        }

        public void ShowAddPatienceTip(int addNum)
        {

            // Takes the patience widget's origin in world space, divides by the canvas scale
            // factor, then lifts it 50 units; the Vector3 result is narrowed to Vector2, dropping
            // z.
            Vector2 pos = GetChildComponent<RectTransform>("BottomBar/Patience").localToWorldMatrix.MultiplyPoint(Vector3.zero)
                / GameManager.Ins.CanvasScaleFactor + new Vector3(0, 50);
            Tip_AddPatience.Create(pos, addNum);
        }

        /// <summary>
        /// async void because it is a button listener; the exit animations start before the next
        /// level is built.
        /// </summary>
        async void SkipCurrentLevel()
        {
            Sound.Ins.PlaySound(SoundType.Button2);
            await ExitCurrentLevel();
            await EnterNextLevel();
        }

        public async Task ExitCurrentLevel()
        {
            // The first view slides 400 left and 200 up while turning -45 degrees; every later
            // view moves 400 right and turns 45, each over 0.2 s, then destroys itself.
            for (int i = 0; i < curNodeViews.Count; i++)
            {
                var view = curNodeViews[i];
                DOTween.Sequence()
                    .Insert(0, view.rectTransform
                        .DOAnchorPos(new Vector2(i == 0 ? -1 : 1, 0.5f) * 400, 0.2f).SetRelative(true).SetEase(Ease.OutQuart)
                    )
                    .Insert(0, view.rectTransform
                        .DOLocalRotate(new Vector3(0, 0, i == 0 ? -45 : 45), 0.2f)
                    )
                    .OnComplete(() =>
                    {
                        view.Destroy();
                    })
                    ;
            }
            // Cleared at once so CreateChoiceNodeViews does not destroy these views a second time;
            // the 0.1 s wait ends before the 0.2 s exit tweens, so old and new views overlap
            // briefly.
            curNodeViews = null;
            await Task.Delay(System.TimeSpan.FromSeconds(0.1f));
        }

        public async Task UpdateViews()
        {
            ChooseInfo.gameObject.SetActive(!gameData.IsBossLayer());
            SkipLayerButton.gameObject.SetActive(!gameData.IsBossLayer());
            LeftLayersText.transform.parent.gameObject.SetActive(!gameData.IsBossLayer());
            BossTip.gameObject.SetActive(gameData.IsBossLayer());

            // The section intro plays only on a section's first layer, before its choices appear.
            if (gameData.CurLayerIndex == 1)
            {
                await EnterSection();
            }

            await CreateChoiceNodeViews();
        }

        public async Task EnterNextLevel()
        {
            // On a loss the game-lose flow runs and GameData is not advanced.
            if (await gameData.CheckGameLose())
            {
                GameManager.Ins.GameLose();
                return;
            }
            gameData.EnterNextLevel();
            await UpdateViews();
        }


        async Task CreateChoiceNodeViews()
        {
            if (curNodeViews != null)
            {
                foreach (var view in curNodeViews)
                {
                    view.Destroy();
                }
            }

            var nodeTypes = gameData.GetCurrentLevelNodeTypes();

            await CreateChoiceNodeViews(nodeTypes);
        }

        async Task CreateChoiceNodeViews(ChoiceNodeType[] nodeTypes)
        {
            // Each node type becomes one view under Choices; every slot is laid out using the
            // first view's size.
            curNodeViews = nodeTypes.Select(t => ChoiceNodeView.CreateChoiceNodeView(t, Choices)).ToList();
            if (curNodeViews.Count > 0)
            {
                for (int i = 0; i < curNodeViews.Count; i++)
                {
                    curNodeViews[i].Main = this;
                    curNodeViews[i].OnStart();

                    var viewRect = curNodeViews[i].rectTransform;
                    // Entry mirrors the exit: the first view starts rotated 45 degrees, 200 left
                    // and 140 below its slot, the others at -45 and 200 right, then all ease into
                    // place over 0.2 s.
                    viewRect.localRotation = Quaternion.Euler(0, 0, i == 0 ? 45 : -45);
                    var pos = GetNodeViewPos(i, curNodeViews[0].rectTransform.sizeDelta, curNodeViews.Count);
                    viewRect.anchoredPosition = pos + new Vector2(i == 0 ? -1 : 1, -0.7f) * 200;

                    DOTween.Sequence()
                        .Insert(0, viewRect.transform.DOLocalRotate(Vector3.zero, 0.2f))
                        .Insert(0, viewRect.DOAnchorPos(pos, 0.2f).SetEase(Ease.InSine))
                        ;
                }
                await Task.Delay(System.TimeSpan.FromSeconds(0.1f));
            }
        }

        public Vector2 GetNodeViewPos(int index, Vector2 nodeSize, int count)
        {
            // Splits the spare width of Choices into count + 1 equal gaps and returns x offsets
            // centred on zero: width 1000, node 200, count 2 give gap 200 and x of -200 and 200.
            float space = (((RectTransform)Choices.transform).sizeDelta.x - nodeSize.x * count) / (count + 1);
            return new Vector2(((count * nodeSize.x + (count - 1) * space) * 0.5f) - nodeSize.x * 0.5f - (count - index - 1) * (space + nodeSize.x), 0);
        }
    }
}
