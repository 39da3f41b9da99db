/*
 * Plays a staged opening animation for a popup of add buttons and toggles that popup from a
 * button. The load handler hides every element, then slides the root grid up while widening it.
 * Each completion handler starts the next step: the close button and title fade in, then five add
 * buttons slide and fade in one after another. The _isClosing flag is shared by all steps. It is
 * set when the sequence starts and cleared when the sequence ends or finds the popup closed, and
 * while it is set the add button's click is ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageStartingDialogView : UserControl
    {
        private const int _animTime = 150;
        private const int _animDelayDelta = 100;
        /// <summary>
        /// True while the opening sequence runs, despite its name; AddButton_OnClick does nothing
        /// while it is set.
        /// </summary>
        private bool _isClosing = false;
        
        private CreateTableCommandParameter _createTableParam;
        public CreateTableCommandParameter CreateTableCommandParameter
        {
            set => _createTableParam = value;
            get => _createTableParam;
        } 

        private void StatPageStartingDialogView_OnIsVisibleChanged(object sender, EventArgs e)
        {
            // Hides every animated element so that nothing shows before the opening sequence fades
            // it back in.
            SetOpacity(0);
        }

        private void SetOpacity(int opacity)
        {
            ButtonAddNotes.Opacity = opacity;
            Popup.Opacity = opacity;
            CreateTextBlock.Opacity = opacity;
            CloseButton.Opacity = opacity;
            ButtonAddTable.Opacity = opacity;
            ButtonAddHands.Opacity = opacity;
            ButtonAddTabs.Opacity = opacity;
            ButtonAddPreflopDiagram.Opacity = opacity;
        }

        /// <summary>
        /// Sequence: widen the grid horizontally, then slide it up, then AnimationToExpand_Complete
        /// fades in the contents.
        /// </summary>
        private void StatPageStartingDialogView_OnLoaded(object sender, EventArgs e)
        {
            _isClosing = true;
            SetOpacity(0);
            // Only the popup itself is shown again, so its container is visible while its children
            // stay hidden.
            Popup.Opacity = 1;

            // Starts the grid 20 pixels short of a full border height below its final place; a
            // 100-pixel border starts it 80 pixels down.
            var tMove = new TranslateTransform(0, RootBorder.ActualHeight - 20);
            TransformGroup transform = new TransformGroup();
            transform.Children.Add(tMove);

            // Half width, scaled about the horizontal centre so it widens evenly to both sides.
            var scl = new ScaleTransform(0.5, 1) { CenterX = RootGrid.ActualWidth / 2 };
            transform.Children.Add(scl);
            RootGrid.RenderTransform = transform;
            
            // Integer division gives 75 ms for the widening step.
            var animation = new DoubleAnimation(1, TimeSpan.FromMilliseconds(_animTime/2))
            {
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut }
            };
            animation.Completed += (s2, e2) =>
            {
                // If the popup closed during the widening, the chain stops here and the flag is
                // cleared so clicks work again.
                if (Popup.IsOpen)
                {
                    var moveAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(_animTime)) {
                        EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut }
                    };
                    moveAnimation.Completed += AnimationToExpand_Complete;
                    tMove.BeginAnimation(TranslateTransform.YProperty, moveAnimation);
                }
                else 
                    _isClosing = false;
            };
            scl.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
        }

        private void AnimationToExpand_Complete(object sender, EventArgs e)
        {
            if (!Popup.IsOpen)
            {
                _isClosing = false;
                return;
            }

            // FillBehavior.Stop releases the animated value, so the callback writes the lasting
            // opacity: 1 if the popup is still open, else 0.
            CloseButton.AnimateOpacity(1, _animTime / 2, new ExponentialEase() { EasingMode = EasingMode.EaseOut },
                FillBehavior.Stop, () => CloseButton.Opacity = Popup.IsOpen ? 1 : 0, 0);
            CreateTextBlock.AnimateOpacity(1, _animTime / 2, new ExponentialEase() { EasingMode = EasingMode.EaseOut },
                FillBehavior.Stop, () => CreateTextBlock.Opacity = Popup.IsOpen ? 1 : 0, 0);

            // Delays of 75, 175, 275, 375 and 475 ms bring the buttons in 100 ms apart; each fade
            // lasts 150 ms.
            ExpandItem(ButtonAddTable, _animTime, _animTime / 2);
            ExpandItem(ButtonAddTabs, _animTime, _animTime / 2 + _animDelayDelta);
            ExpandItem(ButtonAddPreflopDiagram, _animTime, _animTime / 2 + 2 * _animDelayDelta);
            ExpandItem(ButtonAddHands, _animTime, _animTime / 2 + 3 * _animDelayDelta);
            ExpandItem(ButtonAddNotes, _animTime, _animTime / 2 + 4 * _animDelayDelta).Completed += (s3, e3) => _isClosing = false;
        }

        /// <summary>
        /// Slides el in from 60 pixels to the left while fading it in, both starting after
        /// extraDelay ms and lasting delay ms; returns the fade so callers can attach to its
        /// completion.
        /// </summary>
        private DoubleAnimation ExpandItem(UIElement el, int delay, int extraDelay)
        {            
            var transform = new TranslateTransform();
            el.RenderTransform = transform;
            
            var translateAnimation = new DoubleAnimation(-60, 0, TimeSpan.FromMilliseconds(delay));
            translateAnimation.BeginTime = TimeSpan.FromMilliseconds(extraDelay);
            translateAnimation.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut };
            
            transform.BeginAnimation(TranslateTransform.XProperty, translateAnimation);
            
            // Because this fade stops rather than holds, the Completed handler below sets the
            // final opacity by hand.
            var AddButton_OpacityAnimation = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(delay), FillBehavior.Stop);            
            AddButton_OpacityAnimation.BeginTime = TimeSpan.FromMilliseconds(extraDelay);
            AddButton_OpacityAnimation.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut };
            
            AddButton_OpacityAnimation.Completed += (s, e) =>
            {
                el.Opacity = Popup.IsOpen ? 1 : 0;
                if (el == ButtonAddNotes)
                    _isClosing = false;
            };
            el.BeginAnimation(UIElement.OpacityProperty, AddButton_OpacityAnimation);
            return AddButton_OpacityAnimation;
        }

        /// <summary>
        /// Clicks are ignored during the opening sequence; otherwise each click flips the popup
        /// between open and closed.
        /// </summary>
        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!_isClosing)
                Popup.IsOpen = !Popup.IsOpen;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e) => Popup.IsOpen = false;

        /// <summary>
        /// Closes the popup so it does not stay open after the control is unloaded.
        /// </summary>
        private void StatPageStartingDialogView_OnUnLoaded(object sender, RoutedEventArgs e) => Popup.IsOpen = false;
	}
}
