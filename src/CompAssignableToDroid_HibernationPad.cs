/*
 * Lets a hibernation pad be assigned to a colonist whose race def name is in either allow list,
 * then orders that pawn, or every pad's pawn, to hibernate on it. Ownership is stored on the pawn
 * as its meditation spot: assigning claims the pad as that spot. On reload, any assigned pawn
 * whose meditation spot points elsewhere is dropped. The hibernate-all gizmo reaches other pads by
 * sending a tagged signal, and each pad's comp answers by ordering its own first assigned pawn.
 */
using System.Collections.Generic;
using Verse;
using RimWorld;
using System.Linq;
using Verse.AI;
using UnityEngine;

namespace AndroidExtraPad
{
    public class CompAssignableToDroid_HibernationPad : CompAssignableToPawn
    {
        /// <summary>
        /// Race def names that get the ChJDroidHibernate job; candidate listing and gizmo display
        /// also check this list.
        /// </summary>
        private List<string> allowedDroidDefNames = new List<string>
        {
            "ChjDroid",
            "ChjBattleDroid"
        };

        /// <summary>
        /// Race def names that get the Hibernate job instead; apart from the job, they are handled
        /// like the list above.
        /// </summary>
        private List<string> allowedSkynetNames = new List<string>
        {
            "SkynetAgent",
            "SkynetInfiltrator",
            "SkynetPrototypeTX"
        };
        protected override string GetAssignmentGizmoDesc()
        {
            return "HiberationSpotSetOwnerDesc".Translate();
        }

        public override IEnumerable<Pawn> AssigningCandidates
        {
            get
            {
                // Map is only reachable while spawned, so an unspawned pad offers nobody.
                if (!this.parent.Spawned)
                {
                    return Enumerable.Empty<Pawn>();
                }
                // Example: of three matching colonists, those CanAssignTo accepts sort first and
                // rejected ones come after, so assignable pawns head the dialog list.
                return from p in this.parent.Map.mapPawns.FreeColonists
                       where allowedDroidDefNames.Contains(p.def.defName) || allowedSkynetNames.Contains(p.def.defName)
                       orderby CanAssignTo(p).Accepted descending
                       select p;
            }
        }

        public override string CompInspectStringExtra()
        {
            if (base.AssignedPawnsForReading.Count == 0)
            {
                return "Owner".Translate() + ": " + "Nobody".Translate();
            }
            if (base.AssignedPawnsForReading.Count == 1)
            {
                return "Owner".Translate() + ": " + base.AssignedPawnsForReading[0].Label;
            }
            // With two or more owners, no owner line is shown.
            return "";
        }
        public override bool AssignedAnything(Pawn pawn)
        {
            // True for any claimed meditation spot, not just this pad, because the pad lives in
            // that same slot.
            return pawn.ownership.AssignedMeditationSpot != null;
        }

        public override void TryAssignPawn(Pawn pawn)
        {
            // The pad is stored in the pawn's meditation-spot slot, which AssignedAnything and
            // PostExposeData read back.
            pawn.ownership.ClaimMeditationSpot((Building)this.parent);
        }

        public override void TryUnassignPawn(Pawn pawn, bool sort = true)
        {
            // Clears the pawn's meditation spot, which is this pad for a pawn assigned here.
            pawn.ownership.UnclaimMeditationSpot();
        }

        public override void PostExposeData()
        {
            base.PostExposeData();
            // Pawn references are resolved by PostLoadInit, so only then can ownership be
            // compared; entries whose meditation spot is not this pad are removed so both sides
            // agree.
            if (Scribe.mode == LoadSaveMode.PostLoadInit &&
                this.assignedPawns.RemoveAll(x => x.ownership.AssignedMeditationSpot != this.parent) > 0)
            {
                Log.Warning($"{this.parent.ToStringSafe()} had pawns assigned that don't have it as an assigned hibernation pad. Removing.");
            }
        }
        public override IEnumerable<Gizmo> CompGetGizmosExtra()
        {
            if (this.ShouldShowAssignmentGizmo())
            {
                yield return new Command_Action
                {
                    defaultLabel = this.GetAssignmentGizmoLabel(),
                    icon = ContentFinder<Texture2D>.Get("UI/Commands/AssignOwner"),
                    defaultDesc = this.GetAssignmentGizmoDesc(),
                    action = delegate ()
                    {
                        Find.WindowStack.Add(new Dialog_AssignBuildingOwner(this));
                    },
                    hotKey = KeyBindingDefOf.Misc3
                };
            }

            if (!this.AssignedPawns.EnumerableNullOrEmpty())
            {
                // Only the first assigned pawn is considered, and the button appears only if its
                // race is in either list.
                var droid = this.AssignedPawns.First();

                if (allowedDroidDefNames.Contains(droid.def.defName) || allowedSkynetNames.Contains(droid.def.defName))
                {
                    yield return new Command_Action
                    {
                        defaultLabel = "Label_Droid_Hibernate".Translate(),
                        defaultDesc = "Desc_Droid_Hibernate".Translate(),
                        icon = ContentFinder<Texture2D>.Get("UI/Commands/UI_Hibernate", true),
                        action = Button_CallDroidForHibernate
                    };
                }
            }

            // Shown on every pad whatever its owner, since it acts on all pads.
            yield return new Command_Action
            {
                defaultLabel = "Label_Droid_Hibernate_All".Translate(),
                defaultDesc = "Desc_Droid_Hibernate_All".Translate(),
                icon = ContentFinder<Texture2D>.Get("UI/Commands/UI_Hibernate_All", true),
                action = Button_CallAllDroidsForHibernate
            };
        }
        void Button_CallDroidForHibernate()
        {
            if (!this.AssignedPawns.EnumerableNullOrEmpty())
            {
                // Both list checks run, but a def name in only one list starts only one job.
                var droid = this.AssignedPawns.First();

                if (allowedDroidDefNames.Contains(droid.def.defName))
                {
                    // GetNamed with true logs an error and returns null when the def is missing.
                    JobDef hibernateJobDef = DefDatabase<JobDef>.GetNamed("ChJDroidHibernate", true);
                    if (droid != null && hibernateJobDef != null)
                    {
                        // Skipping a pawn already on the job avoids restarting it each time the
                        // button or signal fires.
                        if (droid.CurJobDef != hibernateJobDef)
                        {
                            droid.jobs.StopAll();
                            // The job targets the pawn's meditation spot, which is this pad while
                            // the assignment holds.
                            droid.jobs.TryTakeOrderedJob(new Job(hibernateJobDef, droid.ownership.AssignedMeditationSpot), JobTag.Misc);
                        }
                    }
                }

                if (allowedSkynetNames.Contains(droid.def.defName))
                {
                    var hibernateSkynetJobDef = DefDatabase<JobDef>.GetNamed("Hibernate", true);
                    if (droid != null && hibernateSkynetJobDef != null)
                    {
                        if (droid.CurJobDef != hibernateSkynetJobDef)
                        {
                            droid.jobs.StopAll();
                            droid.jobs.TryTakeOrderedJob(new Job(hibernateSkynetJobDef, droid.ownership.AssignedMeditationSpot), JobTag.Misc);
                        }
                    }
                }
            }
        }

        public void Notify_DroidForHibernate()
        {
            Button_CallDroidForHibernate();
        }

        public override void Notify_SignalReceived(Signal signal)
        {
            // Must match the tag set in Button_CallAllDroidsForHibernate; any other signal is
            // ignored.
            if (signal.tag == "hibernateAssignetDroid")
            {
                this.Notify_DroidForHibernate();
            }
        }

        void Button_CallAllDroidsForHibernate()
        {
            Signal signal = default(Signal);
            signal.tag = "hibernateAssignetDroid";
            // Matching is by def name, so every colonist pad of that def on this map is signalled,
            // this one included, and each reaches its comp's Notify_SignalReceived.
            foreach (var building in this.parent.Map.listerBuildings.allBuildingsColonist.FindAll(FindHibernationPad))
            {
                building.Notify_SignalReceived(signal);
            }
        }

        static bool FindHibernationPad(Building building)
        {
            // Exact def name match; buildings of any other def are not signalled.
            return building.def.defName == "ChjDroidHibernationPad";
        }

    }
}
