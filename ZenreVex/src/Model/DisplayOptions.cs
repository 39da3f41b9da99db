using NCalc;
using ProtoBuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using Common;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model.Interfaces;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    #region Documentation

    //IMPORTANT!! Serialization order of fields, properties, or attributes can't be changed. (Use «protobuf.net» library rules for serialization). 
    // Add «DescriptionIgnore» attrib for fields with that fields don't need to have decription.
    // Add «Initial» attrib for pre-flop filters fields and «Dynamic» for post-flop;
    // All properties or methods that return description strings or voids must have «Description» in the end the name. E.g. PositionDescription, InitialStacksizeInMDescription etc.

    #endregion
    [ProtoContract()]
    public partial class DisplayOptions : IHasDisplayFilters, IHasFiltersToImport
    {
        /// <summary>
        /// GetFieldDescription finds this by name (Position + "Description"), so the enum field
        /// never reaches the generic Range/bool rules, which would throw for it.
        /// </summary>
        public string PositionDescription => Properties.PopupHudEditor.PlayerPosition + ": " + (Position == Poker.Positions.NONE ? "NONE" : Position.ToStringRepresentation()); 



        /// <summary>
        /// Every Range field starts as Range.ZeroToInfRange, and IsDefault and IsDefaultValue treat
        /// that value as "no restriction".
        /// </summary>
        [Initial][ProtoMember(1)]
        public Range InitialPlayersRange = Range.ZeroToInfRange;
        public string HerosPositionDescription => Properties.PopupHudEditor.HerosPosition + ": " + (HerosPosition == Poker.Positions.NONE ? "NONE" : HerosPosition.ToStringRepresentation()); 


        [ProtoMember(2)]
        [Initial]
        public Range BBRange = Range.ZeroToInfRange;
        /// <summary>
        /// Replaces the generic bool text for IsIgnored. Because a custom property is used, the
        /// resource lookup by field name is skipped for this field.
        /// </summary>
        public string IsIgnoredDescription => Properties.PopupHudEditor.DoNotShow;


        [ProtoMember(3)]
        [Initial]
        public Range InitialStacksizeInMRange = Range.ZeroToInfRange;
        
        /// <summary>
        /// The filter name is appended only when OpportuniesFilterId passes IsValidEntityId and was
        /// set manually. When the id is valid but not set manually, " " + null adds just a space to
        /// the label.
        /// </summary>
        public string OpportunitiesDescription => Opportunities.GetDescription(Properties.Poker.Opportunities + (OpportuniesFilterId.IsValidEntityId<Filter>() ? " " + (IsOpportunityFilterIdSetManually ? OpportuniesFilterId.GetFilter().Name : null) : null), 2);


        [Initial][ProtoMember(4)]
        public Range EffInitialStacksizeInMRange = Range.ZeroToInfRange;

        /// <summary>
        /// Produces a header line wrapped in newlines, then one indented filter name per line. The
        /// header reads "at least one" when IsIncludingFiltersOR is set and "all" otherwise. Ids go
        /// through GetFilters().NotNull() before their names are read.
        /// </summary>
        public string FiltersToHitDescription => string.Format("\n{0} {1} {2}\n", Properties.PopupHudEditor.ShowWhenPlayerHits, IsIncludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All, Properties.PopupHudEditor.OfTheFollowingFilters)
            + (FiltersToHit.GetFilters().NotNull().AggregateToStr(x => ConfigFilterDescription.I.Indent + x.Name, "\n"));

        [Initial][ProtoMember(5)]
        public Range InitialStacksizeInBBRange = Range.ZeroToInfRange;
        /// <summary>
        /// Mirrors FiltersToHitDescription but uses the "don't show" wording and
        /// IsExcludingFiltersOR for the any/all choice.
        /// </summary>
        public string ExcludingFiltersDescription => string.Format("\n{0} {1} {2}\n", Properties.PopupHudEditor.DontShowWhenPlayerHits, IsExcludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All, Properties.PopupHudEditor.OfTheFollowingFilters) 
            + (ExcludingFilters.GetFilters().NotNull().AggregateToStr(x => ConfigFilterDescription.I.Indent + x.Name, "\n"));

        [Initial][ProtoMember(6)]
        public Range EffInitialStacksizeInBBRange = Range.ZeroToInfRange;
        /// <summary>
        /// An inclusion list wins over an exclusion list, and a list holding every room (Count ==
        /// RoomsHelper.RoomsCount) is treated as no restriction. Example: five included rooms give
        /// the first three names joined by ", " followed by "...".
        /// </summary>
        public string RoomsDescription
        {
            get
            {
                if (IncludingRooms?.Count > 0 && IncludingRooms.Count != RoomsHelper.RoomsCount)
                    return $"{Properties.Poker.Rooms}: {IncludingRooms.Take(3).AggregateToStr(x => x.FullName(), ", ")}{(IncludingRooms.Count > 3 ? "..." : null)}";
                else if (ExcludingRooms?.Count > 0 && ExcludingRooms.Count != RoomsHelper.RoomsCount)
                    return $"{Properties.Common.Not} {Properties.Poker.Rooms}: {ExcludingRooms.Take(3).AggregateToStr(x => x.FullName(), ", ")}{(ExcludingRooms.Count > 3 ? "..." : null)}";
                // Null means no room condition: both lists are null or empty, or each one covers
                // all rooms.
                return null;
            }
        }


        [ProtoMember(7)][Initial]
        public Range HandsRange = Range.ZeroToInfRange;
        
        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it equals the type default, so
        /// an explicit empty mask is kept on the wire. Tag numbers identify fields in stored data
        /// and must stay unchanged.
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        [Initial]
        public Positions Position = Positions.All;

        [ProtoMember(11, IsRequired = true)]
        [Initial]
        public Positions HerosPosition = Positions.All;

        [ProtoMember(12)]
        [Initial]
        public bool IsInPositionToHero;

        [ProtoMember(13)]
        [Initial]
        public bool IsOutOfPositionToHero;

        [ProtoMember(14)]
        [Initial]
        public bool IsReg;

        [ProtoMember(15)]
        [Initial]
        public bool IsFish;

        /// <summary>
        /// The four ShowOn* flags carry DescriptionIgnore, so they never appear as field lines.
        /// GetStreetsOptionsDecstiption summarizes them instead. IsRequired keeps a false value in
        /// serialized data.
        /// </summary>
        [Dynamic]
        [DescriptionIgnore]
        [ProtoMember(17, IsRequired = true)]
        public bool ShowOnPreflop;

        [ProtoMember(18, IsRequired = true)]
        [DescriptionIgnore]
        [Dynamic]
        public bool  ShowOnFlop;

        [DescriptionIgnore]
        [ProtoMember(19, IsRequired = true)]
        [Dynamic]
        public bool  ShowOnTurn;

        [DescriptionIgnore]
        [ProtoMember(20, IsRequired = true)]
        [Dynamic]
        public bool  ShowOnRiver;

        [ProtoMember(21)]
        [Initial]
        public Range HerosInitialStacksizeInBBRange = Range.ZeroToInfRange;
        [ProtoMember(22)]
        [Initial]
        public Range HerosInitialStacksizeInMRange = Range.ZeroToInfRange;
        [ProtoMember(23)]
        [Initial]
        public bool IsInPositionToHeroPreflop;
        [ProtoMember(24)]
        [Initial]
        public bool IsOutOfPositionToHeroPreflop;

        [ProtoMember(26)]
        [Dynamic]
        public Range PlayersLeftRange = Range.ZeroToInfRange;

        [ProtoMember(27)]
        [Initial]
        public bool IsZoom;
        [ProtoMember(28)]
        [Initial]
        public bool IsPacific;
        [ProtoMember(29)]
        [Initial]
        public Range Ante = Range.ZeroToInfRange;
        [ProtoMember(30)]
        [Initial]
        public Range EffInitialStackVsHeroInBB = Range.ZeroToInfRange;
        [ProtoMember(31)]
        [Initial]
        public Range EffInitialStackVsHeroInM = Range.ZeroToInfRange;
        [ProtoMember(32)]
        [Initial]
        public Range Chipsum = Range.ZeroToInfRange;
        [Initial]
        [ProtoMember(33)]
        public bool IsNotPacific;
        [ProtoMember(34)]
        [Dynamic]
        public bool HideWhenPlayerFolded;
        /// <summary>
        /// Has neither Initial nor Dynamic, so it is not listed as a condition. It only switches
        /// the any/all wording in FiltersToHitDescription, and EqualsByReflection skips it.
        /// </summary>
        [DescriptionIgnore]
        [ProtoMember(35)]
        public bool IsIncludingFiltersOR;
        /// <summary>
        /// Same role as IsIncludingFiltersOR, applied to ExcludingFilters and
        /// ExcludingFiltersDescription.
        /// </summary>
        [DescriptionIgnore]
        [ProtoMember(36, IsRequired = true)]
        public bool IsExcludingFiltersOR;
        [Dynamic]
        [ProtoMember(38)]
        public bool IsPlayerDidOpenRaise;
        [Dynamic]
        [ProtoMember(39) ]
        public bool IsPlayerDid3bet;
        [Dynamic]
        [ProtoMember(40)]
        public bool IsPlayerDidCall3bet;
        [Dynamic]
        [ProtoMember(41)]
        public bool IsPlayerDidCallOpenRaise;
        [Dynamic]
        [ProtoMember(42)]
        public bool IsHuOnFlop;
        /// <summary>
        /// Although tagged Initial, IsIgnored is described through IsIgnoredDescription rather than
        /// the generic bool text.
        /// </summary>
        [Initial]
        [ProtoMember(43)]
        public bool IsIgnored;
        [Dynamic][ProtoMember(44)]
        public Range EffStackOnFirstActionRange = Range.ZeroToInfRange;
        [Dynamic]
        [ProtoMember(45)]
        public Range EffStackOnFirstActionAmongVpipedRange = Range.ZeroToInfRange;
        /// <summary>
        /// Kept out of the description lists by DescriptionIgnore and by having neither section
        /// attribute. IsRequired still writes false values.
        /// </summary>
        [ProtoMember(47, IsRequired = true)]
        [DescriptionIgnore]
        public bool IsEffStackOnFirstActionInBB;
        [ProtoMember(48, IsRequired = true)]
        [DescriptionIgnore]
        public bool IsEffStackOnFirstActionAmongVpipedInBB;
        [ProtoMember(49)]
        [Initial]
        public Range Opportunities = Range.ZeroToInfRange;
        /// <summary>
        /// Zero means no filter. GetFiltersToImport yields the id only when it is nonzero, and
        /// OpportunitiesDescription checks it with IsValidEntityId.
        /// </summary>
        [DescriptionIgnore]
        [Initial]
        [ProtoMember(50)]
        public int OpportuniesFilterId = 0;        
        /// <summary>
        /// Dynamic list field. IsDefaultValue compares only list counts with Default (empty), so
        /// any entry makes it a described condition, rendered through FiltersToHitDescription.
        /// </summary>
        [Dynamic]
        [ProtoMember(16)]
        public List<int> FiltersToHit = new List<int>();
        [Dynamic]
        [ProtoMember(25)]
        public List<int> ExcludingFilters = new List<int>();
        [ProtoMember(52)]
        [Initial]
        public Range EffInitialStackAmongNextPlayersInBB = Range.ZeroToInfRange;
        [Initial]
        [ProtoMember(53)]
        public Range EffInitialStackAmongNextPlayersInM = Range.ZeroToInfRange;
        /// <summary>
        /// Decides whether OpportunitiesDescription shows the filter name. It is DescriptionIgnore,
        /// so it gets no line of its own.
        /// </summary>
        [DescriptionIgnore]
        [ProtoMember(54)]
        [Initial]
        public bool IsOpportunityFilterIdSetManually;
        /// <summary>
        /// Null and empty both mean "no room condition" in RoomsDescription. IsDefault, however,
        /// accepts only null. ReplaceOptions replaces this list only with a non-empty copy.
        /// </summary>
        [ProtoMember(55)]
        public List<Poker.Rooms> IncludingRooms;
        [ProtoMember(56)]
        public List<Poker.Rooms> ExcludingRooms;

        /// <summary>
        /// Shared baseline for IsDefaultValue, IsDefault and its
        /// PlayersLeftRange/InitialPlayersRange checks. Writing to its fields changes what every
        /// instance counts as default.
        /// </summary>
        public static DisplayOptions Default = new DisplayOptions();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // Uses the Range IsZeroToInf checks for most ranges, but compares InitialPlayersRange
            // and PlayersLeftRange with Default by Equals. Both position masks must equal the
            // explicit OR of the ten seats from UTG to BB. The OR flags are not checked, so they
            // don't affect the result.
            return ShowOnRiver == Default.ShowOnRiver 
                && ShowOnTurn == Default.ShowOnTurn
                && ShowOnFlop == Default.ShowOnFlop
                && ShowOnPreflop == Default.ShowOnPreflop
                && Equals(InitialPlayersRange, Default.InitialPlayersRange) 
                && Position == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) 
                && Ante.IsZeroToInf 
                && BBRange.IsZeroToInf
                && Chipsum.IsZeroToInf
                && InitialStacksizeInBBRange.IsZeroToInf
                && InitialStacksizeInMRange.IsZeroToInf
                && EffInitialStacksizeInBBRange.IsZeroToInf
                && EffInitialStacksizeInMRange.IsZeroToInf
                && EffInitialStackVsHeroInBB.IsZeroToInf
                && EffInitialStackVsHeroInM.IsZeroToInf
                && EffInitialStackAmongNextPlayersInBB.IsZeroToInf
                && EffInitialStackAmongNextPlayersInM.IsZeroToInf
                && HandsRange.IsZeroToInf
                && HerosInitialStacksizeInBBRange.IsZeroToInf
                && HerosInitialStacksizeInMRange.IsZeroToInf
                && HerosPosition == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB)
                && IsIgnored == false
                && IsInPositionToHero == false
                && IsInPositionToHeroPreflop == false
                && IsNotPacific == false
                && IsOutOfPositionToHero == false
                && IsOutOfPositionToHeroPreflop == false
                && IsPacific == false
                && IsPlayerDid3bet == false
                && IsPlayerDidCall3bet == false
                && IsPlayerDidCallOpenRaise == false
                && IsPlayerDidOpenRaise == false
                && IsReg == false
                && IsFish == false
                && IsZoom == false
                && IsHuOnFlop == false
                && HideWhenPlayerFolded == false
                && EffStackOnFirstActionRange.IsZeroToInf
                && EffStackOnFirstActionAmongVpipedRange.IsZeroToInf
                && FiltersToHit.Count == 0
                && ExcludingFilters.Count == 0
                && Equals(PlayersLeftRange, Default.PlayersLeftRange)
                && Opportunities.IsZeroToInf
                && IncludingRooms == null
                && ExcludingRooms == null;
        }

        /// <summary>
        /// Merges options into this instance and returns this for chaining. Values are copied first
        /// and the exclusive groups are settled afterwards, so the incoming side of each pair wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DisplayOptions ReplaceOptions(DisplayOptions options)
        {
            // After this copy both flags of a pair can be true. Example: this has
            // IsInPositionToHero, options has IsOutOfPositionToHero; both are now set, and the
            // step below clears IsInPositionToHero.
            options.CopyNonDefaultValuesTo(this);

            if (options.IsFish)
                IsReg = false;

            // Like the other pairs, this clears IsFish on this instance. If both flags arrived
            // set, the copy has already carried IsFish over and the earlier step cleared IsReg
            // here, so only the fish choice survives.
            if (options.IsReg && !options.IsFish)
                IsFish = false;

            // In/out of position, Pacific/not Pacific and the preflop position pairs follow the
            // same rule: the flag set in options clears its opposite here.
            if (options.IsInPositionToHero)
            {
               IsOutOfPositionToHero = false;
            }

            if (options.IsOutOfPositionToHero)
                IsInPositionToHero = false;

            if (options.IsPacific)
                IsNotPacific = false;

            if (options.IsNotPacific)
                IsPacific = false;

            if (options.IsInPositionToHeroPreflop)
                IsOutOfPositionToHeroPreflop = false;
            if (options.IsOutOfPositionToHeroPreflop)
                IsInPositionToHeroPreflop = false;

            // The four preflop action flags form one exclusive group. Each block clears the other
            // three when options carries its flag.
            if (options.IsPlayerDid3bet)
            {
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCall3bet)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCallOpenRaise)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidOpenRaise = false;
                IsPlayerDidCall3bet = false;
            }

            if (options.IsPlayerDidOpenRaise)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
            }

            // ToList gives this instance its own list, so later edits to options' rooms don't
            // reach it. An empty incoming list leaves the current rooms untouched.
            if (options.IncludingRooms != null && options.IncludingRooms.Count > 0)
            {
                IncludingRooms = options.IncludingRooms.ToList();
            }

            if (options.ExcludingRooms != null && options.ExcludingRooms.Count > 0)
            {
                ExcludingRooms = options.ExcludingRooms.ToList();
            }

            return this;
        }

        /// <summary>
        /// Maps a street to its ShowOn* flag. Any street value other than the four listed returns
        /// false, so the options never show there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ToShowOnStreet(Streets street)
        {
            switch (street)
            {
                case Streets.Preflop:
                    return ShowOnPreflop;
                case Streets.Flop:
                    return ShowOnFlop;
                case Streets.Turn:
                    return ShowOnTurn;
                case Streets.River:
                    return ShowOnRiver;
                default:
                    return false;
            }
        }
        /// <summary>
        /// True when the hand start alone can't settle a match. That is the case when preflop is
        /// hidden, filters must be hit, an action flag or a heads-up or first-action stack
        /// condition is set, or PlayersLeftRange is not IsFrom2To10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanMissOnStartButHitOnAction()
        {
            if (!ShowOnPreflop || FiltersToHit.Count > 0 || IsPlayerDid3bet || IsPlayerDidCall3bet || IsPlayerDidCallOpenRaise || IsPlayerDidOpenRaise)
                return true;

            if (IsHuOnFlop || !EffStackOnFirstActionRange.IsZeroToInf)
                return true;

            if (!EffStackOnFirstActionAmongVpipedRange.IsZeroToInf)
                return true;

            // Example: with every other condition neutral, a PlayersLeftRange that is not
            // IsFrom2To10 still returns true.
            return !PlayersLeftRange.IsFrom2To10;
        }
        /// <summary>
        /// True when any Dynamic-tagged setting differs from its neutral value. Unlike
        /// CanMissOnStartButHitOnAction, it also counts ExcludingFilters, HideWhenPlayerFolded and
        /// hidden flop, turn or river. Example: ShowOnTurn false alone gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasDynamicOpitons()
        {
            if (FiltersToHit.Count > 0 || ExcludingFilters.Count > 0 || IsPlayerDid3bet
                || IsPlayerDidCall3bet || IsPlayerDidCallOpenRaise || IsPlayerDidOpenRaise || IsHuOnFlop 
                || HideWhenPlayerFolded)
                return true;

            if (!ShowOnFlop || !ShowOnPreflop || !ShowOnTurn || !ShowOnRiver || !PlayersLeftRange.IsFrom2To10 || !EffStackOnFirstActionRange.IsZeroToInf || !EffStackOnFirstActionAmongVpipedRange.IsZeroToInf)
                return true;

            return false; 
        }
        /// <summary>
        /// Requires preflop to be shown and no hit filters, action flags or heads-up flag. The
        /// result then depends only on EffStackOnFirstActionAmongVpipedRange being IsZeroToInf.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanHitOnHandStart()
        {
            if (ShowOnPreflop && FiltersToHit.Count == 0 && !IsPlayerDid3bet && !IsPlayerDidCall3bet && !IsPlayerDidCallOpenRaise 
                && !IsPlayerDidOpenRaise && !IsHuOnFlop)
            {
                return EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
            }
            return false;
        }
        /// <summary>
        /// Compares every instance member through the CompareNetObjects comparer. The two OR
        /// wording flags are ignored, and static members are excluded, so the shared Default
        /// instance is not part of the comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EqualsByReflection(DisplayOptions anotherOptions)
        {
            return new KellermanSoftware.CompareNetObjects.CompareLogic(new KellermanSoftware.CompareNetObjects.ComparisonConfig()
            {
                MembersToIgnore = new List<string>() { nameof(IsIncludingFiltersOR), nameof(IsExcludingFiltersOR)},
                CompareStaticProperties = false,
                CompareStaticFields = false
            }).Compare(this, anotherOptions).AreEqual;
        }

        /// <summary>
        /// Used by the description code to decide whether a street line and the DYNAMIC header are
        /// needed.
        /// </summary>
        public bool ShowOnAllStreets
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ShowOnPreflop && ShowOnTurn && ShowOnFlop && ShowOnRiver; }
        }
        /// <summary>
        /// Puts a LineBreak after every inline that isn't already one, then removes the final
        /// inline. Example: INITIAL, a, LineBreak, DYNAMIC, b yields each item on its own line and
        /// a blank line between sections, with no trailing break.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextBlock GetDescriptionView()
        {
            var tb = new TextBlock();
            GetDescriptionInlines().ForEach(x =>
            {
                tb.Inlines.Add(x);
                if (!(x is LineBreak))
                    tb.Inlines.Add(new LineBreak());
            });
            
            // Drops the break added after the last item so the block doesn't end with an empty
            // line.
            tb.Inlines.Remove(tb.Inlines.LastInline);

            return tb;
        }
        /// <summary>
        /// The INITIAL header is emitted lazily, only before the first non-default initial field,
        /// and a LineBreak closes that section only if it was opened. The custom description
        /// properties are read once and shared by both sections.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Inline> GetDescriptionInlines()
        {
            var cfd = ConfigFilterDescription.I;
            var isAddedDescription = false;
            var customDescriptions = GetCustomDescriptions().ToList();
            foreach (var desc in GetInitialDescriptionStrokes(customDescriptions))
            {
                if (!isAddedDescription)
                {
                    yield return new Run(Properties.Common.Initial.ToUpper()).WithFontOptions(cfd.Header1);
                    isAddedDescription = true;
                }
                yield return new Run(desc).WithFontOptions(cfd.DisplayOptionsFont);
            }

            if (isAddedDescription)
                yield return new LineBreak();

            // The dynamic section is skipped entirely when all streets are shown and no Dynamic
            // field differs from Default. This enumerates the dynamic strokes once, and the loop
            // below enumerates them again.
            if (ShowOnAllStreets && !GetDynamicDecriptionStrokes(customDescriptions).Any())
                yield break;

            // This header is reached when a street is hidden or at least one dynamic stroke
            // exists.
            yield return new Run(Properties.Common.Dynamic.ToUpper()).WithFontOptions(cfd.Header1);

            if (!ShowOnAllStreets)
                yield return new Run(GetStreetsOptionsDecstiption()).WithFontOptions(cfd.DisplayOptionsFont);

            foreach (var desc in GetDynamicDecriptionStrokes(customDescriptions))
                yield return new Run(desc).WithFontOptions(cfd.DisplayOptionsFont);
        }
        /// <summary>
        /// Example: preflop and flop shown only gives the ShowOn text + " Preflop, Flop," and
        /// CutLastChar drops the trailing comma. When all streets are shown, it returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStreetsOptionsDecstiption()
        {
            string result;
            if (!ShowOnAllStreets)
            {
                result = Properties.PopupHudEditor.ShowOn;
                if (ShowOnPreflop)
                    result += " Preflop,";
                if (ShowOnFlop)
                    result += " Flop,";
                if (ShowOnTurn)
                    result += " Turn,";
                if (ShowOnRiver)
                    result += " River,";
                return result.CutLastChar();
            }
            return null;
        }
        /// <summary>
        /// Lists only Initial fields, without DescriptionIgnore, whose values differ from Default,
        /// each turned into text by GetFieldDescription.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetInitialDescriptionStrokes(List<PropertyInfo> customDescriptions)
        {
            return GetInitialFields().Where(x => !IsDefaultValue(x)).Select(x => GetFieldDescription(x, customDescriptions)); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetDynamicDecriptionStrokes(List<PropertyInfo> customDescriptions)
        {
            return GetDynamicFields().Where(x => !IsDefaultValue(x)).Select(x => GetFieldDescription(x, customDescriptions));
        }

        /// <summary>
        /// List fields compare by count alone: against Default's count, or against zero when
        /// Default's list is null. Other values use object.Equals with Default's field, so Range
        /// needs value equality here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDefaultValue(FieldInfo field)
        {
            var objA = field.GetValue(this);
            if (objA is IList)
            {
                var objB = field.GetValue(Default);
                if (objB == null)
                    return ((IList)objA).Count == 0;
                return ((IList)objB).Count == ((IList)objA).Count;
            }
            return Equals(objA, field.GetValue(Default));
        }
        /// <summary>
        /// Resolution order: first a property named field name + "Description" (Position →
        /// PositionDescription), then the generic Range text, then the bool text. Any other field
        /// type throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFieldDescription(FieldInfo fieldInfo, List<PropertyInfo> customDescriptions)
        {
            // The custom list comes from GetCustomDescriptions, so the property must be public and
            // its name must match the field name exactly.
            var propertyInfo = customDescriptions.FirstOrDefault(x => x.Name == fieldInfo.Name + "Description");
            if (propertyInfo != null)
                return (string)propertyInfo.GetValue(this);
            
            if (fieldInfo.FieldType == typeof(Range))
                return AutoDescriptionHelper.GetRangeDescription((Range)fieldInfo.GetValue(this), fieldInfo.Name, typeof(Properties.PopupHudEditor));
            
            // False prefixes the Not text. Properties.PopupHudEditor needs a static property named
            // exactly as the field, because GetProperty returns null otherwise and the GetValue
            // call fails.
            if (fieldInfo.FieldType == typeof(bool))
                return (((bool)fieldInfo.GetValue(this)) == true ? "" : Properties.Common.Not) + (string)typeof(Properties.PopupHudEditor).GetProperty(fieldInfo.Name).GetValue(null, null);
            
            // Reached by a described field that isn't Range or bool and has no matching
            // "...Description" property, for example a new enum or list field added without one.
            throw new InvalidOperationException($"No description for field in display options \"{fieldInfo.Name}\"");
        }
        /// <summary>
        /// Lists the fields for the INITIAL section: those tagged Initial and not
        /// DescriptionIgnore. The Dynamic variant below works the same way for the DYNAMIC section.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<FieldInfo> GetInitialFields()
        {
            return typeof(DisplayOptions).GetFieldsWithAttribute<InitialAttribute>().Where(x => !x.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<FieldInfo> GetDynamicFields()
        {
            return typeof(DisplayOptions).GetFieldsWithAttribute<DynamicAttribute>().Where(x => !x.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PropertyInfo> GetAllProperties()
        {
            return typeof(DisplayOptions).GetProperties().ToList();
        }

        /// <summary>
        /// Includes every public property whose name ends with "Description", such as
        /// RoomsDescription and the filter descriptions. It is static because it depends only on
        /// the type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<PropertyInfo> GetCustomDescriptions()
        {
            return typeof(DisplayOptions).GetProperties().Where(x => x.Name.EndsWith("Description"));
        }
        /// <summary>
        /// Union removes duplicates. Example: FiltersToHit [1,2] and ExcludingFilters [2,3] yield
        /// 1, 2, 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetDisplayFiltersIds()
        {
            foreach (var id in FiltersToHit.Union(ExcludingFilters))
                yield return id;
        }
        /// <summary>
        /// Yields at most one id, OpportuniesFilterId, and nothing while it is zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            if (OpportuniesFilterId != 0)
            {
                yield return OpportuniesFilterId;
            }
        }
    }
}
