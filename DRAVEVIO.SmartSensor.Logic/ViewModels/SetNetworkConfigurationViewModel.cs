/*
 * Drives a two-stage dialog for choosing and then filling in a network connection. While
 * CurrentSetupStep is None, the LAN and GPRS commands only change NetworkConfig.ConnectionType,
 * and Done moves the step to that choice. Once a step is set, Done checks that step's fields and
 * either closes with Ok or shows a message and stays open. Cancel closes with Cancel at any step.
 * In both closing paths DialogResult is assigned before IsClosed, so the result is already final
 * when IsClosed changes.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Text;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SetNetworkConfigurationViewModel : ViewModelBase
    {
        public ConnectionType CurrentSetupStep
        {
            get => Get<ConnectionType>();
            set => Set(value);
        }

        public NetworkConfiguration NetworkConfig
        {
            get => Get<NetworkConfiguration>();
            set => Set(value);
        }

        public bool IsClosed
        {
            get => Get<bool>();
            set => Set(value);
        }

        public DialogResult DialogResult
        {
            get => Get<DialogResult>();
            set => Set(value);
        }

        public SetNetworkConfigurationViewModel()
        {
            // LanSupply is preselected, so pressing Done in the first stage moves to the LAN step
            // even if no selection command ran.
            NetworkConfig = new NetworkConfiguration
            {
                ConnectionType = ConnectionType.LanSupply
            };
            CreateCommand(CmdDone, doNotLock: true);
            CreateCommand(CmdCancel, doNotLock: true);
            CreateCommand(CmdSelectLan);
            CreateCommand(CmdSelectGprs);
        }

        private void CmdDone()
        {
            // The first Done press only advances from the choice stage to the chosen connection's
            // input stage.
            if (CurrentSetupStep == ConnectionType.None)
            {
                CurrentSetupStep = NetworkConfig.ConnectionType;
            }
            else
            {
                if (CheckIfAllInputsEntered())
                {
                    DialogResult = DialogResult.Ok;
                    IsClosed = true;
                }
                else
                {
                    // The message is not awaited, and the dialog stays open so the user can
                    // complete the fields.
                    Popup.ShowMessageAsync(Localization.GetString("Dialog_Complete_All_Fields"));
                }
            }
        }

        private void CmdCancel()
        {
            DialogResult = DialogResult.Cancel;
            IsClosed = true;
        }

        /// <summary>
        /// Selecting only changes the choice and does not advance the step; Done does that.
        /// </summary>
        private void CmdSelectLan()
        {
            NetworkConfig.ConnectionType = ConnectionType.LanSupply;
        }

        private void CmdSelectGprs()
        {
            NetworkConfig.ConnectionType = ConnectionType.Gprs;
        }

        private bool CheckIfAllInputsEntered()
        {
            // The step, not NetworkConfig.ConnectionType, decides which fields are checked.
            if (CurrentSetupStep == ConnectionType.LanSupply)
            {
                var lanConfig = NetworkConfig.LanConfig;
                // && binds tighter than ||, so AutoDHCP alone passes. Otherwise all five of DNS1,
                // DNS2, gateway, IP address and subnet mask must be non-empty.
                return lanConfig.AutoDHCP 
                    || !string.IsNullOrEmpty(lanConfig.Dns1) && !string.IsNullOrEmpty(lanConfig.Dns2) && !string.IsNullOrEmpty(lanConfig.Gateway) && !string.IsNullOrEmpty(lanConfig.IPAddress) && !string.IsNullOrEmpty(lanConfig.SubnetMask);
            }

            if (CurrentSetupStep == ConnectionType.Gprs)
            {
                var gprsConfig = NetworkConfig.GprsConfig;
                // Same shape as the LAN check: IsDRAVEVIOSim alone passes, otherwise APN,
                // password, phone number and username must all be non-empty.
                return gprsConfig.IsDRAVEVIOSim || !string.IsNullOrEmpty(gprsConfig.APN) && !string.IsNullOrEmpty(gprsConfig.Password) && !string.IsNullOrEmpty(gprsConfig.PhoneNo) && !string.IsNullOrEmpty(gprsConfig.Username);
            }

            // Any other step, including None, counts as complete.
            return true;
        }
    }
}
