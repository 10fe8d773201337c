/*
 * Chooses a list-cell template per item: a location cell for a LocationsModel with data, a
 * placeholder cell for an empty one, and none for anything else.
 */
using Xamarin.Forms;

namespace RalreLia.Locations
{
    public class LocationsDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Both templates are created once and returned for every item, so selection never
        /// allocates a new DataTemplate.
        /// </summary>
        private readonly DataTemplate locationsDataTemplate;
        private readonly DataTemplate noLocationsDataTemplate;

        public LocationsDataTemplateSelector()
        {
            // Retain instances!

            locationsDataTemplate = new DataTemplate(typeof(Cells.LocationViewCell));
            noLocationsDataTemplate = new DataTemplate(typeof(NoLocationViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            LocationsModel address = item as LocationsModel;

            // Null items and items of any other type get a null template.
            if (address is null)
            {
                return null;
            }

            return address.IsEmpty ? noLocationsDataTemplate : locationsDataTemplate;
        }
    }
}
