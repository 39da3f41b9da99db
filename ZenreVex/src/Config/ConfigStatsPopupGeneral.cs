/*
 * Stores the general stats-popup settings as a protobuf-serialized config with one lazily loaded
 * shared instance. HoverDelay reads that instance to choose between the HUD and popup hover
 * delays.
 */
using Common;
using ProtoBuf;
using System.Runtime.CompilerServices;


namespace ZenreVex.Config
{
	using System;

	[Serializable]
	[ViewModel(typeof(ConfigStatsPopupGeneralViewModel))]
	[ProtoContract]
	[Config]
	public class ConfigStatsPopupGeneral : SingleFileObject<ConfigStatsPopupGeneral>
	{
		#region Variables

		private static ConfigStatsPopupGeneral instance;

		#endregion

		#region Properties

		/// <summary>
		/// These ProtoMember numbers are the serialized field tags. Changing or reusing one breaks
		/// reading previously saved settings.
		/// </summary>
		[ProtoMember(1)]
		public bool OpenAssignedPopupOnMouseClick;

		[ProtoMember(2)]
		public int StatsPopupOnHoverDelayInPopup;

		[ProtoMember(3)]
		public int StatsPopupOnHoverDelayInHud;

		[ProtoMember(4)]
		public bool HideDefaultPopupIfAssigned;

		/// <summary>
		/// Load runs only on the first read, and later reads return the cached instance.
		/// </summary>
		public static ConfigStatsPopupGeneral I
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => instance ?? (instance = new ConfigStatsPopupGeneral().Load());
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int HoverDelay(bool isHud)
		{
			if (isHud)
			{
				return ConfigStatsPopupGeneral.I.StatsPopupOnHoverDelayInHud;
			}
			return ConfigStatsPopupGeneral.I.StatsPopupOnHoverDelayInPopup;
		}

	}
}
