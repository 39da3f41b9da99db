/*
 * Holds an expander's open state; Save stores the current value.
 */
namespace Common
{
    public interface IExpanderStateConfig
    {
        bool IsExpanded { get; set; }
        void Save();
    }
}
