/*
 * Persisted HUD data-view options, serialized with protobuf-net and reached through a lazily
 * loaded shared instance.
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
	[global::Common.Config]
	[AutoView]
	[ViewModel(typeof(ConfigHudDataViewViewModel))]
	public class ConfigHudDataView : SingleFileObject<ConfigHudDataView>
	{
		/// <summary>
		/// The ProtoMember numbers, not declaration order, identify each field in saved data, so
		/// renumbering breaks reading existing files; IsRequired makes protobuf-net write those
		/// ints even when zero.
		/// </summary>
		[ProtoMember(1)] public bool ShowOpportunities;
		[ProtoMember(6)] public bool ShowAutoVsHero;
		[ProtoMember(4, IsRequired = true)] public int MinOppsToShowAutoVsHero;
		[ProtoMember(5, IsRequired = true)] public int MinOppsToSubstituteByAutoVsHero;
		[ProtoMember(7)] public bool AddLeadingZeroToSingleDigitStats;

		private static ConfigHudDataView _instance;
		/// <summary>
		/// The first access calls Load on a fresh object and caches the result; later accesses
		/// return that cached object.
		/// </summary>
		public static ConfigHudDataView I => _instance ?? (_instance = new ConfigHudDataView().Load());
	}
}
