using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Hud.Остальное
{
    /// <summary>
    /// Keeps one HudPopupProxy per HUD profile for the whole program (the providers that callers
    /// take from Workflow share it); a profile saved in the editor is made anew the next time a HUD
    /// asks for it.
    /// </summary>
    public class HudProfileProxyProvider
    {
        private static readonly Dictionary<int, HudPopupProxy> _proxies = new Dictionary<int, HudPopupProxy>();

        static HudProfileProxyProvider()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(profile =>
            {
                lock (_proxies)
                    _proxies.Remove(profile.Id);
            });
        }

        /// <summary>A proxy of a profile as it is, such as one being edited; not kept.</summary>
        public static HudPopupProxy CreateProxy(HudProfile profile)
        {
            return new HudPopupProxy
            {
                ProfileId = profile.Id,
                Popup = profile.Popup,
                SeatPage = profile.Popup?.StatPages.FirstOrDefault(),
                FilterIds = new HashSet<int>(profile.Popup?.GetFiltersToImport() ?? Enumerable.Empty<int>()),
            };
        }

        /// <summary>The profile's proxy; null when there is no profile with that id.</summary>
        public HudPopupProxy GetProxy(int profileId)
        {
            lock (_proxies)
            {
                if (_proxies.TryGetValue(profileId, out HudPopupProxy proxy))
                    return proxy;

                HudProfile profile = profileId.GetEntity<HudProfile>();
                if (profile == null)
                    return null;

                proxy = CreateProxy(profile);
                _proxies[profileId] = proxy;
                return proxy;
            }
        }
    }
}
