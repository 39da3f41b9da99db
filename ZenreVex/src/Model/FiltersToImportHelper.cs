/*
 * Collects the filter ids to import for an id that names either a popup profile or a stat page
 * inside some profile's popup. A profile match wins; otherwise each item of the matching stat page
 * adds its ids.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	public class FiltersToImportHelper
	{
		public static IEnumerable<int> GetFiltersToImportFromAssignedPopup(int assignedPopupId)
		{
			// An id of 0 yields an empty sequence, and as this is an iterator no lookup runs until
			// the result is enumerated.
			if (assignedPopupId != 0)
			{
				PopupProfile entity = assignedPopupId.GetEntity<PopupProfile>();
				if (entity != null)
				{
					foreach (int id in entity.Popup.GetFiltersToImport(false))
					{
						yield return id;
					}
					yield break;
				}
				// Fallback: the id is taken as a stat page id and searched across every profile's
				// popup, and profiles with no popup are skipped.
				StatPage statPage = Workflow.Get<Repository<PopupProfile>>().ListObjects.SelectMany((PopupProfile x) => x.Popup?.StatPages ?? Enumerable.Empty<StatPage>()).FirstOrDefault((StatPage x) => x.Id == assignedPopupId);
				if (statPage != null)
				{
					foreach (int id2 in statPage.StatPageItems.SelectMany((StatPageItem x) => x.GetFiltersToImport(false)))
					{
						yield return id2;
					}
				}
			}
		}
	}
}
