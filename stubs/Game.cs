// Stands in for the game's types, which are not here: only the members that are called.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.AI;

namespace UnityEngine
{
    public class Texture2D { public string name; }
}

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute { }

    public static class Log
    {
        public static void Message(string text) => Console.WriteLine(text);
        /// <summary>
        /// Warning and Error only print to the console like Message in this stub, where the game's
        /// log records them as warnings and errors.
        /// </summary>
        public static void Warning(string text) => Message(text);
        public static void Error(string text) => Message(text);
    }

    public class Def { public string defName, label; }
    public class ThingDef : Def { public List<CompProperties> comps = new List<CompProperties>(); }
    public class CompProperties { public Type compClass; }
    public class JobDef : Def { }
    public class KeyBindingDef : Def { }

    public static class DefDatabase<T> where T : Def
    {
        static readonly Dictionary<string, T> defs = new Dictionary<string, T>();
        public static void Add(T def) => defs[def.defName] = def;
        public static T GetNamed(string defName, bool errorOnFail = true)
        {
            if (defs.TryGetValue(defName, out T def)) return def;
            if (errorOnFail) Log.Error($"Failed to find {typeof(T).Name} named {defName}");
            return null;
        }
    }

    public static class Translator
    {
        public static readonly Dictionary<string, string> keyed = new Dictionary<string, string>();
        public static string Translate(this string key) => keyed.TryGetValue(key, out string text) ? text : key;
    }

    public static class Gen
    {
        public static bool EnumerableNullOrEmpty<T>(this IEnumerable<T> list) => list == null || !list.Any();
        public static string ToStringSafe<T>(this T obj) => obj?.ToString() ?? "null";
    }

    public struct Signal { public string tag; }
    public enum LoadSaveMode { Inactive, PostLoadInit }
    public static class Scribe { public static LoadSaveMode mode; }

    public class Thing
    {
        public ThingDef def;
        public Map Map;
        public bool Spawned => Map != null;
        public virtual string Label => def.label;
        public virtual void Notify_SignalReceived(Signal signal) { }
    }

    public class ThingWithComps : Thing
    {
        public List<ThingComp> comps = new List<ThingComp>();
        public T GetComp<T>() where T : ThingComp => comps.OfType<T>().FirstOrDefault();
        public override void Notify_SignalReceived(Signal signal) => comps.ForEach(comp => comp.Notify_SignalReceived(signal));
    }

    public class Building : ThingWithComps { }

    public class ThingComp
    {
        public ThingWithComps parent;
        public virtual string CompInspectStringExtra() => null;
        public virtual IEnumerable<Gizmo> CompGetGizmosExtra() => Enumerable.Empty<Gizmo>();
        public virtual void PostExposeData() { }
        public virtual void Notify_SignalReceived(Signal signal) { }
    }

    public class Pawn : ThingWithComps
    {
        public string label;
        public Pawn_Ownership ownership;
        public Pawn_JobTracker jobs = new Pawn_JobTracker();
        public Pawn() { ownership = new Pawn_Ownership(this); }
        public override string Label => label;
        public JobDef CurJobDef => jobs.curJob?.def;
    }

    public class Map { public MapPawns mapPawns = new MapPawns(); public ListerBuildings listerBuildings = new ListerBuildings(); }
    public class MapPawns { public List<Pawn> FreeColonists = new List<Pawn>(); }

    public static class GenSpawn
    {
        /// <summary>
        /// This stub only sets Map and files the thing: every pawn counts as a free colonist and
        /// every building as a colonist building, whatever its faction, unlike the game's spawn,
        /// which also places the thing on a cell and runs its spawn setup.
        /// </summary>
        public static Thing Spawn(Thing thing, Map map)
        {
            thing.Map = map;
            if (thing is Pawn pawn) map.mapPawns.FreeColonists.Add(pawn);
            else if (thing is Building building) map.listerBuildings.allBuildingsColonist.Add(building);
            return thing;
        }
    }

    public class Gizmo { }

    public class Command_Action : Gizmo
    {
        public string defaultLabel, defaultDesc;
        public Texture2D icon;
        public Action action;
        public KeyBindingDef hotKey;
    }

    public static class ContentFinder<T> where T : Texture2D, new()
    {
        /// <summary>
        /// Never fails in this stub and builds an empty texture named by the path, unlike the game,
        /// which loads the texture from its content.
        /// </summary>
        public static T Get(string itemPath, bool reportFailure = true) => new T { name = itemPath };
    }

    public class Window { }
    public class WindowStack : List<Window> { }
    public static class Find { public static WindowStack WindowStack = new WindowStack(); }
}

namespace Verse.AI
{
    public enum JobTag { Misc }

    public class Job
    {
        public JobDef def;
        public Thing targetA;
        public Job(JobDef def, Thing targetA) { this.def = def; this.targetA = targetA; }
    }

    public class Pawn_JobTracker
    {
        public Job curJob;
        public void StopAll() => curJob = null;
        /// <summary>
        /// The job just becomes current in this stub, unlike the game, which ends the current job
        /// before starting an ordered one.
        /// </summary>
        public void TryTakeOrderedJob(Job job, JobTag tag) => curJob = job;
    }
}

namespace RimWorld
{
    public struct AcceptanceReport { public bool Accepted; }

    public class CompAssignableToPawn : ThingComp
    {
        protected List<Pawn> assignedPawns = new List<Pawn>();
        public IEnumerable<Pawn> AssignedPawns => assignedPawns;
        public List<Pawn> AssignedPawnsForReading => assignedPawns;
        public virtual IEnumerable<Pawn> AssigningCandidates => null;
        public virtual AcceptanceReport CanAssignTo(Pawn pawn) => new AcceptanceReport { Accepted = true };
        public virtual bool AssignedAnything(Pawn pawn) => false;
        public virtual void TryAssignPawn(Pawn pawn) { }
        public virtual void TryUnassignPawn(Pawn pawn, bool sort = true) { }
        public void ForceAddPawn(Pawn pawn) => assignedPawns.Add(pawn);
        public void ForceRemovePawn(Pawn pawn) => assignedPawns.Remove(pawn);
        protected virtual bool ShouldShowAssignmentGizmo() => true;
        protected virtual string GetAssignmentGizmoLabel() => "CommandThingSetOwnerLabel".Translate();
        protected virtual string GetAssignmentGizmoDesc() => "";
    }

    public class Pawn_Ownership
    {
        readonly Pawn pawn;
        public Pawn_Ownership(Pawn pawn) { this.pawn = pawn; }
        public Building AssignedMeditationSpot;

        public void ClaimMeditationSpot(Building spot)
        {
            UnclaimMeditationSpot();
            spot.GetComp<CompAssignableToPawn>().ForceAddPawn(pawn);
            AssignedMeditationSpot = spot;
        }

        public void UnclaimMeditationSpot()
        {
            AssignedMeditationSpot?.GetComp<CompAssignableToPawn>().ForceRemovePawn(pawn);
            AssignedMeditationSpot = null;
        }
    }

    public class ListerBuildings { public List<Building> allBuildingsColonist = new List<Building>(); }
    public static class KeyBindingDefOf { public static KeyBindingDef Misc3 = new KeyBindingDef(); }

    public class Dialog_AssignBuildingOwner : Window
    {
        public CompAssignableToPawn assignable;
        public Dialog_AssignBuildingOwner(CompAssignableToPawn assignable) { this.assignable = assignable; }
    }
}
