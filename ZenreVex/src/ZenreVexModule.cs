using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;

namespace ZenreVex
{
    /// <summary>
    /// Sets the program going once its database is ready: the protobuf model, the user's
    /// entities (one shared Repository per type, loaded from the Config folder) and the modules
    /// of the parts of the program, each registering its own services.
    /// </summary>
    public class ZenreVexModule
    {
        public void Initialize()
        {
            ModelModule.LoadProtoMetadata();
            LoadEntities();

            new DatabaseModule().Initialize();
            new DataModelModule().Initialize();
            new ImportModule().Initialize();
            new RangeResearch.RangeResearchModule().Initialize();
            new PopupHudEditor.EditorModule().Initialize();
            // The badges the HUD gives and takes, heard from its start on.
            Workflow.RegisterInstance(new BadgesCache());
            new Hud.HudModule().Initialize();
            Workflow.RegisterInstance<Replayer.IShowHandHistoryService>(new Replayer.ShowHandHistoryService());
        }

        /// <summary>
        /// The user's entities: one shared Repository per type, loaded from the Config folder, with
        /// the base entities written where there are none.
        /// </summary>
        public static void LoadEntities()
        {
            Workflow.RegisterInstance(new Repository<Filter>());
            Workflow.RegisterInstance(new Repository<FilterGroup>());
            Workflow.RegisterInstance(new Repository<ExpressionStat>());
            Workflow.RegisterInstance(new Repository<Badge>());
            Workflow.RegisterInstance(new Repository<PlayerAlias>());
            Workflow.RegisterInstance(new Repository<PopupProfile>());
            Workflow.RegisterInstance(new Repository<HudProfile>());
            BaseEntities.SaveIfNone();
        }

        /// <summary>
        /// Makes every element show numbers and dates in the user's culture, not in the en-US that
        /// WPF takes otherwise. Runs on the thread of the user interface.
        /// </summary>
        public static void OverrideMetadata()
        {
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }
    }
}
