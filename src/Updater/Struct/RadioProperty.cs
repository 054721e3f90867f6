/*
 * Holds one 16-bit radio setting with its range, its default, and a zoom and offset that turn the
 * stored value into the number shown in a UI. Writes through Value or UIValue raise
 * PropertyChanged for both Value and UIValue, so bindings on either stay in step, and Clear
 * restores the default the same way.
 */
using System.ComponentModel;

namespace Norremex.Updater.Struct
{
    public class RadioProperty : INotifyPropertyChanged
    {
        public readonly ushort defaultValue;
        public readonly ushort minValue;
        public readonly ushort maxValue;

        public readonly ushort zoom;
        public readonly ushort offset;

        public RadioProperty(ushort minValue, ushort maxValue, ushort defaultValue, ushort zoom, ushort offset)
        {
            // Set on the backing field, so construction raises no PropertyChanged.
            value = defaultValue;

            this.defaultValue = defaultValue;
            this.minValue = minValue;
            this.maxValue = maxValue;

            this.zoom = zoom;
            this.offset = offset;
        }

        // caughts the event when the Property is changed
        public event PropertyChangedEventHandler PropertyChanged;

        private ushort value;

        public ushort Value
        {
            get { return value; }
            set
            {
                this.value = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    PropertyChanged(this, new PropertyChangedEventArgs("UIValue"));
                }
            }
        }

        public int UIValue
        {
            get
            {
                if (value == 0) return 0;

                // This is integer division, so with zoom 10 and offset 5 a stored 55 or 59 both
                // show as 5, while a stored 0 shows as 0 without the offset being taken off.
                return (value - offset) / zoom;
            }
            set
            {
                // Through Value, so bindings on both Value and UIValue are told to refresh.
                Value = (ushort)(value * zoom + offset);
            }
        }

        /// <summary>
        /// The UI limits use the same formula as UIValue; for example, maxValue 105 with zoom 10
        /// and offset 5 gives 10.
        /// </summary>
        public int UIMaxValue { get { return ((zoom >= 0 ? maxValue : minValue) - offset) / zoom; } }
        public int UIMinValue { get { return ((zoom >= 0 ? minValue : maxValue) - offset) / zoom; } }

        public void Clear()
        {
            Value = defaultValue;
        }

        public bool Equals(RadioProperty p)
        {
            if (p == null)
                return false;

            // Only the current Value is compared; the range, zoom and offset are not.
            return Value.Equals(p.Value);
        }
    }
}
