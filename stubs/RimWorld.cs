// Stands in for the game's RimWorld types, which are not here: only what the mod, the example and the tests call.
using System.Collections.Generic;
using Verse;

namespace RimWorld
{
    public struct AcceptanceReport
    {
        public bool Accepted;
        public static implicit operator AcceptanceReport(bool accepted) => new AcceptanceReport { Accepted = accepted };
    }

    public class CompAssignableToPawn : ThingComp
    {
        protected List<Pawn> assignedPawns = new List<Pawn>();
        public IEnumerable<Pawn> AssignedPawns => assignedPawns;
        public List<Pawn> AssignedPawnsForReading => assignedPawns;
        public virtual IEnumerable<Pawn> AssigningCandidates => parent.Map.mapPawns.FreeColonists;
        public virtual AcceptanceReport CanAssignTo(Pawn pawn) => true;
        public virtual bool AssignedAnything(Pawn pawn) => assignedPawns.Contains(pawn);
        public virtual void TryAssignPawn(Pawn pawn) => ForceAddPawn(pawn);
        public virtual void TryUnassignPawn(Pawn pawn, bool sort = true) => ForceRemovePawn(pawn);
        public void ForceAddPawn(Pawn pawn)
        {
            if (!assignedPawns.Contains(pawn)) assignedPawns.Add(pawn);
        }
        public void ForceRemovePawn(Pawn pawn) => assignedPawns.Remove(pawn);
        protected virtual bool ShouldShowAssignmentGizmo() => true;
        protected virtual string GetAssignmentGizmoLabel() => "CommandThingSetOwnerLabel".Translate();
        protected virtual string GetAssignmentGizmoDesc() => "CommandThingSetOwnerDesc".Translate();
    }

    public class Pawn_Ownership
    {
        readonly Pawn pawn;
        public Pawn_Ownership(Pawn pawn) { this.pawn = pawn; }
        public Building AssignedMeditationSpot { get; private set; }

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

    public static class KeyBindingDefOf { public static KeyBindingDef Misc3 = new KeyBindingDef { defName = "Misc3" }; }

    public class Dialog_AssignBuildingOwner : Window
    {
        public CompAssignableToPawn assignable;
        public Dialog_AssignBuildingOwner(CompAssignableToPawn assignable) { this.assignable = assignable; }
    }
}
