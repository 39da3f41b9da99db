/*
 * Turns one filter stat of a player into the text of a WPF TextBlock, with an optional
 * opportunities count and a value against the hero, and attaches hover or click popups to the
 * cell. Update reads the stat for the cell's entity from the game-type stat data, works out the
 * display strings, opacities, colours and show/substitute flags, and keeps them in fields.
 * UpdateRootView and GetRootView then build the TextBlock from those fields, and AssignPopup picks
 * which popup windows to build lazily on hover. Update must run first, because the rest read
 * _context, _statCellContent and Font. The two change handlers rerun all or part of Update and set
 * RequiresUpdate.
 */
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.BindingEngine;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;
using Color = System.Windows.Media.Color;

namespace ZenreVex.DataView
{
    public partial class FilterCellContentViewLogical : FrameworkElementLogical, IAssignPopupHelper
    {
        /// <summary>
        /// The four index fields are only passed on to the stat note marker controller in
        /// UpdateRootView.
        /// </summary>
        private readonly int _posOneRealIndex;
        private readonly int _posTwoRealIndex;
        private readonly int _posThreeRealIndex;
        private readonly int _posFourRealIndex;
        private readonly Filter _filter;

        public FontOptions Font;
        public FontOptions VsHeroFont;

        public string StatValueString;
        public bool ShowOpportunities;
        public int Opportunities;
        public FontOptions OpportunitiesFontOptions;
        public bool ShowVsHeroStatValue;
        public bool SubstituteByVsHero;
        public bool ShowVsHeroOpportunities;
        public string StatValueStringVsHero;
        public int OpportunitiesVsHero;

        private StatCellContent _statCellContent;
        private StatisticsViewData _data;
        private StatisticsViewContext _context;
        private double _opacity = 1;
        private double _opacityVsHero = 1;
        private bool _isFilterStatUnavailable;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(StatCellContent statCellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            _statCellContent = statCellContent;
            _data = data;
            _context = context;
            // Copies are used so that the foreground assignments below and in
            // OnColoraDependancyFilterDataChanged do not change the cell's configured options or
            // FontOptions.Default.
            Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
            // The vs-hero font is copied before any colour is set and is underlined, so vs-hero
            // values stand out from the main value.
            VsHeroFont = Font.Clone();
            VsHeroFont.IsUnderlined = true;
            VerticalAlignment = statCellContent.VerticalAlignment;
            HorizontalAlignment = statCellContent.HorizontalAlignment;

            // Under restrictions, a filter that depends on the board or on hole cards yields no
            // stat. The cell then shows "--", and AssignPopup skips the default popups.
            _isFilterStatUnavailable = _context.IsRestrictionsApplied && _filter != null && (_filter.DependsOnBoard() || _filter.DependsOnHoleCardsPs());

            var stat = _isFilterStatUnavailable ? null : data.GameTypeStatData?.GetStatData(statCellContent.EntityId);
            // A locked filter whose pack has not been bought is treated like a missing stat.
            if (stat == null || _filter == null || (_filter.IsLocked && !context.IsPackPurchased(_filter.PackId)))
            {
                StatValueString = "--";
                _opacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;
            }
            else
            {
                // Small samples are dimmed. For example, with a threshold of 20, a stat with 15
                // opportunities gets StatOpacityInCaseOfSmallSample, and one with 20 gets full
                // opacity.
                if (stat.Opportunities < ConfigDataViewGeneral.I.MaxOppsToEnableStatOpacity)
                {
                    _opacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;
                }
                else
                {
                    _opacity = 1;
                }

                var statValue = StatValueHelper.GetStatValue(stat.Cases, stat.Opportunities);
                StatValueString = StatValueHelper.AddPrecedingZeroIfNeeded(statValue.ValueString, context);
                Opportunities = statValue.Opps;
                // The count is shown only for small samples (at most MaxOppsToShowOpps). In a HUD
                // it also needs the HUD ShowOpportunities option.
                ShowOpportunities = statValue.Opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);
                OpportunitiesFontOptions = new FontOptions { FontSize = ConfigDataViewGeneral.I.OppsFontSize, Foreground = ConfigDataViewGeneral.I.OppsForegroundBrush };

                var statVsHero = StatValueHelper.GetStatValue(stat.VsHeroCases, stat.VsHeroOpps);
                // The vs-hero value is shown next to the main value only if it exists, the cell
                // allows it, the HUD or popup setting enables auto vs-hero, and its opportunities
                // reach that setting's minimum.
                ShowVsHeroStatValue = statVsHero.Value != null && !_statCellContent.DoNotShowVsHeroStatInScopes && (context.IsHud ? ConfigHudDataView.I.ShowAutoVsHero : ConfigPopupDataView.I.ShowAutoVsHero) && statVsHero.Opps >= (context.IsHud ? ConfigHudDataView.I.MinOppsToShowAutoVsHero : ConfigPopupDataView.I.MinOppsToShowAutoVsHero);
                OpportunitiesVsHero = statVsHero.Opps;
                if (OpportunitiesVsHero < ConfigDataViewGeneral.I.MaxOppsToEnableStatOpacity)
                {
                    _opacityVsHero = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;
                }
                else
                {
                    _opacityVsHero = 1;
                }

                // Substitution replaces the main value with the vs-hero value. It is never done in
                // the hero's own statistics mode, and it uses its own minimum-opportunities
                // setting.
                SubstituteByVsHero = !context.IsHerosStatisticsMode && statVsHero.Value != null && !_statCellContent.DoNotSubstituteByVsHeroStat && (context.IsHud ? ConfigHudDataView.I.ShowAutoVsHero : ConfigPopupDataView.I.ShowAutoVsHero) && statVsHero.Opps >= (context.IsHud ? ConfigHudDataView.I.MinOppsToSubstituteByAutoVsHero : ConfigPopupDataView.I.MinOppsToSubstituteByAutoVsHero);
                ShowVsHeroOpportunities = statVsHero.Opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);
                StatValueStringVsHero = StatValueHelper.AddPrecedingZeroIfNeeded(statVsHero.ValueString, context);
            }

            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                // When the colour depends on another stat, no colouring is done under
                // restrictions, and the fonts keep their configured foreground.
                if (statCellContent.ColorRangesDependancyId != 0)
                {
                    if (context.IsRestrictionsApplied)
                    {
                        return;
                    }
                }

                // Under restrictions only the first two colour ranges are used.
                var colorRanges = context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges;
                // With no dependency, the colour comes from this stat's own value. If no range
                // matches, GetColor yields null and the existing foreground is kept.
                Font.Foreground = (statCellContent.ColorRangesDependancyId == 0
                    ? ColorRangesHelper.GetColor(colorRanges, stat?.StatValue?.Value)
                    : ColorRangesHelper.GetColor(colorRanges, _data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble())) ?? Font.Foreground;
                VsHeroFont.Foreground = (statCellContent.ColorRangesDependancyId == 0
                    ? ColorRangesHelper.GetColor(colorRanges, stat?.VsHeroStatValue?.Value)
                    : ColorRangesHelper.GetColor(colorRanges, _data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble())) ?? VsHeroFont.Foreground;
                return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            // The root view must be a TextBlock, or the cast throws. Clearing the inlines stops a
            // repeated update from appending to old text.
            var cc = (TextBlock)rootView;
            cc.Inlines.Clear();

            // Range research reports get no stat note marker.
            if (!_context.IsRangeResearchReport)
            {
                StatNoteMarkerVisibilityController.SetStatNoteMarkerVisibilityController(cc,
                        new StatNoteMarkerVisibilityController(cc, _data, _statCellContent.EntityId, _posOneRealIndex, _posTwoRealIndex, _posThreeRealIndex, _posFourRealIndex));
            }

            if (!SubstituteByVsHero)
            {
                // Runs are needed only when more than the bare value is shown. Otherwise the plain
                // Text path below is used.
                if (ShowOpportunities || ShowVsHeroStatValue)
                {
                    cc.Inlines.Add(new Run(StatValueString).WithFontOptions(Font).WithForegroundOpacity(_opacity));
                    if (ShowOpportunities)
                    {
                        // With IsOpportunitiesInScopes on, 12 opportunities render as "(12)". With
                        // it off, the nulls join as empty strings and the text is "12".
                        cc.Inlines.Add(new Run((ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? "(" : null) + Opportunities + (ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? ")" : null)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(_opacity));
                    }
                    if (ShowVsHeroStatValue)
                    {
                        // The vs-hero part is wrapped in brackets drawn in the main font, and the
                        // whole group uses the vs-hero opacity.
                        cc.Inlines.Add(new Run("(").WithFontOptions(Font).WithForegroundOpacity(_opacityVsHero));
                        cc.Inlines.Add(new Run(StatValueStringVsHero).WithFontOptions(VsHeroFont).WithForegroundOpacity(_opacityVsHero));
                        if (ShowVsHeroOpportunities)
                        {
                            cc.Inlines.Add(new Run((ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? "(" : null) + OpportunitiesVsHero + (ConfigDataViewGeneral.I.IsOpportunitiesInScopes ? ")" : null)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(_opacityVsHero));
                        }
                        cc.Inlines.Add(new Run(")").WithFontOptions(Font).WithForegroundOpacity(_opacityVsHero));
                    }
                }
                else
                {
                    cc.Text = StatValueString;
                    cc.WithFontOptions(Font);
                    // The foreground is rebuilt from the current brush's string (or the default
                    // colour) so that the small-sample opacity is applied to the whole block.
                    cc.Foreground = (cc.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush(_opacity);
                }
            }
            else
            {
                // When substituted, only the vs-hero value and its count are shown. The count is
                // formatted with the invariant culture and never gets brackets.
                cc.Inlines.Add(new Run(" " + StatValueStringVsHero).WithFontOptions(VsHeroFont).WithForegroundOpacity(_opacityVsHero));
                if (ShowVsHeroOpportunities)
                {
                    cc.Inlines.Add(new Run(OpportunitiesVsHero.ToString(CultureInfo.InvariantCulture)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(_opacityVsHero));
                }
            }

            return cc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FrameworkElement GetRootView()
        {
            TextBlock cc = new TextBlock();
            // The content and Font are set up first, because the line height below is taken from
            // Font.FontSize.
            UpdateRootView(cc);
            cc.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            cc.LineHeight = Font.FontSize;
            //this needed to correct calculate width for negative number. Because minus(-) have wider height than all string and width depends on line height.

            return SetProperties(cc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignPopup(FrameworkElement element)
        {
            // A hover-opened assigned popup takes priority over the default popups. When the
            // assigned popup opens on click instead, the default hover popups can still be
            // attached.
            if (_statCellContent.IsPopupAssigned && _statCellContent.AssignedPopupId != 0 && !ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
            {
                new PopupTreeController(element, GetAssignedPopupWindow, ConfigStatsPopupGeneral.HoverDelay(_context.IsHud));
            }
            else if (!_isFilterStatUnavailable)
            {
                if ((_statCellContent.AssignedPopupId == 0) || (!ConfigStatsPopupGeneral.I.HideDefaultPopupIfAssigned))
                {
                    // With a non-zero opportunity count, the filter stat popup is shown. With no
                    // count but a filter, the filter's description is shown instead.
                    if (Opportunities != 0)
                    {
                        new PopupTreeController(element, GetFilterStatPopupWindow, ConfigStatsPopupGeneral.HoverDelay(_context.IsHud));
                    }
                    else if (_filter != null)
                    {
                        new PopupTreeController(element, GetFilterDescriptionPopupWindow, ConfigStatsPopupGeneral.HoverDelay(_context.IsHud));
                    }
                }
            }

            // The click-opened assigned popup is attached separately, with a context marked as an
            // assigned popup outside the HUD.
            if (_statCellContent.IsPopupAssigned && _statCellContent.AssignedPopupId != 0)
            {
                if (ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
                {
                    StatsTableCellPopupHelper.AssignPopupOnClick(element, _statCellContent.AssignedPopupId, _data, _context.Clone(c => { c.IsHud = false; c.IsAssignedPopup = true; }));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            string s;
            if (SubstituteByVsHero)
            {
                s = StatValueStringVsHero + "h";
            }
            else
            {
                // For example, a value of 45 with a shown vs-hero value of 38 gives "45
                // 38h[name]". Without the vs-hero value it gives "45 [name]".
                s = StatValueString + " " + (ShowVsHeroStatValue ? StatValueStringVsHero + "h" : null);
            }

            s += "[" + (_filter != null ? _filter.Name : "null") + "]";
            return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Window GetAssignedPopupWindow()
        {
            // Each popup factory returns null when popups are turned off in the HUD.
            if (_context.IsHud && ConfigHudGeneral.I.DisablePopups)
            {
                return null;
            }

            return StatsTableCellPopupHelper.GetAssignedPopupWindow(_statCellContent.AssignedPopupId, _data, _context.Clone().Do(c => { c.IsHud = false; c.IsAssignedPopup = true; }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Window GetFilterStatPopupWindow()
        {
            if (_context.IsHud && ConfigHudGeneral.I.DisablePopups)
            {
                return null;
            }

            // The popup gets a copy of the data that carries this cell's stat, and a context that
            // is not a HUD.
            return StatsTableCellPopupHelper.GetFilterStatPopupWindow(_statCellContent, _data.Clone().WithStatData(_data.GameTypeStatData.GetStatData(_statCellContent.EntityId)), _context.Clone(c => { c.IsHud = false; }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Window GetFilterDescriptionPopupWindow()
        {
            if (_context.IsHud && ConfigHudGeneral.I.DisablePopups)
            {
                return null;
            }

            // The description popup can be moved with either mouse button and closes on a right
            // click.
            return PopupWindow.Create(_filter.GetDescriptionView(true)).ToMoveWindowByLeftMouse(true).ToMoveByRightMouse(true).ToCloseOnRightClick(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnColoraDependancyFilterDataChanged()
        {
            // The colour is read again from the dependency stat with the full colour range list,
            // because this path does not apply the two-range restriction.
            string foreground = ColorRangesHelper.GetColor(_statCellContent.ColorRanges, _data.GameTypeStatData?.GetStatData(_statCellContent.ColorRangesDependancyId)?.StatValueDouble());

            // The same colour is applied to both fonts. RequiresUpdate is set only when a colour
            // was found.
            if (foreground != null && (foreground != Font.Foreground || foreground != VsHeroFont?.Foreground))
            {
                Font.Foreground = foreground;
                if (VsHeroFont != null)
                {
                    VsHeroFont.Foreground = foreground;
                }
                RequiresUpdate = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnFilterDataChanged()
        {
            // When the data has no stat of its own, a copy carrying this cell's stat is passed, so
            // every value, flag and colour is worked out again.
            Update
            (
                _statCellContent,
                _data.StatData != null ? _data : _data.Clone().WithStatData(_data.GameTypeStatData.GetStatData(_statCellContent.EntityId)),
                _context
            );
            RequiresUpdate = true;
        }
    }
}
