/*
 * Runs the updater's window. Connect opens the chosen port and fills the info texts, Update runs
 * UpdateProcess on a pool thread, and each other button sends one query or setting and shows its
 * answer. Every command goes through Global.commProcess, which stays null until a connect
 * succeeds; Linked checks it first. Update progress reaches the window only through the bindings
 * made in the constructor.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using Norremex.Communication;
using Norremex.Updater.Struct;

namespace Norremex.Updater
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Settings behind the two scroll bars; BindProperty ties each one to its bar and text, and
        /// the send buttons cast its Value to byte.
        /// </summary>
        private readonly RadioProperty uiSource = new RadioProperty(0, 255, 0, 1, 0);
        private readonly RadioProperty resetMode = new RadioProperty(0, 255, 0, 1, 0);

        public MainWindow()
        {
            InitializeComponent();
            portBox.ItemsSource = SerialPort.GetPortNames();

            // UpdateProcess.Run writes StatePercent, StateText and OnUpdating on Global.UpdateInfo
            // from its worker thread, and these controls show them.
            Global.setBinding(progressBar, ProgressBar.ValueProperty, Global.UpdateInfo, "StatePercent");
            Global.setBinding(stateText, TextBlock.TextProperty, Global.UpdateInfo, "StateText");
            Global.setBinding(onUpdatingText, TextBlock.TextProperty, Global.UpdateInfo, "OnUpdating");
            Global.setBinding(doneLabel, Controls.FlagLabel.ValueProperty, Global.UpdateInfo, "StatePercent");

            BindProperty(uiSourceBar, uiSourceText, uiSource);
            BindProperty(resetModeBar, resetModeText, resetMode);
        }

        private static void BindProperty(Controls.ScrollBar bar, TextBlock text, RadioProperty property)
        {
            Global.setBinding(bar, Controls.ScrollBar.MinimumProperty, property, "UIMinValue");
            Global.setBinding(bar, Controls.ScrollBar.MaximumProperty, property, "UIMaxValue");
            // Only the bar value is bound TwoWay, so dragging writes UIValue back while the text
            // merely follows it.
            Global.setBinding(bar, Controls.ScrollBar.ValueProperty, property, "UIValue", BindingMode.TwoWay);
            Global.setBinding(text, TextBlock.TextProperty, property, "UIValue");
        }

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            if (portBox.SelectedItem == null)
            {
                MessageBox.Show("Choose a port.");
                return;
            }
            // The old link is closed first so its port is free to open again; if the new open then
            // fails, that link is already gone, hence the null.
            if (Global.commProcess != null)
                Global.commProcess.comm.Close();
            // Set before opening because UpdateProcess.Reconnect reopens Global.Config.PortName
            // after every device reset.
            Global.Config.PortName = (string)portBox.SelectedItem;
            try
            {
                Global.commProcess = new CommunicationProcess(new Communicator(Global.Config.PortName));
            }
            catch (Exception ex)
            {
                Global.commProcess = null;
                MessageBox.Show("Failed to open " + Global.Config.PortName + ": " + ex.Message);
                return;
            }

            // Each Ask call stores its answer in Global.Informations, so it must run before the
            // text that reads it; a version still null prints as an empty string.
            bootStateText.Text = "Boot state: " + Global.commProcess.AskBootState();
            Global.commProcess.AskVersion();
            appVersionText.Text = "Application version: " + Global.Informations.ControllerInfo.AppVersion;
            Global.commProcess.AskBLVersion();
            blVersionText.Text = "Bootloader version: " + Global.Informations.BLVersion;
            Global.commProcess.AskPeripheralInfo();
            peripheralList.ItemsSource = Global.Informations.PeripheralInfos;
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
                firmwarePathBox.Text = dialog.FileName;
        }

        private async void Update_Click(object sender, RoutedEventArgs e)
        {
            if (firmwarePathBox.Text == "")
            {
                MessageBox.Show("Choose a firmware file.");
                return;
            }
            if (!Linked())
                return;
            // UpdateProcess.Run reads the path and key from Global.Config, so both are copied in
            // first.
            Global.Config.FirmwarePath = firmwarePathBox.Text;
            Global.Config.UpdateKey = updateKeyBox.Text;

            // The button stays disabled while Run works on a pool thread, so a second click cannot
            // start another update on the same port; Run's result is dropped, and its outcome
            // shows through Global.UpdateInfo.
            updateButton.IsEnabled = false;
            await Task.Run(() => UpdateProcess.Run());
            updateButton.IsEnabled = true;
        }

        private void SetPassword_Click(object sender, RoutedEventArgs e)
        {
            int password;
            // Linked comes first, so without a link the password box is not read.
            if (Linked() && ReadPassword(out password))
                ShowAnswer("Set password", Global.commProcess.SetPassword(password));
        }

        private void CheckPassword_Click(object sender, RoutedEventArgs e)
        {
            int password;
            if (Linked() && ReadPassword(out password))
                ShowAnswer("Check password", Global.commProcess.CheckPassword(password));
        }

        private void Binding_Click(object sender, RoutedEventArgs e)
        {
            if (Linked())
                ShowAnswer("Binding", Global.commProcess.sendBinding());
        }

        private void CustomFailsafe_Click(object sender, RoutedEventArgs e)
        {
            if (Linked())
                ShowAnswer("Custom failsafe", Global.commProcess.sendCustomFailSafe());
        }

        private void SendUISource_Click(object sender, RoutedEventArgs e)
        {
            if (Linked())
                ShowAnswer("UI source " + uiSource.Value, Global.commProcess.SendUISource((byte)uiSource.Value));
        }

        private void SendResetMode_Click(object sender, RoutedEventArgs e)
        {
            if (Linked())
                ShowAnswer("Reset mode " + resetMode.Value, Global.commProcess.SendResetMode((byte)resetMode.Value));
        }

        private bool Linked()
        {
            if (Global.commProcess != null)
                return true;
            MessageBox.Show("Connect to the controller first.");
            return false;
        }

        private bool ReadPassword(out int password)
        {
            // Accepts an optional sign; text outside the int range, such as 3000000000, is
            // refused.
            if (int.TryParse(passwordBox.Text, out password))
                return true;
            MessageBox.Show("The password must be a number.");
            return false;
        }

        private void ShowAnswer(string command, bool? answer)
        {
            // null means the command got no reply, which is shown apart from false.
            statusText.Text = command + ": " + (answer == null ? "no reply" : answer == true ? "true" : "false");
        }
    }
}
