using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// What the replayer is opened with: the hand (with the list of hands it comes from), the HUD
    /// profile to show over it instead of the game type's own, and whether it previews an edited
    /// profile. Made through Create(...).Build().
    /// </summary>
    public class ReplayerViewProps
    {
        public HandViewProps Hand { get; private set; }
        public HudProfile HudProfile { get; private set; }
        public bool IsEditorsPreview { get; private set; }

        public static Builder Create(HandViewProps hand)
        {
            return new Builder(new ReplayerViewProps { Hand = hand });
        }

        public class Builder
        {
            private readonly ReplayerViewProps _props;

            internal Builder(ReplayerViewProps props)
            {
                _props = props;
            }

            public Builder HudProfile(HudProfile hudProfile)
            {
                _props.HudProfile = hudProfile;
                return this;
            }

            public Builder EditorsPreview(bool isEditorsPreview)
            {
                _props.IsEditorsPreview = isEditorsPreview;
                return this;
            }

            public ReplayerViewProps Build()
            {
                return _props;
            }
        }
    }
}
