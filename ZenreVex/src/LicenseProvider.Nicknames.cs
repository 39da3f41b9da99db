using ClientServerCommon;
using ZenreVex.Poker;

namespace ZenreVex
{
	public partial class LicenseProvider
	{
		/// <summary>
		/// Whether a subscription covers the player. One that is not bound to nicknames covers
		/// everyone; a bound one only the nicknames it lists. Each answer is remembered in
		/// AllowedNicknames or ProhibitedNickanmes and given again from there.
		/// </summary>
		public static bool IsAllowedFor(Rooms room, string nickname, SubscriptionInfo subscriptionInfo)
		{
			if (!subscriptionInfo.IsBoundToNickname)
				return true;

			var player = new NicknameRoom { Nickname = nickname, Room = room };

			lock (syncRoot)
			{
				if (AllowedNicknames.Contains(player))
					return true;

				if (ProhibitedNickanmes.Contains(player))
					return false;

				var isAllowed = subscriptionInfo.BoundNicknames != null && subscriptionInfo.BoundNicknames.Contains(player);

				if (isAllowed)
					AllowedNicknames.Add(player);
				else
					ProhibitedNickanmes.Add(player);

				return isAllowed;
			}
		}
	}
}
