using System;
using System.IO;
using AndroidExtraPad;
using RimWorld;
using Verse;
using Xunit;

// One class: the stand-in's databases are static, as the game's are.
public class PadTests
{
    static readonly StringWriter log = new StringWriter();
    static readonly string loaded;
    readonly Map map = new Map();

    static PadTests()
    {
        Console.SetOut(log);
        Program.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        loaded = log.ToString();
    }

    Building Pad(string defName = "ChjDroidHibernationPad") => (Building)GenSpawn.Spawn(Program.Make(defName), map);

    [Fact]
    public void LoadLogsTheLineBuildsThePadWithItsCompAndLoadsTheTexts()
    {
        Assert.Contains("Android Extra Pad mod loaded successfully!", loaded);
        Assert.IsType<CompAssignableToDroid_HibernationPad>(Pad().GetComp<CompAssignableToPawn>());
        Assert.Equal("Hibernate all", "Label_Droid_Hibernate_All".Translate());
    }
}
