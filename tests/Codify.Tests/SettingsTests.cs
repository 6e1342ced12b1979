/*
 * Checks that ViewModelSettingsKeeperBase properties persist beyond the instance that set them. A
 * second instance must read the stored values rather than the defaults.
 */
using Codify.Utils;
using Xunit;

namespace Codify.Tests
{
    public class SettingsTests : IsolatedFolders
    {
        private class Keeper : ViewModelSettingsKeeperBase
        {
            /// <summary>
            /// Each getter passes its default ("none", false, 0), so a failed store would show up
            /// as that default.
            /// </summary>
            public string Name { get { return GetSkValue("none"); } set { InvokeSkPropertyChanged(value); } }
            public bool Flag { get { return GetSkValue(false); } set { InvokeSkPropertyChanged(value); } }
            public int Count { get { return GetSkValue(0); } set { InvokeSkPropertyChanged(value); } }
        }

        [Fact]
        public void PropertiesComeBackInAFreshInstance()
        {
            // This instance is thrown away, so the values can only reach the fresh instance
            // through what the setters stored.
            new Keeper { Name = "Anna", Flag = true, Count = 42 };

            var fresh = new Keeper();
            Assert.Equal("Anna", fresh.Name);
            Assert.True(fresh.Flag);
            Assert.Equal(42, fresh.Count);
        }
    }
}
