/*
 * Tests the game's rules one at a time, outside a full round: how NextPuzzle chooses and counts
 * puzzles, the puzzle-pack XML parser, the state machine's order of enter, update and exit calls,
 * and how a puzzle model builds, recolours, spins, completes and falls apart. The model tests take
 * Puzzle1 from the starter Things bundle and call the model's step methods directly, looping until
 * each returns true.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : GameTest
{
    [Fact]
    public void NextPuzzle_RandomSidesPickACategory_Random2DoublesThePoints_FiveToADifficulty_AndPoolsRefill()
    {
        Title();
        CreationaryMain.CurrentPuzzle = 0;
        CreationaryMain.CurrentDifficulty = 1;
        foreach (string side in new[] { "Random2", "Random" })
        {
            // NextPuzzle returns the pack and puzzle number joined by an underscore, such as 0_2.
            string[] puzzle = CreationaryMain.NextPuzzle(side).Split('_');
            Assert.Contains(CreationaryMain.CurrentCategory, CreationaryMain.CATEGORIES);
            Assert.Contains(puzzle[1], (string[])CreationaryMain.PuzzleLists[int.Parse(puzzle[0])].lists[CreationaryMain.CurrentCategory]);
            Assert.Equal(side == "Random2" ? 2 : 1, CreationaryMain.POINT_MULTIPLIER);
        }
        CreationaryMain.SetupPuzzles();
        // Of ten draws, each run of five must be the same five puzzles in any order, so the pool
        // refills once it is emptied.
        List<string> drawn = Enumerable.Range(0, 10).Select(i => CreationaryMain.NextPuzzle("Things")).ToList();
        Assert.Equal("Things", CreationaryMain.CurrentCategory);
        Assert.Equal(new[] { "0_1", "0_2", "0_3", "1_1", "1_2" }, drawn.Take(5).OrderBy(p => p));
        Assert.Equal(new[] { "0_1", "0_2", "0_3", "1_1", "1_2" }, drawn.Skip(5).OrderBy(p => p));
        // The two random draws count too: twelve draws from puzzle 0 of difficulty 1, at five to a
        // difficulty, leave puzzle 2 of difficulty 3.
        Assert.Equal(2, CreationaryMain.CurrentPuzzle);
        Assert.Equal(3, CreationaryMain.CurrentDifficulty);
    }

    [Fact]
    public void XMLParser_ReadsEachPackTagsAttributes()
    {
        System.Collections.Hashtable[] packs = new XMLParser().ParseString(Levels.PackList());
        Assert.Equal(2, packs.Length);
        // Each attribute becomes a key, so a category attribute such as Nature keeps its comma
        // list as one string.
        Assert.Equal("10,11,12", packs[0]["Nature"]);
        Assert.Equal("PackExpansion_", packs[1]["filename"]);
        Assert.Empty(new XMLParser().ParseString("<?xml version=\"1.0\"?>\n<puzzlepacks>\n</puzzlepacks>"));

        // Two spaces between attributes still parse.
        packs = new XMLParser().ParseString("<?xml version=\"1.0\"?>\n<puzzlepacks><puzzlepack id=\"0\"  name=\"Big Pack\" filename=\"PackBig_\"/></puzzlepacks>");
        Assert.Single(packs);
        Assert.Equal("Big Pack", packs[0]["name"]);
        Assert.Equal("PackBig_", packs[0]["filename"]);
    }

    [Fact]
    public void FSMManager_EntersOnTheNextUpdate_KeepsThePreviousState_AndFallsBackToTheDefault()
    {
        List<string> log = new List<string>();
        FSMManager fsm = new FSMManager();
        Assert.True(fsm.addState(1, "one", () => log.Add("enter 1"), dt => log.Add("update " + dt), () => log.Add("exit 1")));
        Assert.False(fsm.addState(1, "again", null, null, null));
        fsm.addState(2, "two", () => log.Add("enter 2"), null, null);
        Assert.Equal(-1, fsm.getPreviousStateId());
        fsm.gotoState(1);
        // A state is entered on the update after gotoState, and that update runs no state update:
        // 5 is not logged, but 7 is.
        fsm.update(5);
        fsm.update(7);
        fsm.gotoState(2, "next");
        // Leaving runs exit 1 and then enter 2, and 9 is not logged.
        fsm.update(9);
        Assert.Equal(new[] { "enter 1", "update 7", "exit 1", "enter 2" }, log);
        Assert.Equal(1, fsm.getPreviousStateId());
        // An unknown id falls back to state 0, and the state just left is still recorded as
        // previous.
        fsm.gotoState(42);
        fsm.update(1);
        Assert.Equal(0, fsm.getCurrentStateId());
        Assert.Equal(2, fsm.getPreviousStateId());
    }

    static CreationaryModel Model()
    {
        Title();
        GameObject copy = (GameObject)Object.Instantiate(Engine.bundleServer("PackStarter_Things.unity3d").Load("Puzzle1"));
        Levels.Run(Levels.FRAME);
        return copy.GetComponent<CreationaryModel>();
    }

    static Transform[] Bricks(CreationaryModel model)
    {
        // The bricks are the children of the model's first child.
        return model.transform.GetChild(0).Cast<Transform>().ToArray();
    }

    [Fact]
    public void Model_BuildsTheLowestPiecesFirst_AndTurnsWhileBuildingOnHard()
    {
        CreationaryModel model = Model();
        model.SetDifficulty(CreationaryModel.DIFFICULTY_HARD);
        model.BeginReassembly();
        List<string> shown = new List<string>();
        // Runs up to 400 frames, with steps of 33, and each frame records the bricks that have
        // newly become visible, in order.
        for (int frame = 0; frame < 400 && !model.ReassemblePieces(33); frame++)
        {
            shown.AddRange(Bricks(model).Where(b => b.renderer.enabled && !shown.Contains(b.name)).Select(b => b.name));
            Levels.Run(Levels.FRAME);
        }
        Assert.True(model.isComplete());
        // Lowest first puts Brick 6 first and Brick 1 last, and the first child ends at y 2.
        Assert.Equal(new[] { "Brick 6", "Brick 5", "Brick 4", "Brick 3", "Brick 2", "Brick 1" }, shown);
        Assert.True(Bricks(model)[0].localPosition == new Vector3(0, 2, 0));
        // A w below 0.999 shows that the model turned while building on hard.
        Assert.True(model.transform.GetChild(0).localRotation.w < 0.999f);
    }

    [Fact]
    public void Model_RecoloursOnMediumOnly_AndTheSpinRestoresTheColours()
    {
        CreationaryModel model = Model();
        Transform[] bricks = Bricks(model);
        model.SetDifficulty(CreationaryModel.DIFFICULTY_EASY);
        Assert.Equal(model.variableMaterial, bricks[0].renderer.material);
        model.SetDifficulty(CreationaryModel.DIFFICULTY_MEDIUM);
        // Medium swaps the variable material, while the brick named Fixed keeps its own.
        Assert.NotEqual(model.variableMaterial, bricks[0].renderer.material);
        Assert.Equal("Fixed", bricks[1].renderer.material.name);

        model.BeginSpin();
        // Starting the spin restores the variable material.
        Assert.Equal(model.variableMaterial, bricks[0].renderer.material);
        Assert.False(model.SpinModel(33));
        Levels.Run(1.1f);
        int calls = 0;
        while (!model.SpinModel(100)) calls++;
        // After the first 1.1 seconds, steps of 100 take ten false calls before the spin reports
        // done.
        Assert.Equal(10, calls);
    }

    [Fact]
    public void Model_CompletesAfterHalfASecond_WithTheMusicOff()
    {
        CreationaryModel model = Model();
        CreationaryMain.musicOn = false;
        model.BeginReassembly();
        Levels.Run(1);
        model.BeginCompleteModel();
        // Right after the call no brick is shown and completion is not yet reported.
        Assert.False(model.CompleteModel(33));
        Assert.All(Bricks(model), b => Assert.False(b.renderer.enabled));
        Assert.True(Levels.RunUntil(() => model.CompleteModel(33), 1.5f));
    }

    [Fact]
    public void Model_DisassemblyDropsEveryPieceFifteenBelow()
    {
        CreationaryModel model = Model();
        model.BeginDisassembly();
        Assert.False(model.DisassemblePieces(33));
        Levels.Run(1.1f);
        for (int frame = 0; frame < 200 && !model.DisassemblePieces(33); frame++) Levels.Run(Levels.FRAME);
        // Each brick rests at (5 − i) × 0.4, so index 0, resting at 2.0, must end at −13, and
        // index 5, resting at 0, at −15.
        Assert.All(Bricks(model).Select((b, i) => b.localPosition.y - (5 - i) * 0.4f), drop => Assert.Equal(-15f, drop, 3));
    }
}
