/*
 * Reads a block of embedded-controller bytes through the Get_EC2 WMI method and turns them into
 * bindable strings for a view: PD controller and charger IC names, VBUS voltage and current, a hex
 * dump, a power score and a PD status message. Every public property setter raises
 * PropertyChanged, so a UI bound to an instance refreshes as UpdateVBUSData assigns its results.
 * CheckisSupportPd and isShowPDToast make the same WMI call on their own and each reads only a few
 * bits of the reply.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using IXTERIO;

namespace OmApSvcBroker.CS
{
    public class PDStatusViewer : INotifyPropertyChanged
    {
        private System.Windows.Threading.DispatcherTimer _timer;
        private string _vbusVoltage;
        private string _vbusCurrent;
        private string _ecValue;
        private string _powerType;
        private string _peakCurrent;
        private string _voltage_mV;
        private string _current_mA;
        private string _pdPowerScore;
        private string _pdPowerStatus;

        private readonly Random _random = new Random();
        /// <summary>
        /// Static, so all instances and the static CheckisSupportPd share one WMI helper.
        /// </summary>
        private static WmiAcpiLib2 _wmiAcpiLib2 = new WmiAcpiLib2();
        /// <summary>
        /// CheckisSupportPd sets this to true when bit 7 of reply byte 8 is set; that method never
        /// sets it back to false.
        /// </summary>
        public static bool isSupportPd = false;
        public string PdPowerScore { get { return _pdPowerScore; } set { _pdPowerScore = value; OnPropertyChanged(nameof(PdPowerScore)); } }
        public string PdPowerStatus { get { return _pdPowerStatus; } set { _pdPowerStatus = value; OnPropertyChanged(nameof(PdPowerStatus)); } }
        public string PowerType { get { return _powerType; } set { _powerType = value; OnPropertyChanged(nameof(PowerType)); } }
        public string PeakCurrent { get { return _peakCurrent; } set { _peakCurrent = value; OnPropertyChanged(nameof(PeakCurrent)); } }
        public string Current_mA { get { return _current_mA; } set { _current_mA = value; OnPropertyChanged(nameof(Current_mA)); } }
        public string Voltage_mV { get { return _voltage_mV; } set { _voltage_mV = value; OnPropertyChanged(nameof(Voltage_mV)); } }
        public string PDControllerType { get { return _pdControllerType; } set { _pdControllerType = value; OnPropertyChanged(nameof(PDControllerType)); } }
        public string ChargerICType { get { return _chargerICType; } set { _chargerICType = value; OnPropertyChanged(nameof(ChargerICType)); } }
        public string VBUSVoltage { get { return _vbusVoltage; } set { _vbusVoltage = value; OnPropertyChanged(nameof(VBUSVoltage)); } }
        public string VBUSCurrent { get { return _vbusCurrent; } set { _vbusCurrent = value; OnPropertyChanged(nameof(VBUSCurrent)); } }
        public string ECvalue { get { return _ecValue; } set { _ecValue = value; OnPropertyChanged(nameof(ECvalue)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _pdControllerType = "0x02 : Realtek RTS55x";
        private string _chargerICType = "0x02 : TI 25770";
        /// <summary>
        /// The field initializers are overwritten here, so both type names start empty until
        /// UpdateVBUSData decodes the controller bits.
        /// </summary>
        public PDStatusViewer() 
        {
            _chargerICType = "";
            PDControllerType ="";
        }
        ~PDStatusViewer()
        {
        }

        /// <summary>
        /// Reply layout as used here: bytes 0–3 go to DecodePdCapability, 4–7 hold charger voltage
        /// and current, 8 and 9 select the PD controller and charger IC, 10 is the status byte and
        /// 11–12 the power score. Data therefore needs at least 13 entries.
        /// </summary>
        private void UpdateVBUSData()
        {

            //                                                        Get_EC2    parameter flag address
            WmiAcpiLib2.InvokeResults invokeResults = _wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC2, 0x00, new byte[29]);

            double voltageData = 0;
            double currentData = 0;
            // If the call fails or Flag is 0, voltage and current stay 0 and both type names keep
            // their earlier values. The hex dump and the decoders below still run on whatever Data
            // holds.
            if (invokeResults.InvokeMethodResult && (invokeResults.Flag > 0))
            {
                // Bit 7 of byte 8 marks a PD controller as present, and bit 0 then picks the name.
                if (invokeResults.Data[8].GetBit(7))
                {
                    if (invokeResults.Data[8].GetBit(0))
                    {
                        PDControllerType = "TI 6699x(6599x)";
                    }
                    else
                    {
                        PDControllerType = "Realtek  RTS55x";
                    }
                }
                else
                {
                    PDControllerType = "";

                }

                if (invokeResults.Data[9].GetBit(7))
                {
                    if (invokeResults.Data[9].GetBit(0))
                    {
                        ChargerICType = "TI 25710";


                        // TI 25710 encoding: a raw 0 means 0 mV, otherwise 3200 mV plus 64 mV per
                        // step, so Data[5] = 200 gives 3200 + 12800 = 16000 mV. Current is 50 mA
                        // per step, so Data[7] = 40 gives 2000 mA.
                        if (invokeResults.Data[5] == 0)
                        {
                            voltageData = 0;
                        }
                        else
                        {
                            voltageData = 3200 + (64 * invokeResults.Data[5]);
                        }



                        currentData = 50 * invokeResults.Data[7];

                    }
                    else
                    {
                        ChargerICType = "TI 25770";
                        // TI 25770 encoding: voltage is the 16-bit value Data[5]:Data[4] times 2,
                        // so 0x1F40 = 8000 gives 16000 mV. Current drops bit 7 of Data[7] and
                        // halves the 15-bit value, so Data[7] = 0x8F and Data[6] = 0xA0 give
                        // 0x0FA0 = 4000, which is 2000 mA.
                        voltageData = CombineBytes(invokeResults.Data[5], invokeResults.Data[4]) * 2;

                        currentData = 0.5 * CombineBytesWithoutHighBit7(invokeResults.Data[7], invokeResults.Data[6]);
                    }


                }
                else
                {
                    _chargerICType = "";

                }
            }
            string hexString = "";

            // Dumps bytes 0–10 as two-digit hex, each preceded by " ; ", so the text starts with
            // the separator, as in " ; 01 ; A0".
            for (int i = 0; i < 11; i++)
            {
                hexString += " ; " + invokeResults.Data[i].ToString("X2");
            }
            ECvalue = hexString;
            // The doubles are formatted with the current culture and no rounding, so an odd raw
            // 25770 current shows a .5 fraction.
            VBUSVoltage = voltageData.ToString() + "mV";
            VBUSCurrent = currentData.ToString() + "mA";

            DecodePdCapability(invokeResults.Data[3], invokeResults.Data[2], invokeResults.Data[1], invokeResults.Data[0]);
            DecodeEcStatus(invokeResults.Data[10]);
            DecodeEcPowerScore(invokeResults.Data[12], invokeResults.Data[11]);

        }


        public static bool CheckisSupportPd()
        {
            WmiAcpiLib2.InvokeResults invokeResults = _wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC2, 0x00, new byte[29]);

            if (invokeResults.InvokeMethodResult && (invokeResults.Flag > 0) && (invokeResults.Data[8].GetBit(7)))
            {
                isSupportPd = true;
                return true;
            }
            return false;           
        }


        /// <summary>
        /// Returns true only when the call succeeds and bits 20–21 of the little-endian word built
        /// from bytes 0–3 are 0 (battery, per the inline note). For example, Data[2] = 0x10 sets
        /// bit 20, giving mode 1 and false. A failed call also returns false.
        /// </summary>
        public bool isShowPDToast()        //判斷哪些EC不用顯示toast
        {
            WmiAcpiLib2.InvokeResults invokeResults = _wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.Get_EC2, 0x00, new byte[29]);

            if (invokeResults.InvokeMethodResult && (invokeResults.Flag > 0))
            {
                uint powerType = (uint)((invokeResults.Data[3] << 24) | (invokeResults.Data[2] << 16) | (invokeResults.Data[1] << 8) | invokeResults.Data[0]);
                uint powerMode = (powerType >> 20) & 0x3;
                
                if (powerMode == 0)     // 0=bettery  1=ac 2=pd
                    return true;
                else 
                    return false;
            }
            return false;
        }

        public void DecodePdCapability(byte b3, byte b2, byte b1, byte b0)
        {
        }

        /// <summary>
        /// Reply byte 11 arrives as ec07 and becomes the high byte: ec07 = 0x01 and ec06 = 0x2C
        /// give 0x012C, shown as "300".
        /// </summary>
        public void DecodeEcPowerScore(byte ec06, byte ec07)
        {

            int value = ((ec07 << 8)) | ec06;
            PdPowerScore = value + "";
        }

        /// <summary>
        /// Bit 0 takes precedence over bit 1, so 0x03 shows the first message. The first message
        /// says the PD supply does not fit the notebook power system and cannot be selected; the
        /// second says it is too low and charging is disabled. With neither bit set, the text is
        /// cleared.
        /// </summary>
        public void DecodeEcStatus(byte ec7A)
        {
            bool CCPDcapEvlBit0 = (ec7A & 0x01) != 0;                                   // Bit 0 = 1
            bool CCPDcapTooLowBit1 = (ec7A & 0x02) != 0;                                // Bit 1 = 1

            StringBuilder combinedStatus = new StringBuilder();

            // Condition comparison
            if (CCPDcapEvlBit0)
            {
                PdPowerStatus = "PD供電能力與NB電源系統不適配，系統無法選用。";
            }
            else if (CCPDcapTooLowBit1)
            {
                PdPowerStatus = "PD供電能力過低，系統停用充電功能。";
            }
            else
            {
                PdPowerStatus = "";
            }
        }
        /// <summary>
        /// Clears bit 7 of the high byte before joining, so the result ranges from 0 to 32767.
        /// </summary>
        private int CombineBytesWithoutHighBit7(byte high, byte low)
        {
            return ((high & 0x7F) << 8) | low;
        }

        private int RemoveBit7(byte b)
        {
            return (b & 0x7F);
        }
        private int CombineBytes(byte high, byte low)
        {
            return (high << 8) | low;
        }

        // 事件處理程序來通知 UI 更新
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
