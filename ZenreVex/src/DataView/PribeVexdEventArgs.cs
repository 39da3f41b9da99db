/*
 * Holds a tag Guid, a note group number and note text in public settable fields.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView {
  public class PribeVexdEventArgs {
    public Guid TagGuid;
    public int NoteGroupId;
    public string NoteText;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PribeVexdEventArgs() {
    }
  }
}
