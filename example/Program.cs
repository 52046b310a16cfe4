// Does the game's part: loads the mod folder, spawns pawns and pads, presses the buttons.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse;

public static class Program
{
    /// <summary>
    /// Keyed texts load before the mod's startup static constructors run, so any Translate call
    /// inside them finds its text. Each child of a Keyed file's root becomes one entry under its
    /// element name, and a later file overwrites a repeated key.
    /// </summary>
    public static void Load(string root)
    {
        foreach (string file in Directory.GetFiles(root + "/Languages/English/Keyed"))
            foreach (XElement text in XDocument.Load(file).Root.Elements())
                Translator.keyed[text.Name.LocalName] = text.Value;
        var mod = System.Reflection.Assembly.Load("AndroidExtraPad");
        foreach (Type type in mod.GetTypes().Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute), false)))
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        // Only defName and compClass are read; compClass resolves in the mod's assembly with
        // throwOnError set, so an unknown name throws.
        foreach (string file in Directory.GetFiles(root + "/Defs", "*.xml", SearchOption.AllDirectories))
            foreach (XElement def in XDocument.Load(file).Root.Elements("ThingDef"))
                DefDatabase<ThingDef>.Add(new ThingDef
                {
                    defName = (string)def.Element("defName"),
                    comps = def.Descendants("compClass").Select(c => new CompProperties { compClass = mod.GetType(c.Value, true) }).ToList()
                });
        // In the game the droid mods bring these rest jobs; here they stand in for them.
        DefDatabase<JobDef>.Add(new JobDef { defName = "ChJDroidHibernate" });
        DefDatabase<JobDef>.Add(new JobDef { defName = "Hibernate" });
    }

    public static CompAssignableToPawn MakePad(string defName, Map map)
    {
        var building = new Building { def = DefDatabase<ThingDef>.GetNamed(defName) };
        // One new comp per CompProperties, in the def's order, each given its parent before the
        // spawn.
        building.comps = building.def.comps.Select(props => (ThingComp)Activator.CreateInstance(props.compClass)).ToList();
        building.comps.ForEach(comp => comp.parent = building);
        GenSpawn.Spawn(building, map);
        return building.GetComp<CompAssignableToPawn>();
    }

    /// <summary>
    /// The suffix counts all free colonists already on the map, of any race: ChjDroid then Human
    /// give ChjDroid0 and Human1.
    /// </summary>
    public static Pawn Colonist(string race, Map map) => (Pawn)GenSpawn.Spawn(
        new Pawn { def = new ThingDef { defName = race }, label = race + map.mapPawns.FreeColonists.Count }, map);

    public static bool Press(CompAssignableToPawn pad, string descKey)
    {
        // Translate gives back the key when no text is loaded, so then the raw key is matched;
        // only the first match runs.
        var button = pad.CompGetGizmosExtra().Cast<Command_Action>().FirstOrDefault(b => b.defaultDesc == descKey.Translate());
        button?.action();
        return button != null;
    }

    public static CompAssignableToPawn OpenOwnerDialog(CompAssignableToPawn pad)
    {
        Press(pad, "HiberationSpotSetOwnerDesc");
        // Relies on the button's action having pushed the owner dialog as the newest window.
        return ((Dialog_AssignBuildingOwner)Find.WindowStack.Last()).assignable;
    }

    static void Main(string[] races)
    {
        Load(".");
        var map = new Map();
        var pawns = races.Select(race => Colonist(race, map)).ToArray();
        var pads = pawns.Select(p => MakePad("ChjDroidHibernationPad", map)).ToArray();
        for (int i = 0; i < pads.Length; i++)
        {
            var dialog = OpenOwnerDialog(pads[i]);
            var candidates = dialog.AssigningCandidates.ToList();
            Console.WriteLine("Candidates: " + string.Join(", ", candidates.Select(p => p.Label)));
            // Pad i is offered only pawn i, and only if it is listed as a candidate.
            if (candidates.Contains(pawns[i])) dialog.TryAssignPawn(pawns[i]);
            Console.WriteLine($"Pad {i}: {pads[i].CompInspectStringExtra()}; buttons: "
                + string.Join(", ", pads[i].CompGetGizmosExtra().Cast<Command_Action>().Select(b => b.defaultLabel)));
        }
        // Buttons are pressed on pad 0 only; a desc with no button there prints nothing, and the
        // pad index is -1 when a pawn's job target is none of the pads.
        foreach (string desc in new[] { "Desc_Droid_Hibernate", "Desc_Droid_Hibernate_All" })
            if (Press(pads[0], desc))
                foreach (Pawn pawn in pawns)
                    Console.WriteLine($"{desc}: {pawn.Label} on {pawn.CurJobDef?.defName ?? "none"}, pad {Array.FindIndex(pads, pad => pad.parent == pawn.jobs.curJob?.targetA)}");
    }
}
