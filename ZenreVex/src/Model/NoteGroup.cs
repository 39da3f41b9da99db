/*
 * Plain data class pairing a string title with a Guid identifier.
 */
using System;

namespace ZenreVex.Model
{
    public class NoteGroup
    {

        public string Title;
        public Guid Id;

    }

}
