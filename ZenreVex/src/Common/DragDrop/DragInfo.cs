using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// What is being dragged: the payloads given by the drag source, and where they are dropped.
    /// A drop target takes the payload of the type it receives.
    /// </summary>
    public class DragInfo
    {
        public List<object> Datas { get; } = new List<object>();

        /// <summary>
        /// The drop position relative to the drop target.
        /// </summary>
        public Point DropPoint { get; set; }

        /// <summary>
        /// Adds a payload; GetData later finds it by any type it is of.
        /// </summary>
        public void AddDataAndCast(object data)
        {
            Datas.Add(data);
        }

        /// <summary>
        /// The first payload that is a T, or default(T) when there is none.
        /// </summary>
        public T GetData<T>()
        {
            return Datas.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The payloads that change with the target they are dragged over.
        /// </summary>
        public List<IDependsOnDropTarget> GetDatasDependantOnDropTarget()
        {
            return Datas.OfType<IDependsOnDropTarget>().ToList();
        }
    }
}
