/*
 * Serializable content of a note box: a XAML document string plus the hands attached to it, with
 * an emptiness check and a multi-line text dump.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    [Serializable]
    public class NoteBoxData
    {
        [ProtoMember(1)]
        public string DocumentsXaml;
        [ProtoMember(2)]
        public List<NotedHand> NotedHands;

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmpty()
        {
            // Counts as empty only when the text is null or whitespace and there are no hands.
            // NotedHands must be non-null, because Count is read whenever the text is blank.
            return string.IsNullOrWhiteSpace(DocumentsXaml) && NotedHands.Count == 0;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Gives the class name, then "DocumentsXaml == <text>", then "NotedHands = " followed
            // by each hand's ToString on its own line.
            return string.Format("{0}. \n{1} == {2}\n{3} = \n{4}", 
                nameof(NoteBoxData),
                nameof(DocumentsXaml), DocumentsXaml,
                nameof(NotedHands), NotedHands.AggregateToStr(x => x.ToString(),"\n"));
        }
    }
}
