using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using Common;
using ZenreVex.Poker;
using Common.CompositeEvents;
using Common.Helpers;
using ZenreVex.DataView;
using ZenreVex.Common;
using ProtoBuf;
using ZenreVex.Config;

namespace ZenreVex.Config
{
    [ProtoContract]
    public class ConfigCurrencies : global::Common.SingleFileObject<ConfigCurrencies>
    {
        static ConfigCurrencies()
        {
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigCurrencies>>().Subscribe((c) => MainUnits = I.MainCurrency.ToAmountUnits());
            MainUnits = I.MainCurrency.ToAmountUnits();
        }

        /// <summary>
        /// Derived from MainCurrency through ToAmountUnits and refreshed by the static constructor,
        /// so code outside this class can read it without touching I.
        /// </summary>
        public static AmountUnits MainUnits;

        private static ConfigCurrencies _i;
        /// <summary>
        /// The first read creates the object and calls Load. Later reads return the same instance,
        /// because _i is only assigned here.
        /// </summary>
        public static ConfigCurrencies I { get { return _i ?? (_i = new ConfigCurrencies().Load()); } }

        /// <summary>
        /// The ProtoMember numbers are the protobuf field tags in the saved file. Renumbering them
        /// would make existing files map onto the wrong properties.
        /// </summary>
        [ProtoMember(1)]
        public double EuroToUsdRatio { get; set; }

        [ProtoMember(2)]
        public double PountToUsdRatio { get; set; }

        [ProtoMember(3)]
        public Currencies MainCurrency { get; set; }
    }
    [System.Serializable]
    [ProtoContract]
    public class ConfigBetaSerial : global::Common.SingleFileObject<ConfigBetaSerial>
    {
        /// <summary>
        /// Uses the same lazy pattern as ConfigCurrencies: created and loaded on the first read of
        /// I.
        /// </summary>
        private static ConfigBetaSerial _i;
        public static ConfigBetaSerial I { get { return _i ?? (_i = new ConfigBetaSerial().Load()); } }

        [ProtoMember(1)] public string BetaSerial;
    }
    public class BadgeViewModel : MultiEntityViewModel<Model.Badge>
    {
        #region Properties
        private string _ImagePath;
        public string ImagePath
        {
            get { return _ImagePath; }
            set
            {
                _ImagePath = value;
                RaisePropertyChanged(() => ImagePath);
            }
        }

        private string _ImageFileName;
        public string ImageFileName
        {
            get
            {
                return _ImageFileName;
            }
            set
            {
                _ImageFileName = value;
                RaisePropertyChanged(() => ImageFileName);
            }
        }

        private StatisticalExpressionViewModel _Expression;
        public StatisticalExpressionViewModel Expression
        {
            get { return _Expression; }
            set
            {
                _Expression = value;
                RaisePropertyChanged(() => Expression);
            }
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        private ColorPickerViewModel _BorderBrushPicker;
        public ColorPickerViewModel BorderBrushPicker
        {
            get { return _BorderBrushPicker; }
            set
            {
                _BorderBrushPicker = value;
                RaisePropertyChanged(() => BorderBrushPicker);
            }
        }

        private string _Background;
        public string Background
        {
            get { return _Background; }
            set
            {
                _Background = value;
                RaisePropertyChanged(() => Background);
            }
        }

        private ColorPickerViewModel _BackgroundPicker;
        public ColorPickerViewModel BackgroundPicker
        {
            get { return _BackgroundPicker; }
            set
            {
                _BackgroundPicker = value;
                RaisePropertyChanged(() => BackgroundPicker);
            }
        }

        private FontOptionsViewModel _FontOptions;
        public FontOptionsViewModel FontOptions
        {
            get { return _FontOptions; }
            set
            {
                _FontOptions = value;
                RaisePropertyChanged(() => FontOptions);
            }
        }

        private BorderOptionsViewModel _Border;
        public BorderOptionsViewModel Border
        {
            get { return _Border; }
            set
            {
                _Border = value;
                RaisePropertyChanged(() => Border);
            }
        }
        #endregion

        /// <summary>
        /// Sub view models are rebuilt from the model on every call. BackgroundPicker must already
        /// be assigned, because this only sets its SelectedColor. ImagePath is rebuilt from
        /// Directories.Images plus the stored file name, because the model keeps only the name.
        /// </summary>
        public override void SetModel(Model.Badge model)
        {
            base.SetModel(model);

            ImagePath = Directories.Images + "\\" + model.ImageFileName;
            ImageFileName = model.ImageFileName;
            // ShouldBeBoolean marks the badge condition as an expression that has to yield true or
            // false.
            Expression = new StatisticalExpressionViewModel(model.StatisticalExpression, true){ShouldBeBoolean = true};
            Text = model.Text;
            Border = new BorderOptionsViewModel(model.Border);
            FontOptions = new FontOptionsViewModel(model.FontOptions);
            BackgroundPicker.SelectedColor = model.Background;
            Background = model.Background;
        }

        /// <summary>
        /// Writes into the model it is given and returns that same instance. Expression, Border and
        /// FontOptions must be non-null, which SetModel guarantees.
        /// </summary>
        public override Model.Badge GetModel(Model.Badge model)
        {
            base.GetModel(model);
            model.ImageFileName = ImageFileName;
            model.StatisticalExpression = Expression.GetModel();
            model.Text = Text;
            model.Border = Border.GetModel();
            model.Background = Background;
            model.FontOptions = FontOptions.GetModel();
            // Derived rather than stored: Text "  " gives IsText false, and Text "VPIP" gives
            // true.
            model.IsText = !string.IsNullOrWhiteSpace(Text);

            return model;
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand. If the dialog returns nothing, the
        /// command exits without changing the badge.
        /// </summary>
        public ICommand ChangeImageCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    string from = null;
                    var files = (Workflow.Get<IFileDialogs>().ChooseFiles(false, FileDialogHelper.ImageFilter));
                    var res = files?.FirstOrDefault();
                    if (res != null)
                        from = res;
                    else
                        return;

                    if (from != null)
                    {
                        // The chosen image is copied into the images folder, so the badge refers
                        // to a file under Directories.Images and not to where the user picked it.
                        var toFileName = FileHelper.GetFilePathInAnotherDir(from, Directories.Images);

                        DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(toFileName));

                        try
                        {
                            // Overwrite is true, so an existing image with the same target name is
                            // replaced.
                            File.Copy(from, toFileName, true);
                        }
                        catch (Exception ex)
                        {
                            // On a failed copy the message is shown and ImagePath and
                            // ImageFileName keep their old values.
                            MessageBox.Show(ex.Message);
                            return;
                        }

                        ImagePath = toFileName;
                        // Only the file name is persisted by GetModel; the full path here is used
                        // for display.
                        ImageFileName = FileHelper.GetJustFileName(toFileName);
                    }
                });
            }
        }

        public ICommand OpenExpressionHelperCommand => new RelayCommand(OpenExpressionHelperExecute);

        /// <summary>
        /// Opens the expression-syntax help address through UrlHelper. The address is picked from
        /// the current ConfigLanguage setting.
        /// </summary>
        public void OpenExpressionHelperExecute()
        {
            UrlHelper.OpenUrl(ConfigLanguage.I.Language == LanguageEnum.En
                ? "http://help.example/Help/Index/ExpressionSyntax"
                : "http://help.example/Help/Index/ExpressionSyntax");
        }

        /// <summary>
        /// Copies the picked color string into Background, which GetModel then saves to the model.
        /// </summary>
        private void chimg_OnColorPicked(string pickedColor)
        {
            Background = pickedColor;
        }
    }

    public class GameTypesListViewModel : ListViewModel<Model.GameTypeOption, GameTypeOptionViewModel>
    {
        public GameTypesListViewModel(List<Model.GameTypeOption> model, Common.UndoRedo.Sujan.UndoRedoManager undoRedoManager = null)
            : base(model, undoRedoManager) { }

        /// <summary>
        /// Each item view model gets this list as its parent.
        /// </summary>
        public override GameTypeOptionViewModel CreateViewModelInstance(Model.GameTypeOption model)
        {
            return new GameTypeOptionViewModel(model, parent: this);
        }

        /// <summary>
        /// New rows take their id from the ConfigGameTypes singleton, so ids are allocated there
        /// and not in this list.
        /// </summary>
        public override Model.GameTypeOption CreateNewItemModel()
        {
            return Model.ConfigGameTypes.I.NewGameTypeOptionUniqueId();
        }
    }

    [ProtoContract]
    public class RoomOptions
    {
        [ProtoMember(1)]
        public Rooms Room;
        [ProtoMember(2)]
        public string HeroName;
        [ProtoMember(3)]
        public List<PreferedSeatOption> SeatOptions;
        [ProtoMember(4)]
        public int? CustomTimeZoneShiftHrs;

        /// <summary>
        /// Returns the seat for an exact table-size match, or otherwise for the option with the
        /// smallest size difference. With options for 6 and 9 and a tableSize of 8, the differences
        /// are 2 and 1, so the 9-seat option's seat is returned. SeatOptions must not be null,
        /// because FirstOrDefault throws on a null source.
        /// </summary>
        public int GetPreferedSeat(int tableSize)
        {
            var opt = SeatOptions.FirstOrDefault(x => x.TableSize == tableSize);
            if (opt == null)
                opt = SeatOptions.WithMinValue(x => Math.Abs(x.TableSize - tableSize));

            return opt.PreferedSeat;
        }
    }

    public partial class ConfigContainer : ContentControl
    {
        public ICommand ResetToDefaultCommand
        {
            get { return (ICommand)GetValue(ResetToDefaultCommandProperty); }
            set { SetValue(ResetToDefaultCommandProperty, value); }
        }

        /// <summary>
        /// Registered with a null default so that a bound command can be supplied from XAML; the
        /// CLR property above only wraps GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty ResetToDefaultCommandProperty =
          DependencyProperty.Register("ResetToDefaultCommand", typeof(ICommand), typeof(ConfigContainer), new PropertyMetadata(null));
    }

    [ProtoContract]
    [Serializable]
    [ViewModel(typeof(ConfigStatsBuildingViewModel))]
    [global::Common.Config]
    [global::Common.AutoView]
    public class ConfigStatsBuilding:global::Common.SingleFileObject<ConfigStatsBuilding>
    {
        #region Singleton
        private static ConfigStatsBuilding _i;
        /// <summary>
        /// Same lazy singleton pattern: created and loaded on the first read of I, then cached.
        /// </summary>
        public static ConfigStatsBuilding I { get { return _i ?? (_i = new ConfigStatsBuilding().Load()); } }
        #endregion

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds the default false, so
        /// an explicit false is stored in the file.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool AutoHeroIsFishOr1RegLeft;

        /// <summary>
        /// IsRequired also applies here, so a value of 0 is still written.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int MaxBreakDuringSessionMin;

        [ProtoMember(3)]
        public bool ExcludePlayMoneyHandsFromStats;
    }
}
