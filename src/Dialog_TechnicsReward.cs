/*
 * Shows a reward dialog offering up to three random technics with Frequency 4 that the player does
 * not yet own. Picking one adds it to the technics manager by name, while Skip adds nothing.
 * Either choice destroys the dialog and completes the task that WaitForDone returns, with 0 in
 * both cases.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Scripting;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace IL
{
    public class Dialog_TechnicsReward : Dialog
    {
        /// <summary>
        /// Completed by a pick or by Skip; callers await it through WaitForDone.
        /// </summary>
        TaskCompletionSource<int> result = new TaskCompletionSource<int>();

        public static Dialog_TechnicsReward Create()
        {
            return CreateDialog<Dialog_TechnicsReward>("TechnicsReward");
        }

        protected override void OnInit()
        {
            var content = GetChildComponent<RectTransform>("Content");
            // The first child of Content is the template cloned for each offer.
            var itemTemplate = content.transform.GetChild(0);

            var technicsManager = GameManager.Ins.GameData.TechnicsManager;

            // Ownership is matched by name, so a def whose name is already held is never offered.
            var candidates = GameManager.Ins.TechnicsDefLister.TechnicsDefs
                .Where(def => def.Frequency == 4 && technicsManager.AllTechnics.All(t => t.Name != def.Name))
                .ToList();

            List<TechnicsDef> technicsDefs = new List<TechnicsDef>();
            // Draws without repeats: each pick leaves the pool, so fewer than three candidates
            // yield fewer offers, and none yields an empty dialog.
            for (int i = 0; i < 3 && candidates.Count > 0; i++)
            {
                var picked = candidates[Random.Range(0, candidates.Count)];
                technicsDefs.Add(picked);
                candidates.Remove(picked);
            }

            foreach (var def in technicsDefs)
            {
                var item = Object.Instantiate(itemTemplate, content);

                var panel = new Panel_Technics();
                panel.SetGameObject(item.Find("Technics").gameObject, def);

                // def is the foreach variable, so each button's lambda captures its own offer.
                item.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
                {
                    SelectTechnics(def);
                });
                item.gameObject.SetActive(true);
            }

            GetChildComponent<Button>("Skip").onClick.AddListener(() =>
            {
                Destroy();
                result.SetResult(0);
            });
        }

        private void SelectTechnics(TechnicsDef def)
        {
            GameManager.Ins.GameData.TechnicsManager.AddTechnics(def.Name);
            Destroy();
            result.SetResult(0);
        }

        public Task WaitForDone()
        {
            return result.Task;
        }
    }
}
