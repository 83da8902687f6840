using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Lean.Localization;
using Tool.Database;
using Xunit;

// The tables the jobs rest on: a class named by a row is only reachable through it (Type.GetType on the game's
// assembly), and a unit is handled through its Lv1 row (UnitData.GetDataLV1, the pools) with its levels in order.
public class DataTests
{
    [Fact]
    public void RowsNameExistingClassesAndUnitsStartAtLv1() => Isolated.Run(() =>
    {
        using var s = new Session();
        // as Type.GetType finds them from the game's own assembly
        Func<string, bool> exists = path => string.IsNullOrEmpty(path) || typeof(Launcher).Assembly.GetType(path.GetNameWithPath()) != null;

        Assert.All(DataShipUnitManager.Instance().GetDataList(), d => Assert.True(exists(d.SkillPath), d.ID + " " + d.SkillPath));
        Assert.All(DataTreasureManager.Instance().GetDataList(), d => Assert.True(exists(d.SkillPath), d.ID + " " + d.SkillPath));
        Assert.All(DataTalentManager.Instance().GetDataList(), d => Assert.True(exists(d.SkillPath), d.ID + " " + d.SkillPath));
        Assert.All(DataPilotManager.Instance().GetDataList(), d => Assert.True(exists(d.PilotMonologue), d.ID + " " + d.PilotMonologue));
        Assert.All(DataBattleEventManager.Instance().GetDataList(), d => Assert.True(exists(d.SkillPath), d.ID + " " + d.SkillPath));
        Assert.All(DataEncounterEventsManager.Instance().GetDataList(), d =>
            Assert.True(exists(d.OptionScript1) && exists(d.OptionScript2) && exists(d.OptionScript3), d.ID.ToString()));
        Assert.All(DataEnemyShipManager.Instance().GetDataList(), d =>
        {
            // A missing asset fails the same way as a controller that names no class.
            EnemyShipAsset ship = Singleton<ResourcesManager>.Instance().Load<EnemyShipAsset>(d.ShipDataPath);
            Assert.True(ship != null && exists(ship.controller), d.ID + " " + d.ShipDataPath);
        });

        foreach (var unit in DataShipUnitManager.Instance().GetDataList().GroupBy(d => d.ID))
        {
            // One ID's levels must run 1..n in order, e.g. 1, 2, 3; a gap, a duplicate or a wrong
            // order fails.
            Assert.True(unit.Select(d => d.Lv).SequenceEqual(Enumerable.Range(1, unit.Count())), "unit " + unit.Key);
        }
    });

    // The settings' two languages: every English phrase has its Chinese line, in the same order, with the tokens the
    // code fills in and the tags the views show, and Chinese has no phrase that English lacks.
    [Fact]
    public void EveryPhraseHasItsChineseLine() => Isolated.Run(() =>
    {
        using var s = new Session();
        List<KeyValuePair<string, string>> english = Phrases("English"), chinese = Phrases("Chinese");
        // Keys are compared as ordered sequences, so an extra, missing or reordered phrase fails.
        Assert.Equal(english.Select(p => p.Key), chinese.Select(p => p.Key));
        Regex tokens = new Regex(@"\{\d+\}|<[^>]*>");
        // {n} tokens and <...> tags are sorted ordinally, so their order may differ between
        // languages but their count may not: "{0} <b>" matches "<b> {0}".
        Func<string, string> marks = text => string.Join(" ", tokens.Matches(text).Select(m => m.Value).OrderBy(m => m, StringComparer.Ordinal));
        Assert.All(english.Zip(chinese), p => Assert.True(marks(p.First.Value) == marks(p.Second.Value), p.First.Key));
    });

    private static List<KeyValuePair<string, string>> Phrases(string language)
    {
        // The language is switched globally before reading, so the two lists must be built one
        // after the other.
        LeanLocalization.SetCurrentLanguageAll(language);
        return LeanLocalization.CurrentTranslations.Select(p => new KeyValuePair<string, string>(p.Key, (string)p.Value.Data)).ToList();
    }
}
