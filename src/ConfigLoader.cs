/*
 * Reads five JSON spreadsheet exports from the local resource directory's configs folder and
 * registers the results with the GameManager singleton's listers: cards and card texts, enemy and
 * challenge definitions, map node weights, technics and achievements. LoadAllConfigs is the only
 * public entry point. Each Load method receives one ExcelData whose Data is indexed by sheet, then
 * row, then column. Header sheets start at row 1, and rows with an empty first cell are skipped.
 * Parse failures throw out of LoadAllConfigs, so any files after the failing one are not loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using System.IO;
using SelroVan;
using LitJson;
using Zero;

namespace IL
{
    public class ConfigLoader
    {
        private string ConfigPath;

        public void LoadAllConfigs()
        {
            ConfigPath = Path.Combine(Application.dataPath, "@Configs");

            // Each file is read and deserialized synchronously in this order, and a missing file
            // or malformed JSON throws before the following loads run.
            LoadCards(JsonMapper.ToObject<ExcelData>(File.ReadAllText(Path.Combine(Runtime.Ins.localResDir, "configs", "Cards.json"))));
            LoadEnemies(JsonMapper.ToObject<ExcelData>(File.ReadAllText(Path.Combine(Runtime.Ins.localResDir, "configs", "Enemies.json"))));
            LoadMapNodeConfig(JsonMapper.ToObject<ExcelData>(File.ReadAllText(Path.Combine(Runtime.Ins.localResDir, "configs", "Map.json"))));
            LoadTechnics(JsonMapper.ToObject<ExcelData>(File.ReadAllText(Path.Combine(Runtime.Ins.localResDir, "configs", "Technics.json"))));
            LoadAchievements(JsonMapper.ToObject<ExcelData>(File.ReadAllText(Path.Combine(Runtime.Ins.localResDir, "configs", "Achievements.json"))));
        }

        /// <summary>
        /// Expects column 0 name, 1 function list, 2 energy cost, 3 optional category and 4
        /// optional frequency. It returns null for a blank row so callers can skip it, and a name
        /// ending in "+" marks the card as upgraded.
        /// </summary>
        private static Card ParseCard(List<string> row)
        {
            if (row.Count == 0 || row[0] == "") return null;
            var name = row[0];

            var card = new Card();
            card.Name = name;
            if (name.EndsWith("+")) card.IsUpgradedCard = true;

            // An integer sets the cost, "/" stores -1, and "x" or "X" sets ConsumeAllEnergy while
            // leaving NeedEnergy unchanged. Any other text changes neither field.
            var energyConsume = row[2];
            if (int.TryParse(energyConsume, out var needEnergy))
            {
                card.NeedEnergy = needEnergy;
            }
            else if (energyConsume == "/")
            {
                card.NeedEnergy = -1;
            }
            else if (energyConsume.ToUpper() == "X")
            {
                card.ConsumeAllEnergy = true;
            }

            // Segments are separated by '|', each as "Name:key=value;key=value". For example,
            // "Damage:value=6;times=2|Draw" yields Damage with two pairs and Draw with none. The
            // ':' split is limited to two parts, so values may contain colons. A pair without '='
            // makes kv[1] throw.
            foreach (var funcSegment in row[1].Split('|').Where(s => !string.IsNullOrEmpty(s)))
            {
                var funcInfo = funcSegment.Split(new[] { ':' }, 2);

                var pairs = funcInfo.Length > 1 ? funcInfo[1].Split(';').Select(s => {
                    var kv = s.Split('=');
                    return (kv[0].Trim(), kv[1].Trim());
                }).ToList() : new List<(string, string)>();
                var func = CardFunction.Create(funcInfo[0].Trim(), pairs);
                card.AddFunction(func);
            }

            if (row.Count > 3 && row[3] != "")
            {
                // Enum.Parse is case-sensitive and throws on a name not in CardCategory, and
                // Int32.Parse below throws on non-numeric text.
                card.Category = (CardCategory) Enum.Parse(typeof(CardCategory), row[3]);
            }

            if (row.Count > 4 && row[4] != "")
            {
                card.Frequency = Int32.Parse(row[4]);
            }

            return card;
        }

        /// <summary>
        /// Sheet 0 holds base cards and sheet 1 upgraded cards, both with a header row. Sheets 2 to
        /// 4 have no header, so their loops start at row 0.
        /// </summary>
        private void LoadCards(ExcelData data)
        {
            var rows = data.Data[0];
            for (var i = 1; i < rows.Count; i++)
            {
                var card = ParseCard(rows[i]);
                if (card != null) GameManager.Ins.CardLister.AddNewCard(card);
            }

            rows = data.Data[1];
            for (var i = 1; i < rows.Count; i++)
            {
                var card = ParseCard(rows[i]);
                if (card != null)
                {
                    // An upgraded card takes its category and frequency from the card returned for
                    // its name, replacing anything its own columns 3 and 4 set. This relies on
                    // sheet 0 having been registered first.
                    var originalCard = GameManager.Ins.CardLister.GetOriginalCard(card.Name);
                    card.Category = originalCard.Category;
                    card.Frequency = originalCard.Frequency;
                    GameManager.Ins.CardLister.AddNewCard(card);
                }
            }

            rows = data.Data[2];
            for (var i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "") continue;
                // Indexer assignment means a repeated key keeps the text of the last row.
                GameManager.Ins.EffectDescLister.EffectDesc[row[0]] = row[1];
            }

            rows = data.Data[3];
            for (var i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count > 0 && row[0] != "")
                {
                    GameManager.Ins.StartHandCards.Add(row[0]);
                }
            }

            rows = data.Data[4];
            for (var i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count > 0 && row[0] != "")
                {
                    GameManager.Ins.InitUnlockedCards.Add(row[0]);
                }
            }
        }

        /// <summary>
        /// Sheet 0 defines enemies: name, progress expression, action lines and effect lines. Sheet
        /// 1 lists challenges by level.
        /// </summary>
        private void LoadEnemies(ExcelData data)
        {
            var rows = data.Data[0];
            for (int i = 1; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "") continue;

                var def = new EnemyDef();
                def.Name = row[0];
                def.ProgressMax = row[1];
                // Substituting 1 for every "level" checks at load time that the expression
                // evaluates as an int. For example, "level*10+5" is tested as "1*10+5". Only the
                // original text is stored, and the evaluated value is discarded.
                var simulateProgressMax = def.ProgressMax.Replace("level", "1");
                if (!ExpressionEvaluator.Evaluate<int>(simulateProgressMax, out var _))
                    throw new Exception("Cannot Parse " + def.Name + ".ProgressMax: " + def.ProgressMax);

                def.EnemyActionConfigs = new List<(string, List<(string, string)>)>();
                def.EnemyEffectConfigs = new List<(string, List<(string, string)>)>();

                // Each line of the cell is one action, written "Name:key=value,key=value". Pairs
                // here are separated by commas, not the semicolons used for cards. A pair without
                // '=' throws with the enemy and action names.
                foreach (var enemyActionConfig in row[2].Split('\n').Where(s => !string.IsNullOrEmpty(s)))
                {
                    var actionSegment = enemyActionConfig.Split(new[] { ':' }, 2);
                    var actionName = actionSegment[0];
                    var pairs = actionSegment.Length > 1 ? actionSegment[1].Split(',').Select(s => {
                        var keyValue = s.Split('=');
                        if (keyValue.Length < 2)
                            throw new Exception("Cannot Parse " + def.Name + "." + actionName + ": " + s);
                        return (keyValue[0].Trim(), keyValue[1].Trim());
                    }).ToList() : new List<(string, string)>();

                    try
                    {
                        def.EnemyActionConfigs.Add((actionName.Trim(), pairs));
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Cannot Parse " + def.Name + ": " + e.Message);
                    }
                }

                foreach (var effectConfig in row[3].Split('\n').Where(s => !string.IsNullOrEmpty(s)))
                {
                    var effectSegment = effectConfig.Split(new[] { ':' }, 2);
                    var effectName = effectSegment[0].Trim();
                    // The effect name must match an existing IL.EnemyEffect_ type that
                    // Type.GetType can resolve. Otherwise loading stops with an exception naming
                    // the missing type.
                    if (Type.GetType("IL.EnemyEffect_" + effectName) == null) throw new Exception("Cannot find the Type EnemyEffect_" + effectName);
                    var pairs = effectSegment.Length > 1 ? effectSegment[1].Split(',').Select(s => {
                        var keyValue = s.Split('=');
                        if (keyValue.Length < 2)
                            throw new Exception("Cannot Parse " + def.Name + " " + effectName + ": " + s);
                        return (keyValue[0].Trim(), keyValue[1].Trim());
                    }).ToList() : new List<(string, string)>();
                    def.EnemyEffectConfigs.Add((effectName, pairs));
                }

                GameManager.Ins.EnemyDefLister.AddEnemyDef(def);
            }

            rows = data.Data[1];
            for (int i = 1; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "") continue;

                var enemyNames = new List<string>();
                // Columns from 1 onward are enemy names; blank cells are dropped, so gaps between
                // names are allowed.
                for (var j = 1; j < row.Count; j++)
                {
                    if (row[j] != "") enemyNames.Add(row[j]);
                }

                var def = new ChallengeDef();

                var name = row[0];
                // "boss-3" gives a boss challenge at level 3, and "2" gives a normal challenge at
                // level 2. Any name containing "boss" must begin with "boss-" followed by a
                // number, or int.Parse throws.
                if (name.Contains("boss"))
                {
                    def.IsBoss = true;
                    def.Level = int.Parse(name.Substring("boss-".Length));
                }
                else
                {
                    def.IsBoss = false;
                    def.Level = int.Parse(name);
                }

                def.EnemyNames = enemyNames;
                GameManager.Ins.ChallengeLister.AddChallengeDef(def);
            }
        }

        private void LoadMapNodeConfig(ExcelData data)
        {
            // All rows are collected first and then handed over in one SetConfigs call.
            var configs = new List<MapNodeConfigLister.MapNodeConfig>();
            var rows = data.Data[0];
            for (int i = 1; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "") continue;

                var typeName = row[0];
                var nodeType = (ChoiceNodeType)Enum.Parse(typeof(ChoiceNodeType), typeName);
                // Only the exact literal in column 1 marks a node type as repeatable, and every
                // other value gives false. The invariant culture makes "1.5" parse the same under
                // any system locale.
                var config = new MapNodeConfigLister.MapNodeConfig
                {
                    NodeType = nodeType,
                    CanAppearRepeatedly = row[1] == "多次",
                    ExpectedAppearCount = float.Parse(row[2], CultureInfo.InvariantCulture)
                };
                configs.Add(config);
            }
            GameManager.Ins.MapNodeConfigLister.SetConfigs(configs);
        }

        /// <summary>
        /// Sheet 0 (with header) defines technics by name, description and integer frequency. Sheet
        /// 1 (no header) lists the names placed in InitTechnicses.
        /// </summary>
        private void LoadTechnics(ExcelData data)
        {
            var rows = data.Data[0];
            for (var i = 1; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "") continue;
                var name = row[0];
                var def = new TechnicsDef()
                {
                    Name = name,
                    Desc = row[1],
                    Frequency = Int32.Parse(row[2]),
                };
                GameManager.Ins.TechnicsDefLister.AddTechnicsDef(def);
            }

            rows = data.Data[1];
            for (var i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "") continue;
                var name = row[0];
                GameManager.Ins.TechnicsDefLister.InitTechnicses.Add(name);
            }
        }

        private void LoadAchievements(ExcelData data)
        {
            var rows = data.Data[0];
            for (var i = 1; i < rows.Count; i++)
            {
                var row = rows[i];
                if (row.Count == 0 || row[0] == "")
                {
                    continue;
                }

                var name = row[0];
                var desc = row[1];
                GameManager.Ins.AchievementLister.Achievements[name] = desc;

                // Counts the characters before the first '+', or the whole length if there is
                // none.
                var index = 0;
                foreach (var c in name)
                {
                    if (c == '+') break;
                    index++;
                }

                var rootName = name.Substring(0, index);
                // Level is the number of characters from the first '+' onward, plus one. For
                // example, "Slayer++" has index 6 and length 8, giving level 3 and type name
                // "Slayer3". "Slayer" gives level 1 and keeps the bare root. Any character after
                // the '+' counts toward the level, not only further pluses.
                var level = name.Length - index + 1;

                var typeName = rootName + (level <= 1 ? "" : level.ToString());
                GameManager.Ins.AchievementLister.TypeName2Name[typeName] = name;
            }
        }
    }
}
