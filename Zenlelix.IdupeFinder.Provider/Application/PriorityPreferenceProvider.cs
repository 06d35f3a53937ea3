/*
 * Reads and writes the priority preference as four string values under one registry key, built
 * once from the program title. GetItem parses each value on its own and substitutes a default
 * whenever parsing fails, so a partly written key still yields a complete object. Update writes
 * all four values back in forms that GetItem parses again.
 */
using Zenlelix.IdupeFinder.Domain.Application;
using Zenlelix.IdupeFinder.Provider.Settings;
using System;
using System.Globalization;

namespace Zenlelix.IdupeFinder.Provider.Application
{
    public class PriorityPreferenceProvider : IPriorityPreferenceProvider
    {
        public PriorityPreferenceProvider(IProgramProvider programProvider)
        {
            var program = programProvider.GetItem();
            // The title is read once here, so the key stays fixed for this instance. For example,
            // a title of "Duplicate Finder" gives a path ending in \Duplicate
            // Finder\PriorityPreference.
            _registryPath = string.Format(@"{0}\{1}\{2}", CRegistry.RegistryPath, program.Title, "PriorityPreference");
        }

        /// <summary>
        /// Missing or unreadable values fall back to defaults. IsEnabled defaults to false, Date to
        /// 100 days before today, Days to 100 and DateReference to FixedDays.
        /// </summary>
        public IPriorityPreference GetItem()
        {
            bool isEnabled;
            // A missing or unparseable value leaves false, which is the default. Update writes
            // "True" or "False", and bool.TryParse accepts both.
            bool.TryParse(CRegistry.GetSetting(_registryPath, "IsEnabled"), out isEnabled);

            DateTime date;
            // The date is written and parsed in invariant culture.
            if (!DateTime.TryParse(CRegistry.GetSetting(_registryPath, "Date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                date = DateTime.Today.AddDays(-100);
            }

            double days;
            // Days may be fractional. Invariant culture matches what Update writes, so a comma
            // decimal separator on the machine does not break the read.
            if (!double.TryParse(CRegistry.GetSetting(_registryPath, "Days"), NumberStyles.Float, CultureInfo.InvariantCulture, out days))
            {
                days = 100;
            }

            EPriorityDateReference dateReference;
            // This overload is case-sensitive and reads back the member name that Update writes.
            if (!Enum.TryParse(CRegistry.GetSetting(_registryPath, "DateReference"), out dateReference))
            {
                dateReference = EPriorityDateReference.FixedDays;
            }

            return new CPriorityPreference
            {
                IsEnabled = isEnabled,
                Date = date,
                Days = days,
                DateReference = dateReference
            };
        }

        public void Update(IPriorityPreference preference)
        {
            if (preference == null)
            {
                return;
            }
            CRegistry.SetSetting(_registryPath, "IsEnabled", preference.IsEnabled.ToString());
            CRegistry.SetSetting(_registryPath, "Date", preference.Date.ToString(CultureInfo.InvariantCulture));
            CRegistry.SetSetting(_registryPath, "Days", preference.Days.ToString(CultureInfo.InvariantCulture));
            CRegistry.SetSetting(_registryPath, "DateReference", preference.DateReference.ToString());
        }

        private readonly string _registryPath;
    }
}
