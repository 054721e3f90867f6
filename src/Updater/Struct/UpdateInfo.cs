/*
 * Carries the progress of an update for data binding: a text for what is being updated, a state, a
 * status text and a percent. Each setter stores the value and then raises PropertyChanged with its
 * own property name, so a bound view refreshes field by field. The constructor and Clear set the
 * same starting values.
 */
using System.ComponentModel;

namespace Norremex.Updater.Struct
{
    public class UpdateInfo : INotifyPropertyChanged 
    {
        // caughts the event when the property is changed
        public event PropertyChangedEventHandler PropertyChanged;

        private string onUpdating;
        public string OnUpdating
        {
            get {return onUpdating;}
            set
            {
                onUpdating = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("OnUpdating"));
            }
        }

        private UpdateState updateState;
        public UpdateState UpdateState
        {
            get { return updateState; }
            set
            {
                updateState = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdateState"));
            }
        }

        private string stateText;
        public string StateText
        {
            get { return stateText; }
            set
            {
                stateText = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("StateText"));
            }
        }

        private int statePercent;
        public int StatePercent
        {
            get { return statePercent; }
            set
            {
                statePercent = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("StatePercent"));
            }
        }

        public UpdateInfo()
        {
            // These go through the properties, but no handler can be attached yet, so no event
            // reaches anyone here.
            UpdateState = UpdateState.Init;
            StateText = "";
            StatePercent = 0;
        }

        /// <summary>
        /// Resets the state, text and percent and raises their change events, while OnUpdating
        /// keeps its last value.
        /// </summary>
        public void Clear()
        {
            UpdateState = UpdateState.Init;
            StateText = "";
            StatePercent = 0;
        }
    }
}
