using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The badges tab of the settings window: the badges of the badge repository, each edited by
    /// its BadgeViewModel. Save writes them all and deletes the removed ones.
    /// </summary>
    public class ConfigBadgesViewModel : ListViewModel<Badge, BadgeViewModel>
    {
        public ConfigBadgesViewModel() : base(Workflow.Get<Repository<Badge>>().ListObjects)
        {
        }

        public override BadgeViewModel CreateViewModelInstance(Badge model)
        {
            // BadgeViewModel.SetModel sets the colour of a picker that it is given beforehand.
            var badge = new BadgeViewModel { BackgroundPicker = new ColorPickerViewModel(model.Background) };
            badge.SetModel(model);
            return badge;
        }

        public override Badge CreateNewItemModel() => new Badge { Id = IdHelper.GenerateUniqueId(), Name = "New badge", FontOptions = FontOptions.Default };

        public void Save()
        {
            List<Badge> badges = GetModel();
            Repository<Badge> repository = Workflow.Get<Repository<Badge>>();
            foreach (Badge removed in repository.ListObjects.Except(badges).ToList())
                repository.RemoveAndDeleteObject(removed);
            badges.ForEach(x => x.SaveEntity());
        }

        public void Select(int badgeId) => SelectedItem = Items.FirstOrDefault(x => x.Model.Id == badgeId);
    }
}
