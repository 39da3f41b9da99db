/*
 * Holds one stat result as display text, an optional numeric value, and raw counts.
 */
namespace ZenreVex.DataModel
{
    public class StatValue
    {
        public string ValueString;
        public double? Value;
        public int Cases;
        public int Opps;
    }
}
