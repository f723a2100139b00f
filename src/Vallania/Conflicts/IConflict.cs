/*
 * Contract for conflicts between settings. An IConflictable holds its conflicts and raises events
 * when their count or its conflicted state changes. An IConflict checks a source against its
 * Target and can create the reverse conflict, which two-way registration uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Vallania.PrintSchema;

namespace Vallania.Conflicts
{
    public enum ConflictReason
    {
        /// <summary>
        /// Unknown is -1, so the default value of the enum is Lower.
        /// </summary>
        Unknown = -1,
        Lower,
        Raise
    }

    public interface IConflict : INotifyPropertyChanged, IDisposable
    {
        IConflictable Target { get; set; }
        PrintSchemaConstrainedSetting ConstraintType { get; }

        bool CheckConflict(IConflictable source);
        /// <summary>
        /// Builds the matching conflict that points back at the given target.
        /// </summary>
        IConflict CreateBackConflict(IConflictable target);
    }

    public interface IConflictable : IDisposable
    {
        event EventHandler ConflictCountChanged;
        event EventHandler ConflictedStateChanged;

        IList<IConflict> CurrentConflicts { get; }
        IList<IConflict> Conflicts { get; }

        void AddOneWayConflict(IConflict conflict);
        void AddTwoWayConflict(IConflict conflict);
        void NotifyConflict(IConflictable source, ConflictReason reason);
        void RemoveConflict(IConflict conflict);
        void RegisterConflicts();
        void UnregisterConflicts();
    }
}
