/*
 * Drives the hibernation pad through Program's helpers. The static constructor runs once for the
 * class and redirects console output into one shared StringWriter before loading the mod, so the
 * line the mod logs at startup is captured. The defs, keyed texts and that log are shared by every
 * test, and the log only grows, so checks on it use Contains. The map is an instance field and
 * xUnit builds a new instance per test, so each test spawns its pawns and pads on an empty map.
 */
using System;
using System.IO;
using System.Linq;
using AndroidExtraPad;
using RimWorld;
using Verse;
using Xunit;

public class PadTests
{
    static readonly StringWriter log = new StringWriter();
    readonly Map map = new Map();

    static PadTests()
    {
        Console.SetOut(log);
        // The path is four folders above the test binary's folder.
        Program.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
    }

    CompAssignableToPawn Pad(string defName = "ChjDroidHibernationPad") => Program.MakePad(defName, map);

    Pawn Owner(string race, CompAssignableToPawn pad)
    {
        Pawn pawn = Program.Colonist(race, map);
        pad.TryAssignPawn(pawn);
        return pawn;
    }

    [Fact]
    public void LoadLogsTheLineAndBuildsThePadWithItsCompAndTexts()
    {
        Assert.Contains("Android Extra Pad mod loaded successfully!", log.ToString());
        Assert.IsType<CompAssignableToDroid_HibernationPad>(Pad());
        Assert.Equal("Hibernate all", "Label_Droid_Hibernate_All".Translate());
    }

    [Fact]
    public void OwnerDialogListsFreeRobotsOnlyAndAssigningClaimsThePad()
    {
        Pawn droid = Program.Colonist("ChjDroid", map), agent = Program.Colonist("SkynetAgent", map);
        Program.Colonist("Human", map);
        var pad = Pad();
        var dialog = Program.OpenOwnerDialog(pad);
        Assert.Equal(new[] { droid, agent }, dialog.AssigningCandidates);
        // A pad whose building is not spawned lists no candidates.
        Assert.Empty(new CompAssignableToDroid_HibernationPad { parent = new Building() }.AssigningCandidates);
        dialog.TryAssignPawn(droid);
        Assert.Equal(new[] { droid }, pad.AssignedPawns);
        // A second, fresh pad still reports the droid, so AssignedAnything answers whether the
        // pawn owns any pad, not this one.
        Assert.True(Pad().AssignedAnything(droid));
        dialog.TryUnassignPawn(droid);
        Assert.Empty(pad.AssignedPawns);
        Assert.False(Pad().AssignedAnything(droid));
    }

    [Fact]
    public void InspectShowsNobodyTheOwnerOrNothingForTwo()
    {
        var pad = Pad();
        Assert.Equal("Owner: Nobody", pad.CompInspectStringExtra());
        Assert.Equal("Owner: " + Owner("ChjDroid", pad).Label, pad.CompInspectStringExtra());
        Owner("ChjDroid", pad);
        Assert.Equal("", pad.CompInspectStringExtra());
    }

    [Fact]
    public void PostLoadInitDropsOwnersClaimingAnotherPadWithAWarning()
    {
        var pad = Pad();
        Pawn droid = Owner("ChjDroid", pad);
        // ForceAddPawn skips the assignment rules, leaving the agent owner of two pads for the
        // post-load check to drop.
        pad.ForceAddPawn(Owner("SkynetAgent", Pad()));
        Scribe.mode = LoadSaveMode.PostLoadInit;
        pad.PostExposeData();
        Assert.Equal(new[] { droid }, pad.AssignedPawns);
        Assert.Contains("as an assigned hibernation pad", log.ToString());
    }

    [Fact]
    public void HibernateOrdersTheOwnerToRestOnItsPadWithoutRestarting()
    {
        var pad = Pad();
        Pawn droid = Owner("ChjDroid", pad);
        Assert.False(Program.Press(Pad(), "Desc_Droid_Hibernate"));
        Program.Press(pad, "Desc_Droid_Hibernate");
        var job = droid.jobs.curJob;
        Program.Press(pad, "Desc_Droid_Hibernate");
        Assert.Same(job, droid.jobs.curJob);
        Assert.Equal(("ChJDroidHibernate", pad.parent), (job.def.defName, job.targetA));
    }

    [Fact]
    public void HibernateAllOrdersEachOwnerToItsListsJobOnPadsOfItsDefOnly()
    {
        // OtherPad shares the pad's comp list, so its pads are the same kind under another def,
        // and their owner gets no job.
        DefDatabase<ThingDef>.Add(new ThingDef { defName = "OtherPad", comps = Pad().parent.def.comps });
        var pad = Pad();
        Pawn[] owners = { Owner("ChjDroid", pad), Owner("SkynetAgent", Pad()), Owner("ChjDroid", Pad("OtherPad")) };
        Program.Press(pad, "Desc_Droid_Hibernate_All");
        Assert.Equal(new[] { "ChJDroidHibernate", "Hibernate", null }, owners.Select(p => p.CurJobDef?.defName));
    }
}
