/*
 * Holds a text cell's text, alignment and font for editing. SetModel copies a TextCellContent into
 * the fields, and GetModel writes them back. Only Text edits record undo steps, through the shared
 * UndoRedoManager. The font is wrapped in a templatable view model that falls back to the default
 * font when the stored options are missing or invalid.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Text typed into a cell, with its alignment and font. A change of the text is one undo step;
    /// IsInEditMode switches the cell between showing and editing the text.
    /// </summary>
    public class TextCellContentViewModel : ViewModelBase<TextCellContent>, IHasAlignment, IHasTemplatableFontOptionsViewModel
    {
        private readonly UndoRedoManager _undoRedoManager;
        private string _text;
        private bool _isInEditMode;
        private string _editableCharBuf;
        private HorizontalAlignment _horizontalAlignment;
        private VerticalAlignment _verticalAlignment;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> _fontOptions;

        /// <summary>
        /// With setModel false the fields keep their defaults until SetModel is called. The undo
        /// manager is stored first because SetModel hands it to the font options wrapper.
        /// </summary>
        public TextCellContentViewModel(TextCellContent model, UndoRedoManager undoRedoManager, object parent, bool setModel = true)
            : base(model, false, parent)
        {
            _undoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(model);
        }

        public string Text
        {
            get => _text;
            set
            {
                // An assignment of the same value returns here, so it neither records an undo step
                // nor raises a change.
                if (_text == value)
                    return;

                string previous = _text;
                // The undo action sets the old value back through this setter, so undoing raises
                // the change notification too. With a null manager the change simply records no
                // undo step.
                _undoRedoManager?.Push(x => x.Text = previous, this, "TextCell.Text");
                _text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        public bool IsInEditMode
        {
            get => _isInEditMode;
            set
            {
                _isInEditMode = value;
                RaisePropertyChanged(nameof(IsInEditMode));
            }
        }

        /// <summary>
        /// The character typed on a cell that was not in edit mode: editing starts with it.
        /// </summary>
        public string EditableCharBuf
        {
            get => _editableCharBuf;
            set
            {
                _editableCharBuf = value;
                RaisePropertyChanged(nameof(EditableCharBuf));
            }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set
            {
                _horizontalAlignment = value;
                RaisePropertyChanged(nameof(HorizontalAlignment));
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set
            {
                _verticalAlignment = value;
                RaisePropertyChanged(nameof(VerticalAlignment));
            }
        }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get => _fontOptions;
            set
            {
                _fontOptions = value;
                RaisePropertyChanged(nameof(FontOptions));
            }
        }

        public override void SetModel(TextCellContent model)
        {
            Model = model;
            // Loading the text is no edit, so it bypasses the undo step of the setter.
            _text = model.Text;
            RaisePropertyChanged(nameof(Text));
            HorizontalAlignment = model.HorizontalAlignment;
            VerticalAlignment = model.VerticalAlignment;
            // A null or invalid template is replaced by one wrapping FontOptions.Default, so the
            // view always has a font to show. The wrapper is given the undo manager, so its own
            // edits can be undone as well.
            FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
                model.TemplatableFontOptions != null && model.TemplatableFontOptions.IsValid() ? model.TemplatableFontOptions : new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
                x => new FontOptionsViewModel(x), _undoRedoManager);
        }

        public override TextCellContent GetModel(TextCellContent model)
        {
            // The caller's instance is filled in and returned, not a new one.
            model.Text = Text;
            model.HorizontalAlignment = HorizontalAlignment;
            model.VerticalAlignment = VerticalAlignment;
            // When this stores null, the next SetModel puts the default font in its place.
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();
            return model;
        }

        public override string ToString()
        {
            // Text can be null before anything is loaded, and then so is this result.
            return Text;
        }
    }
}
