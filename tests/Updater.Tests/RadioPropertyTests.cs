/*
 * Checks RadioProperty's scaling between the raw Value and UIValue, Clear back to the default, and
 * Equals.
 */
using Norremex.Updater.Struct;
using Xunit;

namespace Norremex.Tests
{
    public class RadioPropertyTests
    {
        [Fact]
        public void ScalesRawValueForDisplay()
        {
            // A raw range of 10..510 must show as 0..100; raw 62 shows as 10, and storing 10 from
            // the display gives 60, so the remainder is lost.
            RadioProperty property = new RadioProperty(10, 510, 60, 5, 10);
            Assert.Equal(0, property.UIMinValue);
            Assert.Equal(100, property.UIMaxValue);

            property.Value = 62;
            Assert.Equal(10, property.UIValue);
            property.UIValue = 10;
            Assert.Equal(60, property.Value);
            property.Value = 0;
            Assert.Equal(0, property.UIValue);
        }

        [Fact]
        public void ClearsAndCompares()
        {
            RadioProperty property = new RadioProperty(0, 255, 20, 1, 0);
            RadioProperty other = new RadioProperty(0, 255, 20, 1, 0);
            property.Value = 99;
            Assert.False(property.Equals(other));
            property.Clear();
            // Clear restores 20, the third constructor argument.
            Assert.Equal(20, property.Value);
            Assert.True(property.Equals(other));
            Assert.False(property.Equals(null));
        }
    }
}
