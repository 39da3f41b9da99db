/*
 * Plain data holder that pairs a list of ActionInFilter items with a string.
 */
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex
{
    public class ActionInFilterRow
    {
        public List<ActionInFilter> Actions;
        public string ActionsHash;
    }
}
