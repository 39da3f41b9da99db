/*
 * Drives the animations of one seat in a hand replayer. Events raised by ReplayerSeatViewModel are
 * turned into WPF animations on the seat's bet chips, extra chips, cards, action label and drop
 * shadow. Handlers are attached when the DataContext changes or the control loads, and detached
 * when it unloads. Most chip moves go through AnimateTranslate, which places a new
 * TranslateTransform at a start offset and animates it to an end offset. Some completion callbacks
 * write bet and chip amounts back to the view model once the chips have landed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Common;
using ZenreVex.Poker;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer
{
	/// <summary>
	/// Interaction logic for ReplayerSeatView.xaml
	/// </summary>
	public partial class ReplayerSeatView : UserControl
	{
		/// <summary>
		/// Each translation and each fade that AnimateTranslate starts runs for this many
		/// milliseconds.
		/// </summary>
		public int ChipsAnimationDurationMs = 530;
		public int FoldAnimationDurationMs = 300;
		public int ActionAnimationDurationMs = 300;
		public int IsActiveAnimationDurationMs = 300;

		public int ChipsFromPotAtSdAnimDelayMs = 100;

		/// <summary>
		/// How long the action label stays fully visible before it fades back out, in milliseconds.
		/// </summary>
		public int LastActionShowDurationMs => 200;

		public ReplayerSeatViewModel ViewModel { get; set; }

		public FrameworkElement ChipsView => ChipsStackPanel;

		public ReplayerSeatView()
		{
			InitializeComponent();
			
			// The explicit cast requires the DataContext to be a ReplayerSeatViewModel or null,
			// and handlers move from the old model to the new one.
			DataContextChanged += (a, b) =>
			{
				if (ViewModel != null)
					Unsubscribe(ViewModel);

				ViewModel = (ReplayerSeatViewModel) b.NewValue;
				if (ViewModel != null)
					Subscribe(ViewModel);
			};

			Loaded += (a, b) =>
			{
				Subscribe(ViewModel);
			};

			Unloaded += (a, b) =>
			{
				// ViewModel keeps its reference here, so a later Loaded can attach the handlers
				// again.
				Unsubscribe(ViewModel);
			};
		}

		private void Unsubscribe(ReplayerSeatViewModel viewModel)
		{
			if (viewModel == null)
				return;

			viewModel.ActionAnimated -= OnActionAnimated;
			viewModel.FoldAnimated -= OnFoldAnimated;
			viewModel.FoldBackAnimated -= OnFoldBackAnimated;
			viewModel.ChipsToWinnerAnimated -= OnChipsToWinnerAnimated;
			viewModel.IsActiveAnimated -= OnIsActiveAnimated;

			viewModel.ChipsAnimated -= OnChipsAnimated;
			viewModel.ChipsToPotAnimated -= OnChipsToPotAnimated;
			viewModel.ChipsBackAnimated -= OnChipsBackAnimated;
			viewModel.ExtraChipsAnimated -= OnExtraChipsAnimated;
			viewModel.ExtraChipsBackAnimated -= OnExtraChipsBackAnimated;
			viewModel.ChipsToPotBackAnimated -= OnChipsToPotBackAnimated;
		}

		private void Subscribe(ReplayerSeatViewModel viewModel)
		{
			if (viewModel == null)
				return;

			// Detaching first keeps each handler attached once when both DataContextChanged and
			// Loaded subscribe the same model.
			Unsubscribe(viewModel);

			viewModel.ActionAnimated += OnActionAnimated;
			viewModel.FoldAnimated += OnFoldAnimated;
			viewModel.FoldBackAnimated += OnFoldBackAnimated;
			viewModel.ChipsToWinnerAnimated += OnChipsToWinnerAnimated;
			viewModel.IsActiveAnimated += OnIsActiveAnimated;
			viewModel.ChipsToPotBackAnimated += OnChipsToPotBackAnimated;

			viewModel.ChipsAnimated += OnChipsAnimated;
			viewModel.ChipsToPotAnimated += OnChipsToPotAnimated;
			viewModel.ChipsBackAnimated += OnChipsBackAnimated;
			viewModel.ExtraChipsAnimated += OnExtraChipsAnimated;
			viewModel.ExtraChipsBackAnimated += OnExtraChipsBackAnimated;
		}

		public void OnChipsAnimated()
		{
			// Offsets are measured from ChipsLeftBottomCorner, so the seat centre minus that
			// corner places the chips over the seat: with centre (200,300) and corner (180,250)
			// the X offset is 20 and the Y offset is 50, and the chips slide from (20,50) to (0,0)
			// while fading in.
			var chipsStart = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
			var chipsEnd = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;

			AnimateTranslate(ChipsView, chipsStart, chipsEnd, 0, 0, EasingMode.EaseOut, EasingMode.EaseInOut, 1, null);
		}

		public void OnChipsBackAnimated()
		{
			var chipsStart = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
			var chipsEnd = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;

			// This runs the reverse of OnChipsAnimated: chips fade out toward the seat and both
			// amounts are zeroed when they arrive.
			AnimateTranslate(ChipsView, 0, 0, chipsStart, chipsEnd, EasingMode.EaseIn, EasingMode.EaseIn, 0, SetBetAmountToZero);
		}

		public void OnExtraChipsBackAnimated(double deltaChipsAmount, double deltaBetAmount)
		{
			// The shown amount is rounded to two places and made positive, so a negative delta
			// still draws a chip stack.
			ExtraChips.Content = CreateChipsView(Math.Abs(deltaChipsAmount.Rounded(2)));
			// The stack is made visible before it fades to 0 on its way to the seat; the view
			// model amounts are left unchanged.
			ExtraChips.Opacity = 1;

			var extraChipsStart = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
			var extraChipsEnd = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;

			AnimateTranslate(ExtraChips, 0, 0, extraChipsStart, extraChipsEnd, EasingMode.EaseIn, EasingMode.EaseIn, 0, null);
		}

		public void OnExtraChipsAnimated(double deltaChipsAmount, double deltaBetAmount)
		{
			ExtraChips.Content = CreateChipsView(Math.Abs(deltaChipsAmount.Rounded(2)));

			var extraChipsStart = ViewModel.SeatBounds.Center.X - ViewModel.ChipsLeftBottomCorner.X;
			var extraChipsEnd = ViewModel.SeatBounds.Center.Y - ViewModel.ChipsLeftBottomCorner.Y;

			// The amounts change only after the extra chips reach the bet spot. Since keepOpacity
			// is false, the fade is removed when it ends, and the callback hides the stack by
			// setting its opacity to 0.
			AnimateTranslate(ExtraChips, extraChipsStart, extraChipsEnd, 0, 0, EasingMode.EaseOut, EasingMode.EaseIn, 1, () =>
			{
				var viewModel = ViewModel;
				if (viewModel != null)
				{
					viewModel.BetAmount += Math.Abs(deltaBetAmount.Rounded(2));
					// The bet delta is rounded to two places before it is added, but the chip
					// delta is added unrounded.
					viewModel.ChipsAmount += Math.Abs(deltaChipsAmount);
				}

				if (ExtraChips == null)
					return;

				ExtraChips.Opacity = 0;
			}, false);
		}

		public void OnChipsToPotAnimated(Point potCenter)
		{
			var viewModel = ViewModel;
			if (viewModel == null)
				return;

			// FillBehavior.Stop lets the transform and the opacity fall back to their base values
			// after the move to the pot, while SetBetAmountToZero clears the amounts at the same
			// time.
			AnimateTranslate(ChipsView, 0, 0, potCenter.X - viewModel.ChipsLeftBottomCorner.X, potCenter.Y - viewModel.ChipsLeftBottomCorner.Y,
				EasingMode.EaseInOut, EasingMode.EaseInOut, 0, SetBetAmountToZero, false, 0, FillBehavior.Stop);
		}

		public void OnChipsToPotBackAnimated(Point potCenterPoint)
		{
			// The chips start hidden at the pot and fade in to 1 as they travel back to the bet
			// spot.
			ChipsView.Opacity = 0;

			var chipsStartX = -ViewModel.ChipsLeftBottomCorner.X + potCenterPoint.X;
			var chipsStartY = -ViewModel.ChipsLeftBottomCorner.Y + potCenterPoint.Y;

			AnimateTranslate(ChipsView, chipsStartX, chipsStartY, 0, 0, EasingMode.EaseInOut, EasingMode.EaseInOut, 1, null);
		}

		public void OnIsActiveAnimated()
		{
			if (ViewModel.IsActive)
			{
				// An active seat grows a shadow with blur 15 and depth 5, and an inactive one
				// shrinks it to 0.
				SeatShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty, new DoubleAnimation(15, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
				SeatShadowEffect.BeginAnimation(DropShadowEffect.ShadowDepthProperty, new DoubleAnimation(5, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
			}
			else
			{
				SeatShadowEffect.BeginAnimation(DropShadowEffect.BlurRadiusProperty, new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
				SeatShadowEffect.BeginAnimation(DropShadowEffect.ShadowDepthProperty, new DoubleAnimation(0, TimeSpan.FromMilliseconds(IsActiveAnimationDurationMs)));
			}
		}

		public void OnChipsToWinnerAnimated(double wonchips, double wonamount)
		{
			var chipsStartX = ViewModel.ParentHandViewModel.PotChipsStartPoint.X - ViewModel.ChipsLeftBottomCorner.X;
			var chipsStartY = ViewModel.ParentHandViewModel.PotChipsStartPoint.Y - ViewModel.ChipsLeftBottomCorner.Y;

			// An opacityTo of -1 skips the fade in AnimateTranslate, so only the position moves
			// from the pot start point back to the bet spot.
			AnimateTranslate(ChipsView, chipsStartX, chipsStartY, 0, 0, EasingMode.EaseInOut, EasingMode.EaseInOut, -1, null);
		}

		public void OnFoldBackAnimated()
		{
			var viewModel = ViewModel;
			if (viewModel == null)
				return;

			// Hidden cards come back only when some exist, and visible cards whenever the list is
			// not null, each fading in from 0.
			if (ViewModel.HiddenCards != null && ViewModel.HiddenCards.Count > 0)
			{
				HiddenCards.Opacity = 0;
				HiddenCards.AnimateOpacity(1, FoldAnimationDurationMs);
			}

			if (ViewModel.VisibleCards != null)
			{
				VisibleCards.Opacity = 0;

				VisibleCards.AnimateOpacity(1, FoldAnimationDurationMs);
			}
		}

		public void OnFoldAnimated()
		{
			var viewModel = ViewModel;
			if (viewModel == null)
				return;

			if (ViewModel.HiddenCards != null && ViewModel.HiddenCards.Count > 0)
			{
				// The flag is true while the fade runs and is set back to false in its completion
				// callback. FillBehavior.Stop removes the animated opacity afterward.
				ViewModel.IsCardsHidden = true;
				HiddenCards.AnimateOpacity(0, FoldAnimationDurationMs, null, FillBehavior.Stop, () => { viewModel.IsCardsHidden = false; });
			}

			if (ViewModel.VisibleCards != null && ViewModel.VisibleCards.Count > 0)
			{
				ViewModel.IsCardsVisible = true;
				VisibleCards.AnimateOpacity(0, FoldAnimationDurationMs, null, FillBehavior.Stop, () => { viewModel.IsCardsVisible = false; });
			}
		}

		public void OnActionAnimated(ActionTypes actionType)
		{
			// The nickname hides while the action label takes its place.
			NicknameTextBlock.Opacity = 0;

			ActionTextBlock.Text = actionType.ToLongAbbr().ToUpper();

			var animation = new DoubleAnimation
			{
				To = 1,
				Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs)
			};

			// The label fades in over 300 ms, holds for 200 ms, then fades out over 300 ms: about
			// 800 ms in all with the defaults. Without a parent hand model the label stays shown
			// and the nickname stays hidden.
			animation.Completed += (a, b) =>
			{
				var handViewModel = ViewModel?.ParentHandViewModel;
				if (handViewModel == null)
					return;

				var animation2 = new DoubleAnimation
				{
					To = 0,
					Duration = TimeSpan.FromMilliseconds(ActionAnimationDurationMs),
					BeginTime = TimeSpan.FromMilliseconds(LastActionShowDurationMs)
				};

				animation2.Completed += (a2, b2) =>
				{
					// The nickname returns only if the label has really faded to near zero.
					if (ActionTextBlock.Opacity.IsAlmostZero())
						NicknameTextBlock.Opacity = 1;
				};

				ActionTextBlock.BeginAnimation(OpacityProperty, animation2);
			};

			ActionTextBlock.BeginAnimation(OpacityProperty, animation);
		}

		public void AnimateTranslate(FrameworkElement view, double fromX, double fromY, double toX, double toY,
			EasingMode easeX, EasingMode easeY, double opacityTo, Action onCompleted,
			bool keepOpacity = true, int delayMs = 0, FillBehavior fillBehavior = FillBehavior.HoldEnd)
		{
			// A new transform replaces any earlier one, so each move starts from its own from
			// offsets and no running translation carries over.
			var transform = new TranslateTransform(fromX, fromY);
			view.RenderTransform = transform;

			var translateTransformX = new DoubleAnimation
			{
				To = toX,
				Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
				EasingFunction = new ExponentialEase
				{
					EasingMode = easeX
				},
				BeginTime = TimeSpan.FromMilliseconds(delayMs),
				FillBehavior = fillBehavior
			};

			var translateTransformY = new DoubleAnimation
			{
				To = toY,
				Duration = TimeSpan.FromMilliseconds(ChipsAnimationDurationMs),
				EasingFunction = new ExponentialEase
				{
					EasingMode = easeY
				},
				BeginTime = TimeSpan.FromMilliseconds(delayMs),
				FillBehavior = fillBehavior
			};

			// The callback hangs on the X animation alone, which ends with the Y animation because
			// both share the same duration and delay.
			if (onCompleted != null)
				translateTransformX.Completed += (s, e) => { onCompleted(); };

			transform.BeginAnimation(TranslateTransform.XProperty, translateTransformX);
			transform.BeginAnimation(TranslateTransform.YProperty, translateTransformY);

			// A negative opacityTo turns the fade off. A fade to zero eases in and any other fade
			// eases out.
			if (opacityTo >= 0)
				view.AnimateOpacity(opacityTo, ChipsAnimationDurationMs, easing: new ExponentialEase { EasingMode = opacityTo.IsAlmostZero() ? EasingMode.EaseIn : EasingMode.EaseOut }, keepOpacity: keepOpacity ? FillBehavior.HoldEnd : FillBehavior.Stop,
					delayMs: delayMs);
		}

		public Chips.ChipsView CreateChipsView(double chipsAmount)
		{
			// The amount is split into chips from the profile's chip set, then grouped into heaps
			// limited by MaxChipHeapsInBet and MaxChipsInHeap.
			var chipsView = new Chips.ChipsView
			{
				ChipWidth = ViewModel.ChipWidth,
				Chips = ChipHelper.GetChipHeaps(ChipHelper.GetChips(chipsAmount, ViewModel.ReplayerProfile.Chips),
					ViewModel.ReplayerProfile.MaxChipHeapsInBet,
					ViewModel.ReplayerProfile.MaxChipsInHeap)
			};

			return chipsView;
		}

		public void SetBetAmountToZero()
		{
			// Both the bet amount and the chips amount are cleared, and this runs as a completion
			// callback when chips finish leaving the bet spot.
			ViewModel.BetAmount = 0;
			ViewModel.ChipsAmount = 0;
		}
	}
}
