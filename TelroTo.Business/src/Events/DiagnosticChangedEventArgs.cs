/*
 * Carries the previous and current diagnostic entry for a change, with helpers comparing them; a
 * null previous entry marks the diagnostic as new.
 */
using System;
using TelroTo.Common.Diagnostics;

namespace TelroTo.Business.Events
{
    public class DiagnosticChangedEventArgs : EventArgs
    {
        public DiagnosticEntry OldDiagnosticEntry { get; }
        public DiagnosticEntry NewDiagnosticEntry { get; }

        public DiagnosticChangedEventArgs(DiagnosticEntry oldDiagnosticEntry, DiagnosticEntry newDiagnosticEntry)
        {
            OldDiagnosticEntry = oldDiagnosticEntry;
            NewDiagnosticEntry = newDiagnosticEntry;
        }

        public bool IsNewDiagnostic()
        {
            return OldDiagnosticEntry == null;
        }

        public bool DiagnosticTypeChanged()
        {
            // A new diagnostic counts as a type change, and below as a message change too, so a
            // first entry always looks changed.
            if (IsNewDiagnostic()) return true;
            return OldDiagnosticEntry.Type != NewDiagnosticEntry.Type;
        }

        public bool DiagnosticMessageChanged()
        {
            if (IsNewDiagnostic()) return true;
            // Static String.Equals treats two null messages as equal, so null to null is no
            // change.
            return !String.Equals(OldDiagnosticEntry?.Message, NewDiagnosticEntry?.Message);
        }

        public bool IsDiagnosticSuccessful()
        {
            return NewDiagnosticEntry.Type == DiagnosticType.Success;
        }
    }
}
