/*
 * Tracks which other conflictables this object can clash with and which of those clashes are
 * active now, raising events when either changes. Conflicts holds every registered rule, and
 * CurrentConflicts holds the ones in force. AddOneWayConflict and AddTwoWayConflict fill
 * Conflicts, and the two-way form also places a back conflict on the target. RegisterConflicts and
 * UnregisterConflicts walk Conflicts and call NotifyConflict on each target, which looks up its
 * own rule pointing back at the caller and adds or removes an entry in its CurrentConflicts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallania.PrintSchema;

namespace Vallania.Conflicts
{
    /// <summary>
    /// A conflictable is basically anything that needs a resolution.
    /// </summary>
    public class Conflictable : ObservableDisposableObject, IConflictable
    {
        /// <summary>
        /// Every rule added to this object, active or not; created on first access and nulled on
        /// dispose.
        /// </summary>
        private IList<IConflict> m_conflicts;
        /// <summary>
        /// Active rules plus entries made by NotifyConflict; a count above zero means this object
        /// is conflicted.
        /// </summary>
        private IList<IConflict> m_currentConflicts;

        /// <summary>
        /// Occurs when conflictas changed.
        /// </summary>
        public event EventHandler ConflictCountChanged;

        /// <summary>
        /// Occurs when conflicted state changed.
        /// </summary>
        public event EventHandler ConflictedStateChanged;


        /// <summary>
        /// Gets the current conflicts.
        /// </summary>
        public virtual IList<IConflict> CurrentConflicts
        {
            get { return m_currentConflicts ?? (m_currentConflicts = new List<IConflict>()); }
        }

        /// <summary>
        /// Gets the list of conflict objects.
        /// </summary>
        public virtual IList<IConflict> Conflicts
        {
            get { return m_conflicts ?? (m_conflicts = new List<IConflict>()); }
        }

        /// <summary>
        /// Adds the one way conflict.
        /// </summary>
        /// <param name="conflict">The conflict.</param>
        public virtual void AddOneWayConflict(IConflict conflict)
        {
            AddConflict(conflict, true);
        }

        /// <summary>
        /// Adds the two way conflict.
        /// </summary>
        /// <param name="conflict">The conflict.</param>
        public virtual void AddTwoWayConflict(IConflict conflict)
        {
            AddConflict(conflict, false);
        }

        /// <summary>
        /// Notifies the conflict.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="reason">The reason.</param>
        public virtual void NotifyConflict(IConflictable source, ConflictReason reason)
        {
            // This lookup uses Equals, which for Conflict compares targets, so it finds the rule
            // whose target is the notifying source; SingleOrDefault throws if two rules match.
            var conflict = Conflicts.Where(v => v.Target.Equals(source)).SingleOrDefault();
            // Active entries are matched by reference equality of target instead, so both a rule
            // and an entry created below are found.
            var currConflict = CurrentConflicts.Where(v => v.Target == source).SingleOrDefault();
            // Captured before any change so that ConflictedStateChanged fires only on a transition
            // between zero and nonzero active conflicts.
            var isConflictedBefore = CurrentConflicts.Count > 0;
            if (conflict == null)
            {
                switch (reason)
                {
                    // Example: with one active entry for the source, Lower removes it and the
                    // count drops from 1 to 0, so both events fire.
                    case ConflictReason.Lower:
                        if (currConflict != null)
                        {
                            CurrentConflicts.Remove(currConflict);
                            OnConflictCountChanged();
                            if (isConflictedBefore && CurrentConflicts.Count == 0)
                            {
                                OnConflictedStateChanged();
                            }
                        }
                        break;

                    case ConflictReason.Raise:
                        if (currConflict == null)
                        {
                            // A new PrintTicket conflict targeting the source is recorded, so a
                            // later Lower from the same source finds it and removes it by
                            // reference.
                            CurrentConflicts.Add(new Conflict(source, PrintSchemaConstrainedSetting.PrintTicket));
                            OnConflictCountChanged();
                            if (!isConflictedBefore)
                            {
                                OnConflictedStateChanged();
                            }
                        }
                        break;

                    // Unknown is rejected with InvalidOperationException rather than ignored.
                    case ConflictReason.Unknown:
                        throw new InvalidOperationException("You better know a reason!");
                }
            }
            else
            {
                switch (reason)
                {
                    case ConflictReason.Lower:
                        if (currConflict != null)
                        {
                            CurrentConflicts.Remove(currConflict);
                            OnConflictCountChanged();
                            if (isConflictedBefore && CurrentConflicts.Count == 0)
                            {
                                OnConflictedStateChanged();
                            }
                        }
                        break;

                    case ConflictReason.Raise:
                        // The rule decides whether the clash is in effect, and it is passed this
                        // object rather than the source; a false result clears any active entry
                        // instead of adding one.
                        bool isConflicted = conflict.CheckConflict(this);
                        if (isConflicted && currConflict == null)
                        {
                            CurrentConflicts.Add(conflict);
                            OnConflictCountChanged();
                            if (!isConflictedBefore)
                            {
                                OnConflictedStateChanged();
                            }
                        }
                        else if (!isConflicted && currConflict != null)
                        {
                            // The state event fires whenever the list empties, since a matched
                            // entry means the count was at least one before.
                            CurrentConflicts.Remove(currConflict);
                            OnConflictCountChanged();
                            if (CurrentConflicts.Count == 0)
                            {
                                OnConflictedStateChanged();
                            }
                        }
                        break;
                    case ConflictReason.Unknown:
                        throw new InvalidOperationException("You better know a reason!");
                }
            }
        }

        /// <summary>
        /// Called when [conflict count changed].
        /// </summary>
        protected virtual void OnConflictCountChanged()
        {
            var handler = ConflictCountChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Called when [conflicted state changed].
        /// </summary>
        protected virtual void OnConflictedStateChanged()
        {
            var handler = ConflictedStateChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Removes the conflict.
        /// </summary>
        /// <param name="conflict">The conflict.</param>
        public virtual void RemoveConflict(IConflict conflict)
        {
            // Only the rule list is changed; an entry already in CurrentConflicts stays there, and
            // no event fires.
            if (Conflicts.Contains(conflict))
                Conflicts.Remove(conflict);
        }

        /// <summary>
        /// Registers the conflicts.
        /// </summary>
        public virtual void RegisterConflicts()
        {
            // Tells each target that this object now asserts its clash, so the target can evaluate
            // its back rule and mark itself conflicted.
            foreach (var conflict in Conflicts)
                conflict.Target.NotifyConflict(this, ConflictReason.Raise);
        }

        /// <summary>
        /// Unregisters the conflicts.
        /// </summary>
        public virtual void UnregisterConflicts()
        {
            foreach (var conflict in Conflicts)
                conflict.Target.NotifyConflict(this, ConflictReason.Lower);
        }

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void DisposeResources(bool disposing)
        {
            if (disposing)
            {
                if (m_conflicts != null)
                    m_conflicts.Clear();
                if (m_currentConflicts != null)
                    m_currentConflicts.Clear();
            }
            // Nulling the fields lets the lazy getters return empty lists if the object is used
            // after disposal.
            m_conflicts = null;
            m_currentConflicts = null;
        }


        /// <summary>
        /// Adds the conflict.
        /// </summary>
        /// <param name="conflict">The conflict.</param>
        /// <param name="oneWay">if set to <c>true</c> [one way].</param>
        protected virtual void AddConflict(IConflict conflict, bool oneWay)
        {
            // A null target is refused up front because the back-conflict step and NotifyConflict
            // both dereference it.
            if (conflict == null || conflict.Target == null)
                throw new InvalidOperationException("Conflict object must be valid and point to a valid target.");

            // Contains goes through Equals, so for Conflict objects a second rule against an
            // already listed target is ignored.
            if (!Conflicts.Contains(conflict))
            {
                // If the item isn't already in the conflicts list, add it.
                if (!Conflicts.Contains(conflict))
                    Conflicts.Add(conflict);

                // If the conflict objects are device and admin, we can just add them to our
                // current conflict list as they never change.
                if (conflict.ConstraintType == PrintSchemaConstrainedSetting.DeviceSettings ||
                    conflict.ConstraintType == PrintSchemaConstrainedSetting.Admin ||
                    conflict.ConstraintType == PrintSchemaConstrainedSetting.User)
                {
                    // Nothing checks whether the entry is already active, and the state event
                    // fires only when this addition makes the count exactly one.
                    CurrentConflicts.Add(conflict);
                    OnConflictCountChanged();
                    if (CurrentConflicts.Count == 1)
                    {
                        OnConflictedStateChanged();
                    }
                }

                // Create back conflicts if it's conflictable object.
                if (oneWay == false)
                {
                    // The back rule targets this object and is added straight to the target's
                    // list, skipping AddConflict, so no active-list bookkeeping happens there;
                    // ParameterConflictWithFeature yields a FeatureConflictWithParameter, which
                    // throws unless this object is a parameter view model with a Model.
                    var backConflict = conflict.CreateBackConflict(this);
                    var conflictableTarget = conflict.Target;
                    if (!conflictableTarget.Conflicts.Contains(backConflict))
                        conflictableTarget.Conflicts.Add(backConflict);
                }
            }
        }
    }
}
