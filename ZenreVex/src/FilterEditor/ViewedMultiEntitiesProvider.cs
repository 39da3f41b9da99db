/*
 * Keeps viewed entities in order of last view: adding one again moves it to the end.
 */
using Common;
using System.Collections.Generic;

namespace ZenreVex.FilterEditor
{
    public class ViewedMultiEntitiesProvider<T>
    {
        public List<T> ViewedEntities;

        private void AddViewedEntity(T obj)
        {    
            ViewedEntities.RemoveIfExists(obj);
            ViewedEntities.Add(obj);
        }

    }
}
