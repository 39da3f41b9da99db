/*
 * Persisted popup data-view options with the same fields as the HUD settings, loaded once and
 * shared through I.
 */
using ZenreVex.Common;
using System.Windows;
using System;
using ProtoBuf;
using Common;

namespace ZenreVex.Config
{
	[Serializable]
	[ProtoContract]
	[AutoView]
	[ViewModel(typeof(ConfigPopupDataViewViewModel))]
	[global::Common.Config]
	public class ConfigPopupDataView : SingleFileObject<ConfigPopupDataView>
	{
		/// <summary>
		/// IsRequired on the first three members makes protobuf-net write them even at false or
		/// zero; the tag numbers fix their identity in saved data.
		/// </summary>
		[ProtoMember(1, IsRequired = true)] public bool ShowAutoVsHero;
		[ProtoMember(2, IsRequired = true)] public int MinOppsToShowAutoVsHero;
		[ProtoMember(3, IsRequired = true)] public int MinOppsToSubstituteByAutoVsHero;
		[ProtoMember(4)] public bool AddLeadingZeroToSingleDigitStats;

		private static ConfigPopupDataView _instance;
		/// <summary>
		/// Calls Load on a fresh object on first access and returns the cached result afterwards.
		/// </summary>
		public static ConfigPopupDataView I => _instance ?? (_instance = new ConfigPopupDataView().Load());
	}
}
