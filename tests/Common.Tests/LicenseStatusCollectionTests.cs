/*
 * Tests for LicenseStatusCollection covering lookup by farm id, one entry per farm through
 * AddOrUpdate, and the Available and Registered flags aggregated over all entries.
 */
using ElriFen.OutlookIntegration.Common.Model;
using Xunit;

namespace ElriFen.Tests.Common
{
    public class LicenseStatusCollectionTests
    {
        [Fact]
        public void GetCurrentMatchesTheFarmIgnoringCaseAndTakesTheLastEntry()
        {
            LicenseStatusCollection licenses = new LicenseStatusCollection();
            licenses.Add(new LicenseStatus { FarmID = "FARM-A", AllowDays = 1 });
            licenses.Add(new LicenseStatus { FarmID = "farm-b", AllowDays = 2 });
            // This entry differs from the first only in case, so both match "Farm-A" and
            // GetCurrent must pick the later one (AllowDays 3).
            licenses.Add(new LicenseStatus { FarmID = "farm-a", AllowDays = 3 });

            Assert.Equal(3, licenses.GetCurrent("Farm-A").AllowDays);
            // A farm with no entry gives null rather than throwing.
            Assert.Null(licenses.GetCurrent("farm-c"));
        }

        [Fact]
        public void AddOrUpdateReplacesTheFarmsEntry()
        {
            LicenseStatusCollection licenses = new LicenseStatusCollection();
            Assert.True(licenses.AddOrUpdate(new LicenseStatus { FarmID = "f", Registered = false }));
            // The second call for "f" replaces the first entry and still reports true, so Count
            // stays 1.
            Assert.True(licenses.AddOrUpdate(new LicenseStatus { FarmID = "f", Registered = true }));

            Assert.Equal(1, licenses.Count);
            Assert.True(licenses.GetCurrent("f").Registered);
            Assert.True(licenses.Remove("f"));
            Assert.Equal(0, licenses.Count);
        }

        [Fact]
        public void AvailableAndRegisteredAreTrueWhenAnyLicenceIsSo()
        {
            LicenseStatusCollection licenses = new LicenseStatusCollection();
            // With no entries both aggregates are false.
            Assert.False(licenses.Available);
            Assert.False(licenses.Registered);

            // Each flag is true on a different entry, so each aggregate must look beyond a single
            // licence.
            licenses.Add(new LicenseStatus { FarmID = "a", Available = false, Registered = true });
            licenses.Add(new LicenseStatus { FarmID = "b", Available = true, Registered = false });

            Assert.True(licenses.Available);
            Assert.True(licenses.Registered);
        }
    }
}
