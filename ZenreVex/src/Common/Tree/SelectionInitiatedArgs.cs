namespace ZenreVex.Common
{
    /// <summary>
    /// A click that selects: the clicked item and the keys and button that were down.
    /// </summary>
    public class SelectionInitiatedArgs
    {
        public object Source { get; set; }

        public bool IsControlPressed { get; set; }

        public bool IsShiftPressed { get; set; }

        public bool IsRightButtonPressed { get; set; }
    }
}
