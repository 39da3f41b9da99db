using ZenreVex.Database;

namespace ZenreVex.Hud
{
    public partial class DynamicHandHelperPartyCaption
    {
        /// <param name="heronameProvider">Names the hero when a message's hand history doesn't.</param>
        /// <param name="regHelper">Tells regulars from the rest in the hands built.</param>
        public DynamicHandHelperPartyCaption(IHeronameProvider heronameProvider, IRegHelper regHelper)
        {
            _herionameProvider = heronameProvider;
            _regHelper = regHelper;
        }
    }
}
