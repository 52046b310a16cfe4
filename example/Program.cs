// Does the game's part: loads the mod folder, spawns pawns and pads, presses the buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse;

public static class Program
{
    public static void Load(string root)
    {
        foreach (string file in Directory.GetFiles(root + "/Languages/English/Keyed"))
            foreach (XElement text in XDocument.Load(file).Root.Elements())
                Translator.keyed[text.Name.LocalName] = text.Value;
        Assembly mod = Assembly.Load("AndroidExtraPad");
        foreach (Type type in mod.GetTypes().Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        foreach (string file in Directory.GetFiles(root + "/Defs", "*.xml", SearchOption.AllDirectories))
            foreach (XElement def in XDocument.Load(file).Root.Elements("ThingDef"))
                DefDatabase<ThingDef>.Add(new ThingDef
                {
                    defName = (string)def.Element("defName"),
                    label = (string)def.Element("label"),
                    comps = def.Descendants("compClass").Select(c => new CompProperties { compClass = mod.GetType(c.Value, true) }).ToList()
                });
        // In the game the droid mods bring these rest jobs; here they stand in for them.
        DefDatabase<JobDef>.Add(new JobDef { defName = "ChJDroidHibernate" });
        DefDatabase<JobDef>.Add(new JobDef { defName = "Hibernate" });
    }

    public static Building Make(string defName)
    {
        var building = new Building { def = DefDatabase<ThingDef>.GetNamed(defName) };
        foreach (CompProperties props in building.def.comps)
        {
            var comp = (ThingComp)Activator.CreateInstance(props.compClass);
            comp.parent = building;
            building.comps.Add(comp);
        }
        return building;
    }

    public static Pawn Colonist(string race, Map map) => (Pawn)GenSpawn.Spawn(
        new Pawn { def = new ThingDef { defName = race }, label = race + map.mapPawns.FreeColonists.Count }, map);

    static IEnumerable<Command_Action> Buttons(Building pad) =>
        pad.GetComp<CompAssignableToPawn>().CompGetGizmosExtra().Cast<Command_Action>();

    public static bool Press(Building pad, string descKey)
    {
        Command_Action button = Buttons(pad).FirstOrDefault(b => b.defaultDesc == descKey.Translate());
        button?.action();
        return button != null;
    }

    static void Main(string[] races)
    {
        Load(".");
        var map = new Map();
        List<Pawn> pawns = races.Select(race => Colonist(race, map)).ToList();
        List<Building> pads = pawns.Select(p => (Building)GenSpawn.Spawn(Make("ChjDroidHibernationPad"), map)).ToList();
        for (int i = 0; i < pads.Count; i++)
        {
            Press(pads[i], "HiberationSpotSetOwnerDesc");
            CompAssignableToPawn comp = ((Dialog_AssignBuildingOwner)Find.WindowStack.windows.Last()).assignable;
            Console.WriteLine("Candidates: " + string.Join(", ", comp.AssigningCandidates.Select(p => p.Label)));
            if (comp.AssigningCandidates.Contains(pawns[i])) comp.TryAssignPawn(pawns[i]);
            Console.WriteLine($"Pad {i}: {comp.CompInspectStringExtra()}; buttons: {string.Join(", ", Buttons(pads[i]).Select(b => b.defaultLabel))}");
        }
        foreach (string desc in new[] { "Desc_Droid_Hibernate", "Desc_Droid_Hibernate_All" })
            if (Press(pads[0], desc))
                foreach (Pawn pawn in pawns)
                    Console.WriteLine($"{desc}: {pawn.Label} on " + (pawn.jobs.curJob == null ? "none" : $"{pawn.CurJobDef.defName}, pad {pads.IndexOf((Building)pawn.jobs.curJob.targetA)}"));
    }
}
