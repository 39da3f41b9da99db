/*
 * Shows a cell's text in a WPF Border, either as a read-only TextBlock bound to the view model's
 * Text or, in edit mode, as a borderless text box filled from Text plus any buffered typed
 * characters. The view model is read lazily from DataContext. Its PropertyChanged events copy the
 * alignments onto the border and swap between the two children. Leaving edit mode writes the text
 * box contents back to Text. Losing focus, Return or Escape all end editing, the last two by
 * moving keyboard focus to the nearest focusable parent whose DataContext is an IKeyboardScope.
 */
using Common;
using ZenreVex.Common;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.PopupHudEditor
{
    public class TextCellContentViewManual : Border
    {
        private TextCellContentViewModel cvm;
        private StatsTableCellViewModel scvm;
        private TextBox tb_old;

        /// <summary>
        /// Reads DataContext only while the cache is null, so the first view model found is kept
        /// until OnPropertyChanged replaces it.
        /// </summary>
        private TextCellContentViewModel CVM
        {
            get
            {
                if (cvm == null)
                    cvm = DataContext as TextCellContentViewModel;

                return cvm;
            }
        }

		/// <summary>
		/// Takes the DataContext of the element two levels up the visual tree and caches it, so
		/// later re-parenting is not picked up.
		/// </summary>
		private StatsTableCellViewModel SCVM
		{
			get
			{
				if (scvm == null)
				{
					var parent1 = VisualTreeHelper.GetParent(this) as FrameworkElement;
					var parent2 = VisualTreeHelper.GetParent(parent1) as FrameworkElement;
					scvm = parent2.DataContext as StatsTableCellViewModel;
				}

				return scvm;
			}
		}

		protected override void OnInitialized(EventArgs e1)
        {
            base.OnInitialized(e1);

            // Unloaded removes the PropertyChanged subscription made below.
            Unloaded += TextCellContentView_Unloaded;

            // A transparent brush, unlike a null background, lets the whole cell area receive
            // mouse hits.
            Background = Brushes.Transparent;

            if (CVM.IsInEditMode)
                InitializeEditMode();
            else
                InitializeTextMode();

            CVM.PropertyChanged += CVM_PropertyChanged;

            VerticalAlignment = CVM.VerticalAlignment;
            HorizontalAlignment = CVM.HorizontalAlignment;
        }

        private void Switch()
        {
            if (CVM.IsInEditMode)
                InitializeEditMode();
            else
                InitializeTextMode();

            CVM.PropertyChanged += CVM_PropertyChanged;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == FrameworkElement.DataContextProperty)
            {
                if (e.NewValue != e.OldValue)
                {
                    var oldVm = e.OldValue as TextCellContentViewModel;
                    var newVm = e.NewValue as TextCellContentViewModel;

                    // Only a switch between two view models is handled; a change to or from null
                    // leaves the cached view model and its subscription untouched.
                    if (oldVm != null && newVm != null)
                    {
                        oldVm.PropertyChanged -= CVM_PropertyChanged;
                        cvm = newVm as TextCellContentViewModel;

                        Switch();
                    }
                }
            }
        }


        private void CVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			if (e.PropertyName == "HorizontalAlignment")
			{
				HorizontalAlignment = CVM.HorizontalAlignment;
				return;
			}

			if (e.PropertyName == "VerticalAlignment")
			{
				VerticalAlignment = CVM.VerticalAlignment;
				return;
			}

            if (e.PropertyName == "IsInEditMode")
            {
                HandleEditModeChange(CVM.IsInEditMode);
            }
        }

        /// <summary>
        /// Each edit session creates a new text box, so its handler is detached here; setting
        /// IsInEditMode first rebuilds the text view from that box's text.
        /// </summary>
        private void OnTBLostFocus(object sender, RoutedEventArgs e)
        {
            CVM.IsInEditMode = false;
            ((TextBox)sender).LostFocus -= OnTBLostFocus;
        }

        private void TextCellContentView_Unloaded(object sender, RoutedEventArgs e)
        {
            CVM.PropertyChanged -= CVM_PropertyChanged;
        }

        private void HandleEditModeChange(bool isInEditMode)
        {
            if (isInEditMode)
            {
                InitializeEditMode();
            }
            else
            {
                InitializeTextMode();
            }
        }

        private void InitializeEditMode()
        {
            var tb = GetTextBox();
            Child = tb;

            tb.Loaded += OnTBLoaded;
            tb.LostFocus += OnTBLostFocus;
        }

        /// <summary>
        /// This must run while the text box is still Child, so the edited text is saved into
        /// CVM.Text before the child is replaced.
        /// </summary>
        private void InitializeTextMode()
        {
            if (Child is TextBox)
            {
                var otb = Child as TextBox;
                CVM.Text = otb.Text;
            }

            // Blank or whitespace-only text leaves the cell with no child at all.
            if (string.IsNullOrWhiteSpace(CVM.Text))
            {
                Child = null;
                return;
            }

            var tb = new TextBlock();
            // These bindings have no explicit source, so they resolve against the inherited
            // DataContext.
            tb.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value"));
            tb.SetBinding(TextBlock.TextProperty, new Binding("Text") { Mode = BindingMode.OneWay });

            Child = tb;
        }

        /// <summary>
        /// If typing started the edit, the caret goes after the buffered characters and the buffer
        /// is cleared; otherwise the caret goes to the character under the mouse, and a negative
        /// index is ignored.
        /// </summary>
        private void OnTBLoaded(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;

            tb.Focus();

            if (CVM.EditableCharBuf != null)
            {
                tb.CaretIndex = tb.Text.Length;
                CVM.EditableCharBuf = null;
            }
            else
            {
                var cpos = tb.GetCharacterIndexFromPoint(Mouse.GetPosition(tb), true);

                if (cpos >= 0)
                {
                    tb.CaretIndex = tb.GetCharacterIndexFromPoint(Mouse.GetPosition(tb), true);
                }
            }
        }

        private TextBoxNoMenu GetTextBox()
        {
            // Text "ab" with buffered "c" starts the box as "abc".
            var tb = new TextBoxNoMenu
            {
                Background = Brushes.Transparent,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0),
                Text = CVM.Text + CVM.EditableCharBuf,
                TextWrapping = TextWrapping.WrapWithOverflow
            };

            tb.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value"));

            // Arrow keys hand focus to the enclosing keyboard scope only when the caret is at the
            // end of the text; elsewhere they move within the text.
            tb.PreviewKeyDown += (s, e) =>
            {
                if (e.Key.IsArrow())
                {
                    if (tb.CaretIndex == tb.Text.Length)
                    {
                        var scope = tb.FindParentsWithDataContext<IKeyboardScope>().FirstOrDefault(x => x.Focusable);

                        if (scope != null)
                            Keyboard.Focus(scope);
                    }
                }
            };

            tb.KeyDown += (s, e) =>
            {
                // Ctrl+Return inserts a line break at the caret: with "abcd" and the caret at 3,
                // the text becomes "abc\nd" and the caret moves to 4.
                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Return)
                {
                    var ci = tb.CaretIndex;
                    tb.Text = tb.Text.Insert(ci, "\n");
                    tb.CaretIndex = ci + 1;
                    return;
                }

                if (e.Key != Key.Return && e.Key != Key.Escape)
                    return;

                // Moving focus to the scope makes the box lose focus, which ends editing through
                // OnTBLostFocus; Escape therefore keeps the typed text as well.
                var scope2 = tb.FindParentsWithDataContext<IKeyboardScope>().FirstOrDefault(x => x.Focusable);

                if (scope2 != null)
                    Keyboard.Focus(scope2);
                else
                    CVM.IsInEditMode = false;
            };

            return tb;
        }
    }
}
